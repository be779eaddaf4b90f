// Stand-in for DevExpress's ASPx grid: a real System.Web control that opens one row of its data
// source for edit, with only the members that this library's callers use.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Web.UI;
using DevExpress.Web.ASPxClasses;

namespace DevExpress.Web.ASPxGridView
{
    public class GridViewColumn
    {
    }

    public class GridViewDataColumn : GridViewColumn
    {
        public ITemplate EditItemTemplate { get; set; }
    }

    public class GridViewEditItemTemplateContainer : Control, INamingContainer
    {
        public GridViewEditItemTemplateContainer(ASPxGridView grid, int visibleIndex)
        {
            this.Grid = grid;
            this.VisibleIndex = visibleIndex;
        }

        public ASPxGridView Grid { get; private set; }
        public int VisibleIndex { get; private set; }
    }

    public class ASPxGridView : ASPxWebControl
    {
        private readonly Dictionary<GridViewDataColumn, GridViewEditItemTemplateContainer> editContainers = new Dictionary<GridViewDataColumn, GridViewEditItemTemplateContainer>();

        public ASPxGridView()
        {
            this.Columns = new List<GridViewColumn>();
        }

        public object DataSource { get; set; }
        public List<GridViewColumn> Columns { get; private set; }

        public object GetRow(int visibleIndex)
        {
            return ((IEnumerable)this.DataSource).Cast<object>().ElementAtOrDefault(visibleIndex);
        }

        /// <summary>
        /// Opens the row for edit: each data column's EditItemTemplate is instantiated for that row
        /// </summary>
        public void StartEdit(int visibleIndex)
        {
            // Drops the editors of any row opened before, so only the latest StartEdit's controls
            // can be found. This stub builds the templates at once, whereas the DevExpress grid
            // builds its edit row while it binds and renders.
            this.Controls.Clear();
            this.editContainers.Clear();
            foreach (GridViewDataColumn column in this.Columns.OfType<GridViewDataColumn>().Where(c => c.EditItemTemplate != null))
            {
                GridViewEditItemTemplateContainer container = new GridViewEditItemTemplateContainer(this, visibleIndex);
                this.Controls.Add(container);
                column.EditItemTemplate.InstantiateIn(container);
                this.editContainers[column] = container;
            }
        }

        public Control FindEditRowCellTemplateControl(GridViewDataColumn column, string id)
        {
            GridViewEditItemTemplateContainer container;
            return this.editContainers.TryGetValue(column, out container) ? container.FindControl(id) : null;
        }
    }
}
