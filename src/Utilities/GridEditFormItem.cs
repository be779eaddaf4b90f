/*
 * Describes one editable grid row and reads the user's entry back out of that row's edit template.
 * GetValue finds the editors that GridEditFormTemplate created by the same "GridValue_" plus Id
 * naming and unboxes the value by EditorType, so the two classes must agree on control IDs and
 * editor types.
 */
using System;
using System.Web.UI;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;

namespace ZALLAFEN.DXWebForm.Engine.Utilities
{
    public class GridEditFormItem
    {
        public string Id { get; set; }
        public string Value { get; set; }
        public GridEditType EditorType { get; set; }
        public string DisplayValue { get; set; }
        public string Notes { get; set; }
        public string Group { get; set; }
        /// <summary>
        /// For ComboBox rows this must hold a List&lt;ComboBoxItem&gt;, which the template casts
        /// and binds as the list items.
        /// </summary>
        public object AddInfo { get; set; }
        
        /// <summary>
        /// Must be called while the row's edit template exists; a missing editor throws, and an
        /// EditorType with no branch returns null.
        /// </summary>
        public object GetValue(ASPxGridView grid, GridViewDataColumn column)
        {
            if (this.EditorType == GridEditType.Time)
            {
                // Time rows use two editors, so the date and time parts are fetched separately.
                Control dateControl = grid.FindEditRowCellTemplateControl(column, "GridValue_" + Id + "_Date");
                Control timeControl = grid.FindEditRowCellTemplateControl(column, "GridValue_" + Id + "_Time");
                if (dateControl == null || timeControl == null)
                {
                    throw new Exception("Unable to find Editor Control");
                }
                DateTime date = ((ASPxDateEdit)dateControl).Date;
                DateTime time = ((ASPxTimeEdit)timeControl).DateTime;
                // Takes year, month and day from the date editor and hour, minute and second from
                // the time editor; any milliseconds are dropped.
                return new DateTime(date.Year, date.Month, date.Day, time.Hour, time.Minute, time.Second);
            }
            else
            {
                Control editor = grid.FindEditRowCellTemplateControl(column, "GridValue_" + Id);
                if (editor == null)
                {
                    throw new Exception("Unable to find Editor Control");
                }
                if (this.EditorType == GridEditType.Date)
                {
                    return ((ASPxDateEdit)editor).Value;
                }
                if (this.EditorType == GridEditType.Spin)
                {
                    return ((ASPxSpinEdit)editor).Value;
                }
                if (this.EditorType == GridEditType.ComboBox)
                {
                    return ((ASPxComboBox)editor).Value;
                }
                if (this.EditorType == GridEditType.TextBox)
                {
                    return ((ASPxTextBox)editor).Value;
                }
                if (this.EditorType == GridEditType.CheckBox)
                {
                    // Yields the "Y" or "N" string the template configured, not a bool.
                    return ((ASPxCheckBox)editor).Value;
                }
                if (this.EditorType == GridEditType.SecureTextBox)
                {
                    return ((ASPxTextBox)editor).Value;
                }
            }
            return null;
        }
    }
}
