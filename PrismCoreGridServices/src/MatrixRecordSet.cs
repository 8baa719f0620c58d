/*
 * Declares a protected array of matrix ranges for derived types to fill.
 */
namespace Prism.Core.GridServices
{
	public class MatrixRecordSet
	{
		protected IMatrixRange[] matrixSet;

		public MatrixRecordSet()
		{
		}
	}
}
