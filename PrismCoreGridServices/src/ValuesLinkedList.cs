/*
 * Offers Clear, Insert, InsertByRange, Add and Remove for value ranges; each body holds no
 * statements, so calls change nothing.
 */
namespace Prism.Core.GridServices
{

	public class ValuesLinkedList
	{
		public ValuesLinkedList() {
		}

		public void Clear() {
		}

		public void Insert(int index, ValueRange vRange) {
		}

		public void InsertByRange(ValueRange existingValueRange, ValueRange newValueRange) {

		}

		public void Add(ValueRange vRange) {
		}

		public void Remove(ValueRange vRange) {
		}
	}
}
