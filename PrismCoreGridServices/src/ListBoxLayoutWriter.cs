using System.Xml;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Implements methods to save report into realord tree.
    /// </summary>
    public class ListBoxLayoutWriter : LayoutWriter
    {
        #region Tag Names
        protected const string LISTBOX_TAG = "ListBox";

        protected const string ROWS_TAG = "Rows";
        #endregion
        
        /// <summary>
        /// Builds the writer then calls the base constructor.
        /// </summary>
        /// <param name="layout"></param> 
        public ListBoxLayoutWriter(ReportLayout layout)
            : base(layout)
        {

        }

        /// <summary>
        /// Recursively reserializes all report objects.
        /// </summary>
        protected override void serializeObject(XmlTextWriter xtw)
        {
            xtw.WriteStartElement(LISTBOX_TAG);
            xtw.WriteStartElement(ROWS_TAG);

            SerializePanel(ROWS_TAG, layout.Body.Panels[0] as ReportPanel, xtw);

            xtw.WriteEndElement();
            xtw.WriteEndElement();
        }        
    }
}
