namespace Prism.Core.GridServices
{
	using System.Collections;

	/// <summary>
	/// Writes the values of a matrix, each under the index its record has in the matrix's
	/// iteration: the index under which ValueRangesReader puts it back. It writes under the tags
	/// of ValueRangesWriter.
	/// </summary>
	public class IteratedValueRangesWriter : ValueRangesWriter
	{
		public IteratedValueRangesWriter(ReportMatrix matrix) : base(IndexValues(matrix)) {
		}

		/// <summary>
		/// The value of each record of the matrix by the record's index.
		/// </summary>
		protected static Hashtable IndexValues(ReportMatrix matrix) {
			Hashtable values = new Hashtable(matrix.Values.Length);
			for (int i = 0; i < matrix.Values.Length; i++) {
				values[i] = matrix.Values[i];
			}
			return values;
		}
	}
}
