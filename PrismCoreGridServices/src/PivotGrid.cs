/*
 * Builds a Report for pivot layout. The constructor creates the matrix, query, pivot-style layout,
 * pivot styles and pivot parts table, then refreshes the layout before the ranges. SwitchAxes
 * starts an asynchronous batch refresh, and ShouldCheckForValues requires slicers on both axes.
 */
using System.Collections;
using System.Windows.Forms;

namespace Prism.Core.GridServices
{
	public class PivotGrid : Prism.Core.GridServices.Report
    {
        public PivotGrid()
            : base()
        {
            matrix = new ReportMatrix(this);
            query = new ReportQuery(this);

            layout = new ReportLayout(this, ReportLayoutStyle.Pivot);
            styles = StylesFactory.GetPivotStyles();
            oPivotParts = new Hashtable();

            this.Layout.RefreshLayout();
            this.Matrix.RefreshRanges();
        }

        #region Constructors
        /// <summary>
        /// Does the same setup as the default constructor; the data source argument is not stored.
        /// </summary>
        public PivotGrid( Prism.Libraries.QuestionComposition.Data.DataSource ualDataSource ) : this()
		{
        }

        #endregion

        #region Public Methods

		/// <summary>
		/// Passes the query's data source with the column, row and background sets, in that order,
		/// to the asynchronous batch refresh.
		/// </summary>
		public void SwitchAxes()
		{
            this.InitiateAsyncBatchRefresh(this.Query.DataSource, this.ColumnSets, this.RowSets, this.BackgroundSets);
        }

        /// <summary>
        /// True only when both row slicers and column slicers are present; an empty axis on either
        /// side gives false.
        /// </summary>
        public override bool ShouldCheckForValues
        {
            get
            {
                return ( RowSlicers.Length > 0 && ColumnsSlicers.Length > 0 );
            }
        }
        #endregion
	}
}
