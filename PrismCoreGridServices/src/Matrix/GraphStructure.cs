using Prism.Core.GridServices.Matrix;

namespace Prism.Core.GridServices.Matrix
{
    /// <summary>
    /// encapuslates information that relates to charts (non dataCell)
    /// </summary>
    public class GraphStructure
    {
        #region protected members
        /// <summary>
        /// runtime object that describes grid structure
        /// </summary>
        protected Report report;
        #endregion

        #region construction
        /// <summary>
        /// cosntructor that that is called from the matrix, needs to have access to initial predefined information
        /// </summary>
        /// <param name="report">Report</param>
        public GraphStructure(Report report)
        {
            this.report = report;
        }
        #endregion
        #region public methods
        /// <summary>
        /// refreshes all the graph information
        /// </summary>
        public void Refresh()
        {
        }
        #endregion
    }
}
