namespace Prism.Runtime.Common.Sorting
{
	using System.Collections;

	/// <summary>
	/// Moves the items of the sorted list only.
	/// </summary>
	public class DefaultSwap : ISwap
	{
		public virtual void Swap(IList array, int left, int right) {
			object obj = array[left];
			array[left] = array[right];
			array[right] = obj;
		}

		public virtual void Set(IList array, int left, int right) {
			array[left] = array[right];
		}

		public void Set(IList array, int left, object obj) {
			array[left] = obj;
		}
	}
}
