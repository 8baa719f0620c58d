namespace Prism.Runtime.Common.Sorting
{
	using System.Collections;

	/// <summary>
	/// A sorter that orders a list with a comparer and moves its items through a swapper.
	/// </summary>
	public abstract class SwapSorter
	{
		private IComparer comparer;
		private ISwap swapper;

		protected SwapSorter(IComparer comparer, ISwap swapper) {
			this.comparer = comparer;
			this.swapper = swapper;
		}

		public IComparer Comparer {
			get {
				return this.comparer;
			}
		}

		public ISwap Swapper {
			get {
				return this.swapper;
			}
		}

		public abstract void Sort(IList list);
	}
}
