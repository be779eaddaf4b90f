/*
 * Checks that GridEditFormTemplate builds the right editor for each GridEditType and that
 * GridEditFormItem.GetValue reads back what was entered in it. Each test binds its rows to a grid
 * with one templated column and opens a row with StartEdit. It then finds the row's editor by
 * GridValue_ plus the row's Id, checks the starting value, changes it and compares GetValue. xUnit
 * makes a new instance for each test, so the grid and column fields start fresh every time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Web.ASPxEditors;
using DevExpress.Web.ASPxGridView;
using Xunit;
using ZALLAFEN.Core.Engine.UI;
using ZALLAFEN.DXWebForm.Engine.Utilities;

namespace ZALLAFEN.DXWebForm.Engine.Tests
{
    public class GridEditFormTests
    {
        private readonly GridViewDataColumn column = new GridViewDataColumn { EditItemTemplate = new GridEditFormTemplate() };
        private readonly ASPxGridView grid = new ASPxGridView();

        /// <summary>
        /// Adds the column on every call, so each test calls it only once. It returns the grid's
        /// own list, so rows[i] is the item the grid opens at visible index i.
        /// </summary>
        private List<GridEditFormItem> Bind(params GridEditFormItem[] rows)
        {
            this.grid.DataSource = rows.ToList();
            this.grid.Columns.Add(this.column);
            return (List<GridEditFormItem>)this.grid.DataSource;
        }

        /// <summary>
        /// StartEdit drops the previous row's editors, so an editor from an earlier call no longer
        /// belongs to the grid. The cast goes through object because T has no constraint.
        /// </summary>
        private T Edit<T>(int visibleIndex, string id)
        {
            this.grid.StartEdit(visibleIndex);
            return (T)(object)this.grid.FindEditRowCellTemplateControl(this.column, id);
        }

        [Fact]
        public void EachEditorTypeHoldsTheItemValueAndReadsBackWhatTheUserEntered()
        {
            List<ComboBoxItem> kinds = new List<ComboBoxItem>
            {
                new ComboBoxItem { Value = "A", Description = "Alpha" },
                new ComboBoxItem { Value = "B", Description = "Beta" }
            };
            List<GridEditFormItem> rows = this.Bind(
                new GridEditFormItem { Id = "Name", EditorType = GridEditType.TextBox, Value = "old" },
                new GridEditFormItem { Id = "Secret", EditorType = GridEditType.SecureTextBox, Value = "pw" },
                new GridEditFormItem { Id = "Due", EditorType = GridEditType.Date, Value = "2026-01-02" },
                new GridEditFormItem { Id = "At", EditorType = GridEditType.Time, Value = "2026-01-02 03:04:05" },
                new GridEditFormItem { Id = "Active", EditorType = GridEditType.CheckBox, Value = "Y" },
                new GridEditFormItem { Id = "Count", EditorType = GridEditType.Spin, Value = "5" },
                new GridEditFormItem { Id = "Kind", EditorType = GridEditType.ComboBox, Value = "A", AddInfo = kinds });

            ASPxTextBox text = this.Edit<ASPxTextBox>(0, "GridValue_Name");
            Assert.Equal("old", text.Value);
            Assert.False(text.Password);
            text.Value = "new";
            Assert.Equal("new", rows[0].GetValue(this.grid, this.column));

            ASPxTextBox secret = this.Edit<ASPxTextBox>(1, "GridValue_Secret");
            Assert.True(secret.Password);
            secret.Value = "pw2";
            Assert.Equal("pw2", rows[1].GetValue(this.grid, this.column));

            ASPxDateEdit due = this.Edit<ASPxDateEdit>(2, "GridValue_Due");
            Assert.Equal(new DateTime(2026, 1, 2), due.Date);
            due.Value = new DateTime(2027, 3, 4);
            Assert.Equal(new DateTime(2027, 3, 4), rows[2].GetValue(this.grid, this.column));

            // A Time row has two editors, _Date and _Time. The second is fetched without Edit,
            // since another StartEdit would rebuild both and leave day detached.
            ASPxDateEdit day = this.Edit<ASPxDateEdit>(3, "GridValue_At_Date");
            ASPxTimeEdit time = (ASPxTimeEdit)this.grid.FindEditRowCellTemplateControl(this.column, "GridValue_At_Time");
            Assert.Equal(new DateTime(2026, 1, 2, 3, 4, 5), time.DateTime);
            // Date 2027-05-06 23:00 and time 2000-01-01 07:08:09 must give 2027-05-06 07:08:09:
            // the date part comes from the date editor and the time of day from the time editor.
            day.Value = new DateTime(2027, 5, 6, 23, 0, 0);
            time.Value = new DateTime(2000, 1, 1, 7, 8, 9);
            Assert.Equal(new DateTime(2027, 5, 6, 7, 8, 9), rows[3].GetValue(this.grid, this.column));

            // The item value Y shows as checked, and an unchecked box reads back as N.
            ASPxCheckBox active = this.Edit<ASPxCheckBox>(4, "GridValue_Active");
            Assert.True(active.Checked);
            active.Checked = false;
            Assert.Equal("N", rows[4].GetValue(this.grid, this.column));

            ASPxSpinEdit count = this.Edit<ASPxSpinEdit>(5, "GridValue_Count");
            // A Spin editor shows 5, bounded by 1 and 999 as whole numbers. 12 lies inside that
            // range, so the stub spin edit returns it unchanged as 12m.
            Assert.Equal(new object[] { 5m, 1m, 999m, SpinEditNumberType.Integer }, new object[] { count.Value, count.MinValue, count.MaxValue, count.NumberType });
            count.Value = 12;
            Assert.Equal(12m, rows[5].GetValue(this.grid, this.column));

            ASPxComboBox kind = this.Edit<ASPxComboBox>(6, "GridValue_Kind");
            // Combo items come from AddInfo, with Description as each text and Value as each
            // value, so selecting index 1 reads back B.
            Assert.Equal(new[] { "Alpha", "Beta" }, kind.Items.Select(item => item.Text));
            Assert.Equal("A", kind.Value);
            kind.SelectedIndex = 1;
            Assert.Equal("B", rows[6].GetValue(this.grid, this.column));
        }

        [Fact]
        public void GetValueThrowsWhenTheRowEditorIsMissing()
        {
            // The open row holds only GridValue_Name. An item with Id Other therefore finds no
            // editor, for a TextBox and a Time item alike, and GetValue throws a plain Exception.
            this.Bind(new GridEditFormItem { Id = "Name", EditorType = GridEditType.TextBox, Value = "old" });
            this.grid.StartEdit(0);

            foreach (GridEditType type in new[] { GridEditType.TextBox, GridEditType.Time })
            {
                GridEditFormItem other = new GridEditFormItem { Id = "Other", EditorType = type };
                Exception exc = Assert.Throws<Exception>(() => other.GetValue(this.grid, this.column));
                Assert.Equal("Unable to find Editor Control", exc.Message);
            }
        }
    }
}
