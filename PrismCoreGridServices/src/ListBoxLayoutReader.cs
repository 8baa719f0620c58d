using System;
using System.Xml;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Loads report using Factory pattern and matching each element with existing one. Removes and inserts new ones if
    /// the elements do not exist.
    /// </summary>
    public class ListBoxLayoutReader : GridLayoutReader
    {
        //tags
        public const string LISTBOX_TAG    = "ListBox";
        public const string ROWS_TAG       = "Rows";

        //parameters
        private bool parsingToReuseNodes = false;


        
        public ListBoxLayoutReader()
            : base()
        {
            tag = ListBoxLayoutReader.LISTBOX_TAG;
        }

        public ListBoxLayoutReader(ReportLayout layout)
            :base(layout,ListBoxLayoutReader.LISTBOX_TAG)
        {
        }

        public ListBoxLayoutReader(ReportLayout layout, string tag)
            : base(layout, tag)
        {
        }

        /// <summary>
        /// Reads separate elements of the serialized document.
        /// Calls relevant serialization method according to 
        /// the top element name.
        /// </summary>
        /// <param name="reader">object to read document elements</param>
        public override void ReadElement(XmlTextReader reader)
        {
            while (reader.Read())
            {
                if (reader.Name.Equals(ListBoxLayoutReader.LISTBOX_TAG) &&
                    reader.NodeType == XmlNodeType.EndElement)
                {
                    break;
                }

                if (reader.Name.Equals(ListBoxLayoutReader.ROWS_TAG) &&
                    rowSlicerNames == null)
                {
                    rowSlicerNames = ReadSlicersNames(ListBoxLayoutReader.ROWS_TAG, reader);
                    continue;
                }
            }
        }
    }
}
