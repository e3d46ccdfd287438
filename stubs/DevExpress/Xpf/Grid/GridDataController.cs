// Stands in for the DevExpress component GridDataController (DevExpress.Xpf.Grid), written on plain WPF.
using System.Collections;
using System.Linq;

namespace DevExpress.Xpf.Grid
{
    public class GridDataController
    {
        private readonly GridControl grid;

        internal GridDataController(GridControl grid)
        {
            this.grid = grid;
        }

        /// <summary>
        /// The rows in the order the grid shows them, without those its filter hides
        /// </summary>
        public IList GetAllFilteredAndSortedRows()
        {
            return grid.Items.Cast<object>().ToList();
        }
    }
}
