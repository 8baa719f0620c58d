/*
 * Defines a Report variant with a tabular layout plus the XML reader and writer for its layout.
 * TableGrid's constructor builds its matrix, query and tabular layout, takes the shared table
 * style collection, switches auto-sizing off, then refreshes the layout followed by the matrix
 * ranges. TableLayoutReader scans a TableLayout element and collects row slicer names from the
 * first Rows element it meets. TableLayoutWriter emits a TableLayout element holding one Rows
 * element serialized from the first body panel, the same names the reader looks for.
 */
using System;
using System.Xml;

using Prism.Runtime.Base;
using Prism.Runtime.Common;
using Prism.Runtime.Common.Drawing;

using Prism.Libraries.QuestionComposition.Data;

using Prism.Core.GridServices.Appearance;

namespace Prism.Core.GridServices
{
    #region TableGrid

    /// <summary>
    /// This class is similar to the Report class except that it is providing a set of layout and map functionalities
    /// specific to a tablular crosstab. It can be referred to as a Table.
    /// </summary>
    public class TableGrid : Report
    {
        static TableGrid()
        {
        }

        #region Constructors
        
        public TableGrid()
        {
            // Matrix, query and layout each receive this grid as their owner.
            matrix = new ReportMatrix(this);
            query = new ReportQuery(this);
            layout = new ReportLayout(this, ReportLayoutStyle.Tabular);
            styles = StylesFactory.GetTableStyles();
            VerticalAutoSize = false;
            HorizontalAutoSize = false;

            hideAllFields = false;

            // The layout is refreshed before the matrix ranges, the order the constructor keeps.
            layout.RefreshLayout();
            matrix.RefreshRanges();
        }

        /// <summary>
        /// The data source argument is not used; this only runs the parameterless constructor.
        /// </summary>
        public TableGrid(DataSource ualDataSource)
            : this()
        {
        }

        #endregion

        /// <summary>
        /// A new table starts with one virtual row and, below, one virtual column.
        /// </summary>
        public override int DefaultNumberOfVirtualRows
        {
            get { return 1; }
        }

        public override int DefaultNumberOfVirtualColumns
        {
            get { return 1; }
        }
    }

    #endregion

    #region TableLayoutReader

    /// <summary>
    /// Used in Reading the board/s 
    /// </summary>
    public class TableLayoutReader : GridLayoutReader
    {
        static TableLayoutReader()
        {
        }

        #region Constructors

        public TableLayoutReader()
            : base()
        {
            // The parameterless path sets the tag itself because it passes none to the base
            // constructor.
            this.tag = TABLE_TAG;
        }

        public TableLayoutReader(ReportLayout layout)
            : base(layout, TABLE_TAG)
        {
        }
        #endregion
        
        public const string TABLE_TAG = "Table";

        bool xlsxRunningStatistics;

        /// <summary>
        /// Reading stops at the TableLayout end element or at end of input; the null check means
        /// only the first Rows element is read and later ones are skipped.
        /// </summary>
        public override void ReadElement(XmlTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name.Equals("TableLayout") && reader.NodeType == XmlNodeType.EndElement) break;
                else if (reader.Name.Equals("Rows") && rowSlicerNames==null) 
                    rowSlicerNames=ReadSlicersNames("Rows", reader);
            }
        }
    }

    #endregion

    #region TableLayoutWriter

    public class TableLayoutWriter : LayoutWriter
    {
        public const string TABLE_TAG = "Table";
        public const string ROWS_TAG = "Rows";

        static TableLayoutWriter()
        {
        }
        public TableLayoutWriter(ReportLayout layout) : base(layout)
        { 
        }

        protected override void serializeObject(XmlTextWriter xtw)
        {
            xtw.WriteStartElement("TableLayout");

            xtw.WriteStartElement("Rows");
            // Only the first body panel is written, under a Rows element, matching what the reader
            // collects.
            SerializePanel("Rows", layout.Body.Panels[0] as ReportPanel, xtw);
            xtw.WriteEndElement();
            
            xtw.WriteEndElement();
        }
    }
    #endregion

}
