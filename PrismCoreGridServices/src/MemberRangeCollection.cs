/*
 * Extends MatrixRangeCollection with a separate collection of available dimension ranges that
 * starts empty. Its Clone returns the derived type.
 */
using System;

namespace Prism.Core.GridServices
{
	public class MemberRangeCollection : MatrixRangeCollection
	{
		protected MatrixRangeCollection availableDimensionRanges = new MatrixRangeCollection();

		public MemberRangeCollection() : base()
		{
		}

		public MemberRangeCollection(int size) : base( size )
		{}

		public MemberRangeCollection(MatrixRangeCollection collection) : base()
		{ 
		}

		public MatrixRangeCollection AvailableDimensionRanges
		{
			get { return availableDimensionRanges; }
		}

        /// <summary>
        /// Each entry is cast to MemberRange, so any other entry becomes null and Add throws on its
        /// Key. The clone starts with a new, empty AvailableDimensionRanges.
        /// </summary>
        public override object Clone()
        {
            MemberRangeCollection clone = new MemberRangeCollection(base.list.Count);
            for (int i = 0; i < base.list.Count; i++)
            {
                clone.Add(this.list[i] as MemberRange);
            }
            return clone;
        }
	}
}
