using System.Drawing;
using System.Windows.Forms;
using Prism.Core.GridServices.Matrix;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Runtime.Common.Drawing;
using Prism.Runtime.Common.DragAndDrop;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Create simple grid like grid
    /// </summary>
    public class ListboxGrid : Report
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ListboxGrid()
            : base()
        {
            //This is the base instanciation
            matrix = new ReportMatrix(this);
            query = new ReportQuery(this);
            layout = new ReportLayout(this, ReportLayoutStyle.ListBox);
            styles = StylesFactory.GetListBoxStyles();
            this.VerticalAutoSize = true;
            this.HorizontalAutoSize = true;
            hideAllFields = true;

            layout.RefreshLayout();
            matrix.RefreshRanges();
        }

        /// <summary>
        /// This is used in order to be better compatible with GridBuilder
        /// </summary>
        /// <param name="ualDataSource"></param>
        public ListboxGrid(Libraries.QuestionComposition.Data.DataSource ualDataSource) : this() { }

        #region Default Sizes
        /// <summary>
        /// return 1, which means the grid contains one row
        /// </summary>
        public override int DefaultNumberOfVirtualRows
        {
            get
            {
                return 1;
            }
        }

        /// <summary>
        /// return 1, which means the grid contains one column
        /// </summary>
        public override int DefaultNumberOfVirtualColumns
        {
            get
            {
                return 1;
            }
        }
        #endregion

        #region Drag and Drop

         /// <summary>
        /// Check whether the drop specified by the parameters is allowed or not.
        /// </summary>
        /// <param name="point">This is a client to the control that recieved the drop.</param>
        /// <param name="cellPosition">UpperLeft - means it's the dropping of rows.
        ///                      LowerLeft  - dropping of columns
        /// </param>
        /// <param name="dragData">onject that was actually dragged.</param>
        /// <returns>Returns true if the drop is allowed</returns>
        public override bool IsDropAllowed(Point point, CellPositions cellPosition, DragData dragData)
        {
            return base.IsDropAllowed(point, cellPosition, dragData);
        }

        #endregion
    }
}
