/*
 * Runs the grid edit form and a dialog end to end and prints what comes back. Four
 * GridEditFormItem rows are bound to a grid whose one column uses GridEditFormTemplate. For each
 * row, StartEdit opens it, the editor named GridValue_ plus the row's Id (with _Time added for the
 * Time row) is changed, and GetValue reads the entered value back through that row. Each read must
 * come before the next StartEdit, which clears the grid's editors. A SettingsDialog then receives
 * the dialogSave and close callback parameters, and each result is printed.
 */
using System;
using System.Collections.Generic;
using DevExpress.Web.ASPxCallback;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using ZALLAFEN.Core.Engine.UI;
using ZALLAFEN.DXWebForm.Engine.Interfaces;
using ZALLAFEN.DXWebForm.Engine.Utilities;

namespace Example
{
    /// <summary>
    /// A dialog as a page holds it: its callback control hands each callback to UIUtilities
    /// </summary>
    public class SettingsDialog : IBaseControl, IUserDialog
    {
        public void ShowUI()
        {
        }

        /// <summary>
        /// Returning true lets a close callback answer with a close script: the tests expect close
        /// to give script|closeWindow('close'); when Cancel is true and null when it is false.
        /// </summary>
        public bool Cancel()
        {
            return true;
        }

        public object[] CreateButtonPanel()
        {
            return new object[0];
        }

        public void Callback(CallbackEventArgs e)
        {
            UIUtilities.PerformCallback(this, e);
        }

        /// <summary>
        /// The dialogSave callback answers with this string, which by the script builder test is
        /// script|window.parent.hdnField.Set('PopupResult',
        /// 'saved');window.parent.popupWin.Hide();.
        /// </summary>
        public string Commit()
        {
            return UIUtilities.FormulatePopupClose("saved");
        }
    }

    public class Program
    {
        public static void Main()
        {
            List<ComboBoxItem> colours = new List<ComboBoxItem>
            {
                new ComboBoxItem { Value = "R", Description = "Red" },
                new ComboBoxItem { Value = "G", Description = "Green" }
            };
            List<GridEditFormItem> rows = new List<GridEditFormItem>
            {
                new GridEditFormItem { Id = "Name", EditorType = GridEditType.TextBox, Value = "Ann" },
                new GridEditFormItem { Id = "Copies", EditorType = GridEditType.Spin, Value = "2" },
                new GridEditFormItem { Id = "Colour", EditorType = GridEditType.ComboBox, Value = "R", AddInfo = colours },
                new GridEditFormItem { Id = "Starts", EditorType = GridEditType.Time, Value = "2026-12-13 09:00:00" }
            };
            GridViewDataColumn valueColumn = new GridViewDataColumn { EditItemTemplate = new GridEditFormTemplate() };
            ASPxGridView grid = new ASPxGridView { DataSource = rows };
            grid.Columns.Add(valueColumn);

            // The stub grid builds a row's editors only in StartEdit, so
            // FindEditRowCellTemplateControl must follow it.
            grid.StartEdit(0);
            ((ASPxTextBox)grid.FindEditRowCellTemplateControl(valueColumn, "GridValue_Name")).Value = "Bea";
            Console.WriteLine("Name: " + rows[0].GetValue(grid, valueColumn));

            grid.StartEdit(1);
            ((ASPxSpinEdit)grid.FindEditRowCellTemplateControl(valueColumn, "GridValue_Copies")).Value = 12;
            Console.WriteLine("Copies: " + rows[1].GetValue(grid, valueColumn));

            grid.StartEdit(2);
            ((ASPxComboBox)grid.FindEditRowCellTemplateControl(valueColumn, "GridValue_Colour")).Value = "G";
            Console.WriteLine("Colour: " + rows[2].GetValue(grid, valueColumn));

            // Only the time editor changes here. The test of this template takes the date from the
            // _Date editor and the time of day from the _Time editor, so this prints 2026-12-13
            // 14:30:00.
            grid.StartEdit(3);
            ((ASPxTimeEdit)grid.FindEditRowCellTemplateControl(valueColumn, "GridValue_Starts_Time")).Value = new DateTime(2026, 12, 13, 14, 30, 0);
            Console.WriteLine("Starts: " + ((DateTime)rows[3].GetValue(grid, valueColumn)).ToString("yyyy-MM-dd HH:mm:ss"));

            SettingsDialog dialog = new SettingsDialog();
            foreach (string parameter in new[] { "dialogSave", "close" })
            {
                CallbackEventArgs e = new CallbackEventArgs(parameter);
                dialog.Callback(e);
                Console.WriteLine(parameter + ": " + e.Result);
            }
        }
    }
}
