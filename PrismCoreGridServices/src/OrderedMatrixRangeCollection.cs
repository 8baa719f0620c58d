/*
 * Keeps a key-to-position hashtable beside the base list, so IndexOf(range) is a lookup instead of
 * a scan. Add records each new range at the last list index. Remove rebuilds the whole table,
 * because removing a range shifts the positions of the ranges after it.
 */
using System.Collections;

namespace Prism.Core.GridServices
{
    public class OrderedMatrixRangeCollection : MatrixRangeCollection
    {
        protected Hashtable orderTable = new Hashtable();

        public OrderedMatrixRangeCollection() : base()
		{
		}

        public override void Add(IMatrixRange range)
        {
            base.Add(range);
            // Runs after base.Add, so Count - 1 is the slot the range was just given, and a
            // duplicate key has already thrown.
            orderTable.Add(range.Key, list.Count - 1);
        }

        public override void Remove(IMatrixRange range)
        {
            base.Remove(range);
            orderTable.Clear();
            for (int i = 0; i < list.Count; i++)
            {
                orderTable.Add((list[i] as IMatrixRange).Key, i);
            }
        }

        /// <summary>
        /// An unknown key gives -1.
        /// </summary>
        public override int IndexOf(IMatrixRange range)
        {
            return orderTable.ContainsKey(range.Key) ? (int)(orderTable[range.Key]) : -1;
        }

    }
}
