namespace Prism.Core.GridServices.Sorting
{
    using System.Collections.Generic;
    using Prism.Libraries.QuestionComposition.Data;
    using Prism.Runtime.Common.Sorting;

    /// <summary>
    /// Holds one sort step of a report: the sort type, the tuple of member ranges whose values a
    /// numeric sort follows, and the dimension a textual sort orders.
    /// </summary>
    public class SortingInformation
    {
        protected SortingType type;
        protected MatrixRangeCollection valuesTuple;
        protected IDimension dimensionForTextualSort;

        public SortingInformation(SortingType sortingType, MatrixRangeCollection valuesTuple, IDimension dimensionForTextualSort)
        {
            this.type = sortingType;
            this.valuesTuple = valuesTuple;
            this.dimensionForTextualSort = dimensionForTextualSort;
        }

        public SortingType Type
        {
            get { return this.type; }
        }

        /// <summary>
        /// The alphabetical sorts and the default order, which RangeSorter applies to
        /// DimensionForTextualSort.
        /// </summary>
        public bool IsTextualSort
        {
            get { return this.type == SortingType.AlphabeticalAscending || this.type == SortingType.AlphabeticalDecending || this.type == SortingType.Default; }
        }

        /// <summary>
        /// The absolute sorts, which RangeSorter applies by the values of ValuesTuple.
        /// </summary>
        public bool IsNumericSort
        {
            get { return this.type == SortingType.AbsoluteAscending || this.type == SortingType.AbsoluteDescending; }
        }

        public MatrixRangeCollection ValuesTuple
        {
            get { return this.valuesTuple; }
        }

        public IDimension DimensionForTextualSort
        {
            get { return this.dimensionForTextualSort; }
        }
    }

    /// <summary>
    /// The sort steps of a report, in the order they are applied.
    /// </summary>
    public class SortingInformationCollection : List<SortingInformation>
    {
    }
}
