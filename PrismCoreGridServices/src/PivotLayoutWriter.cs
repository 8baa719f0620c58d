using System.Xml;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Writes a pivot layout: the slicers of the row panel under Rows and those of the column
    /// panel under Columns. The panels go by direction, not by name.
    /// </summary>
    public class PivotLayoutWriter : LayoutWriter
    {
        #region Tag Names
        protected const string PIVOT_TAG = "Pivot";

        protected const string ROWS_TAG = "Rows";

        protected const string COLUMNS_TAG = "Columns";
        #endregion

        public PivotLayoutWriter(ReportLayout layout)
            : base(layout)
        {
        }

        protected override void serializeObject(XmlTextWriter xtw)
        {
            xtw.WriteStartElement(PIVOT_TAG);

            xtw.WriteStartElement(ROWS_TAG);
            SerializePanel(ROWS_TAG, layout.Report.RowPanel, xtw);
            xtw.WriteEndElement();

            xtw.WriteStartElement(COLUMNS_TAG);
            SerializePanel(COLUMNS_TAG, layout.Report.ColumnPanel, xtw);
            xtw.WriteEndElement();

            xtw.WriteEndElement();
        }
    }
}
