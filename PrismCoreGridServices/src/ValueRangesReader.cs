/*
 * Rebuilds the matrix value array from XML. It skips ahead to the values element and reads its
 * count, then creates each ValueRange with the report's three value range styles. Each range is
 * stored at its index attribute, and the array is assigned to report.Matrix.Values.
 */
namespace Prism.Core.GridServices
{
	using System;
	using System.Xml;
	using Prism.Core.GridServices;
	using Prism.Runtime.Common.Serialization;

	public class ValueRangesReader : AbstractReader
	{
		protected Report report = null;

		public ValueRangesReader(Report report) : base(Report.MATRIX_KEY) {
			this.report = report;
		}

		public override void ReadElement(XmlTextReader reader) {
			while (!reader.Name.Equals(ValueRangesWriter.VALUES_TAG)) {
				reader.Read();
			}

			reader.MoveToAttribute(Report.MATRIX_VALUE_RANGES_ATTRIBUTE);
			int count = int.Parse(reader.Value);

			ValueRange[] ranges = null;	
			// With a count of zero the matrix still gets a one-element array holding a range with
			// the value "0", instead of an empty array.
			if (count==0) {
				// there we no values loaded for this report, default instance
				ranges = new ValueRange[1];
				ValueRange range = new ValueRange("0");
				range.DefaultStyle				= report.Styles[Styles.VALUE_RANGE_DEFAULT_STYLE];
				range.HighlightStyle			= report.Styles[Styles.VALUE_RANGE_HIGHLIGHT_STYLE];
				range.SelectionStyle			= report.Styles[Styles.VALUE_RANGE_SELECTED_STYLE];
				ranges[0] = range;
			} else {
				ranges = new ValueRange[count];
				int i=0;
				// Reading continues until the closing values element. The index attribute decides
				// the slot, so slots not named by any element stay null, and an index at or above
				// count throws.
				while (!(reader.Name.Equals(IteratedValueRangesWriter.VALUES_TAG) && reader.NodeType.Equals(XmlNodeType.EndElement))) {
					reader.Read();
					if (reader.Name.Equals(ValueRangeWriter.VALUE_TAG) && reader.NodeType.Equals(XmlNodeType.Element)) { 
						// process cell range here
						reader.MoveToAttribute(Report.MATRIX_VALUE_RANGE_INDEX_ATTRIBUTE);
						int index = int.Parse(reader.Value);
						reader.MoveToAttribute(Report.MATRIX_CELL_VALUE_RANGE_ATTRIBUTE);
						ValueRange range = new ValueRange(reader.Value);
						range.DefaultStyle				= report.Styles[Styles.VALUE_RANGE_DEFAULT_STYLE];
						range.HighlightStyle			= report.Styles[Styles.VALUE_RANGE_HIGHLIGHT_STYLE];
						range.SelectionStyle			= report.Styles[Styles.VALUE_RANGE_SELECTED_STYLE];
						ranges[index] = range;
					}
				}
			}
			report.Matrix.Values = ranges;
		}
	}
}
