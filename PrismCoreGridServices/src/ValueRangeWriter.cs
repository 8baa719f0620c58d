/*
 * Writes one value range as an element carrying its index and its raw unmasked value, which
 * ValueRangesReader reads back; a null range writes nothing.
 */
namespace Prism.Core.GridServices
{
	using System.Xml;

	public class ValueRangeWriter
	{
		public static string VALUE_TAG = "";

		public ValueRangeWriter() {
		}

		public void Serialize(Prism.Core.GridServices.ValueRange vRange, string index, XmlTextWriter xtw) {
			if (vRange==null) return;

			// start range value serialization process
			xtw.WriteStartElement(VALUE_TAG);
			xtw.WriteAttributeString(Report.MATRIX_VALUE_RANGE_INDEX_ATTRIBUTE,index);
			xtw.WriteAttributeString(Report.MATRIX_CELL_VALUE_RANGE_ATTRIBUTE, vRange.UnMaskedValue);
			xtw.WriteEndElement();
		}
	}
}
