/*
 * Writes the values hashtable as one element holding a count attribute followed by one child per
 * entry, using each key as the index. Hashtable order is not fixed, so the reader places ranges by
 * that index rather than by position.
 */
namespace Prism.Core.GridServices
{
	using System.Collections;
	using System.Xml;
	using Prism.Core.GridServices;
	using Prism.Runtime.Common.Serialization;
	
	public class ValueRangesWriter : AbstractWriter
	{

		public static string VALUES_TAG = "";

		protected Hashtable values = null;

		public ValueRangesWriter(Hashtable values) : base(Report.MATRIX_KEY,values) {
			this.values = values;
			base.StartElement = VALUES_TAG;
		}

		protected override void serializeObject(XmlTextWriter xtw) {
			IDictionaryEnumerator enumerator = this.values.GetEnumerator();
			ValueRangeWriter writer = new ValueRangeWriter();

			xtw.WriteAttributeString(Report.MATRIX_VALUE_RANGES_ATTRIBUTE, this.values.Count.ToString());
			
			while (enumerator.MoveNext()) {
				writer.Serialize(enumerator.Value as Prism.Core.GridServices.ValueRange,enumerator.Key.ToString(),xtw);
			}
		}

	}
}
