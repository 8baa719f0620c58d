using System.Xml;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Runtime.Common.Serialization;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Writes a report layout as XML: a Layout element that holds, panel by panel, one Slicer
    /// element per slicer. The writers of the layout styles override serializeObject to group
    /// the slicers under their own tags.
    /// </summary>
    public class LayoutWriter : AbstractWriter, ILayoutWriter
    {
        #region Tag Names
        public const string LAYOUT_TAG = "Layout";

        public const string SLICER_TAG = "Slicer";

        public const string NAME_ATTRIBUTE = "name";
        #endregion

        protected ReportLayout layout;

        public LayoutWriter(ReportLayout layout)
            : base(LAYOUT_TAG, layout)
        {
            this.layout = layout;
        }

        public ReportLayout Layout
        {
            get
            {
                return this.layout;
            }
        }

        /// <summary>
        /// Writes the slicers of every panel of the layout body, each panel under its name.
        /// </summary>
        protected override void serializeObject(XmlTextWriter xtw)
        {
            for (int i = 0; i < this.layout.Body.Panels.Count; i++)
            {
                ReportPanel panel = this.layout.Body.Panels[i] as ReportPanel;
                SerializePanel(panel.Name, panel, xtw);
            }
        }

        /// <summary>
        /// Writes one Slicer element per slicer of the panel, section by section, named by the
        /// unique name of its dimension; tag names the part of the layout the panel is written as.
        /// </summary>
        protected void SerializePanel(string tag, ReportPanel panel, XmlTextWriter xtw)
        {
            for (int i = 0; i < panel.Sections.Count; i++)
            {
                ReportSection section = panel.Sections[i];
                for (int j = 0; j < section.Slicers.Count; j++)
                {
                    ISlicer slicer = section.Slicers[j];
                    xtw.WriteStartElement(SLICER_TAG);
                    xtw.WriteAttributeString(NAME_ATTRIBUTE, slicer.Dimensionality.UniqueName);
                    xtw.WriteEndElement();
                }
            }
        }
    }
}
