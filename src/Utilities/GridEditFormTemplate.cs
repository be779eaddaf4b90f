/*
 * Builds the edit-form editor for each grid row from the GridEditFormItem bound to it. The grid
 * calls InstantiateIn for the edit row, AddControls reads the row object and picks one builder per
 * EditorType, and each builder gives its control an ID of "GridValue_" plus the item's Id, with
 * "_Date" and "_Time" suffixes for Time, so GridEditFormItem.GetValue can find it again. Initial
 * values come from the item's string Value, converted per editor.
 */
using System;
using System.Collections.Generic;
using System.Web.UI;
using System.Web.UI.WebControls;
using DevExpress.Web.ASPxGridView;
using DevExpress.Web.ASPxEditors;
using ZALLAFEN.Core.Engine.UI;

namespace ZALLAFEN.DXWebForm.Engine.Utilities
{
    /// <summary>
    /// Each kind maps to one builder below; SecureTextBox is a text box with password masking.
    /// </summary>
    public enum GridEditType
    {
        TextBox,
        ComboBox,
        Spin,
        CheckBox,
        Date,
        Time,
        SecureTextBox
    }

    public class GridEditFormTemplate : ITemplate
    {
        public void InstantiateIn(Control container)
        {
            AddControls(container);
        }

        protected void AddControls(Control container)
        {
            // The container must be a grid edit-item container and the row data a
            // GridEditFormItem, or these casts throw.
            GridViewEditItemTemplateContainer gridContainer = (GridViewEditItemTemplateContainer)container;
            ASPxGridView grid = gridContainer.Grid;
            GridEditFormItem item = (GridEditFormItem)grid.GetRow(gridContainer.VisibleIndex);
            // With no row object nothing is added to the template.
            if (item == null)
            {
                return;
            }
            switch (item.EditorType)
            {
                case GridEditType.TextBox:
                    AddTextBox(container, item, false);
                    break;
                case GridEditType.Date:
                    AddDateEdit(container, item);
                    break;
                case GridEditType.Time:
                    AddTimeEdit(container, item);
                    break;
                case GridEditType.CheckBox:
                    AddCheckBox(container, item);
                    break;
                case GridEditType.Spin:
                    AddSpinBox(container, item);
                    break;
                case GridEditType.ComboBox:
                    AddComboBox(container, item);
                    break;
                case GridEditType.SecureTextBox:
                    AddTextBox(container, item, true);
                    break;
            }
        }


        protected void AddTextBox(Control container, GridEditFormItem item, bool password)
        {
            ASPxTextBox editor = new ASPxTextBox()
            {
                ID = "GridValue_" + item.Id,
                Value = item.Value,
                Password = password
            };
            container.Controls.Add(editor);
        }

        protected void AddDateEdit(Control container, GridEditFormItem item)
        {
            ASPxDateEdit editor = new ASPxDateEdit()
            {
                ID = "GridValue_" + item.Id,
                Value = Convert.ToDateTime(item.Value)
            };
            container.Controls.Add(editor);
        }

        protected void AddTimeEdit(Control container, GridEditFormItem item)
        {
            ASPxDateEdit dateEditor = new ASPxDateEdit()
            {
                ID = "GridValue_" + item.Id + "_Date"
            };
            ASPxTimeEdit timeEditor = new ASPxTimeEdit()
            {
                ID = "GridValue_" + item.Id + "_Time"
            };
            dateEditor.Value = Convert.ToDateTime(item.Value);
            // Both editors hold the same full date-time; each shows only its own part, and
            // GetValue recombines them.
            timeEditor.Value = dateEditor.Value;
            container.Controls.Add(dateEditor);
            container.Controls.Add(timeEditor);
        }

        protected void AddCheckBox(Control container, GridEditFormItem item)
        {
            ASPxCheckBox editor = new ASPxCheckBox()
            {
                ID = "GridValue_" + item.Id,
                ValueType = typeof(string),
                ValueChecked = "Y",
                ValueUnchecked = "N",
                Value = item.Value
            };
            container.Controls.Add(editor);
        }

        protected void AddComboBox(Control container, GridEditFormItem item)
        {
            ASPxComboBox editor = new ASPxComboBox();
            List<ComboBoxItem> itemData = (List<ComboBoxItem>)item.AddInfo;
            editor.ID = "GridValue_" + item.Id;
            editor.TextField = "Description";
            editor.ValueField = "Value";
            editor.DataSource = itemData;
            // Binding comes before setting Value so the value can select one of the bound items by
            // their Value field.
            editor.DataBind();
            editor.Value = item.Value;
            container.Controls.Add(editor);
        }

        protected void AddSpinBox(Control container, GridEditFormItem item)
        {
            ASPxSpinEdit editor = new ASPxSpinEdit()
            {
                ID = "GridValue_" + item.Id,
                MinValue = 1,
                MaxValue = 999,
                Value = Convert.ToInt32(item.Value),
                NumberType = SpinEditNumberType.Integer
            };
            container.Controls.Add(editor);
        }
    }
}
