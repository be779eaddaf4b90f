// Stand-in for DevExpress's ASPx editors: real System.Web controls holding a value, with only the
// members that this library's callers use.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxEditors
{
    public class ASPxEditBase : ASPxWebControl
    {
        public string ClientInstanceName { get; set; }
        public virtual object Value { get; set; }
    }

    public class ASPxTextBox : ASPxEditBase
    {
        public bool Password { get; set; }
    }

    public class ASPxDateEdit : ASPxEditBase
    {
        /// <summary>
        /// Read-only here and read from Value through Convert.ToDateTime, so a null Value gives
        /// DateTime.MinValue; DevExpress's ASPxDateEdit also lets Date be set.
        /// </summary>
        public DateTime Date
        {
            get { return Convert.ToDateTime(this.Value); }
        }
    }

    public class ASPxTimeEdit : ASPxEditBase
    {
        /// <summary>
        /// Read-only in this stub as well, whereas DevExpress's ASPxTimeEdit lets DateTime be set.
        /// </summary>
        public DateTime DateTime
        {
            get { return Convert.ToDateTime(this.Value); }
        }
    }

    public enum SpinEditNumberType
    {
        Float,
        Integer
    }

    public class ASPxSpinEdit : ASPxEditBase
    {
        private decimal? number;

        public decimal MinValue { get; set; }
        public decimal MaxValue { get; set; }
        public SpinEditNumberType NumberType { get; set; }

        /// <summary>
        /// The number held, kept between MinValue and MaxValue (when they differ) and whole for Integer
        /// </summary>
        public override object Value
        {
            get
            {
                if (this.number == null)
                {
                    return null;
                }
                decimal value = this.number.Value;
                if (this.MinValue != this.MaxValue)
                {
                    value = Math.Min(Math.Max(value, this.MinValue), this.MaxValue);
                }
                return this.NumberType == SpinEditNumberType.Integer ? Math.Round(value) : value;
            }
            set { this.number = value == null ? (decimal?)null : Convert.ToDecimal(value); }
        }
    }

    public class ASPxCheckBox : ASPxEditBase
    {
        public ASPxCheckBox()
        {
            this.ValueType = typeof(bool);
            this.ValueChecked = true;
            this.ValueUnchecked = false;
        }

        public bool Checked { get; set; }
        public Type ValueType { get; set; }
        public object ValueChecked { get; set; }
        public object ValueUnchecked { get; set; }

        public override object Value
        {
            get { return this.Checked ? this.ValueChecked : this.ValueUnchecked; }
            set { this.Checked = value != null && object.Equals(Convert.ChangeType(value, this.ValueType), this.ValueChecked); }
        }
    }

    public class ListEditItem
    {
        public ListEditItem(string text, object value)
        {
            this.Text = text;
            this.Value = value;
        }

        public string Text { get; private set; }
        public object Value { get; private set; }
    }

    public class ASPxComboBox : ASPxEditBase
    {
        public ASPxComboBox()
        {
            this.Items = new List<ListEditItem>();
            this.SelectedIndex = -1;
        }

        public List<ListEditItem> Items { get; private set; }
        public int SelectedIndex { get; set; }
        public string TextField { get; set; }
        public string ValueField { get; set; }
        public object DataSource { get; set; }

        /// <summary>
        /// Selects the item holding value, or none when no item holds it
        /// </summary>
        public override object Value
        {
            get { return this.SelectedIndex < 0 ? null : this.Items[this.SelectedIndex].Value; }
            set { this.SelectedIndex = this.Items.FindIndex(item => object.Equals(item.Value, value)); }
        }

        /// <summary>
        /// Makes the items from each row of DataSource, its TextField as text and ValueField as value
        /// </summary>
        public override void DataBind()
        {
            this.Items.Clear();
            foreach (object row in (IEnumerable)this.DataSource)
            {
                this.Items.Add(new ListEditItem(Convert.ToString(DataBinder.Eval(row, this.TextField)), DataBinder.Eval(row, this.ValueField)));
            }
        }
    }
}
