using System.Collections;
using System.Xml;
using Prism.Runtime.Common.Serialization;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Base of the readers of a layout that a LayoutWriter wrote. Each reader handles the element
    /// named by its tag and collects the names of the slicers written under it.
    /// </summary>
    public abstract class GridLayoutReader : AbstractReader, ILayoutReader
    {
        protected ReportLayout layout = null;
        protected string tag = null;

        /// <summary>
        /// The dimension unique names of the slicers read from the rows, in layout order; null
        /// until the rows are read.
        /// </summary>
        protected string[] rowSlicerNames = null;

        protected GridLayoutReader()
            : base(LayoutWriter.LAYOUT_TAG)
        {
        }

        protected GridLayoutReader(ReportLayout layout, string tag)
            : base(LayoutWriter.LAYOUT_TAG)
        {
            this.layout = layout;
            this.tag = tag;
        }

        public string Tag
        {
            get
            {
                return this.tag;
            }
        }

        /// <summary>
        /// The slicer names ReadElement collected from the rows, or null.
        /// </summary>
        public string[] RowSlicerNames
        {
            get
            {
                return this.rowSlicerNames;
            }
        }

        /// <summary>
        /// Reads, from the start element named tag to its end, the name of each Slicer element.
        /// </summary>
        protected string[] ReadSlicersNames(string tag, XmlTextReader reader)
        {
            ArrayList names = new ArrayList();
            if (!reader.IsEmptyElement)
            {
                while (reader.Read())
                {
                    if (reader.NodeType == XmlNodeType.EndElement && reader.Name.Equals(tag))
                    {
                        break;
                    }
                    if (reader.NodeType == XmlNodeType.Element && reader.Name.Equals(LayoutWriter.SLICER_TAG))
                    {
                        names.Add(reader.GetAttribute(LayoutWriter.NAME_ATTRIBUTE));
                    }
                }
            }
            return (string[])names.ToArray(typeof(string));
        }
    }
}
