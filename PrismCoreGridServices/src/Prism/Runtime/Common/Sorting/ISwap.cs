namespace Prism.Runtime.Common.Sorting
{
	using System.Collections;

	/// <summary>
	/// Moves the items of a list for a SwapSorter, so that a swapper can move other data along with them.
	/// </summary>
	public interface ISwap
	{
		void Swap(IList array, int left, int right);

		/// <summary>
		/// Copies the item at right over the item at left.
		/// </summary>
		void Set(IList array, int left, int right);

		void Set(IList array, int left, object obj);
	}
}
