/*
 * Holds one sort criterion: a sorting type, a tuple of members selecting the values to sort by, a
 * dimension whose members are sorted by text, and a layout direction. Instances are plain mutable
 * holders, and the sorting type alone decides whether a criterion counts as textual or numeric.
 */
namespace Prism.Core.GridServices.Sorting
{
    using System;
    using Prism.Libraries.QuestionComposition.Data;
    using Prism.Runtime.Common.Sorting;

    public class GenericSortingInformation
    {
        protected Prism.Runtime.Common.Sorting.SortingType type;
        /// <summary>
        /// The member tuple whose values the sort compares; the constructor stores the array as
        /// passed, without copying it.
        /// </summary>
        protected Prism.Libraries.QuestionComposition.Data.IMember[] valuesTuple;
        protected Prism.Libraries.QuestionComposition.Data.IDimension dimensionForTextualSort;
        protected LayoutDirection direction;

        public GenericSortingInformation(Prism.Runtime.Common.Sorting.SortingType sortingType, Prism.Libraries.QuestionComposition.Data.IMember[] valuesTuple, Prism.Libraries.QuestionComposition.Data.IDimension dimensionForTextualSort, LayoutDirection direction)
        {
            this.type = sortingType;
            this.valuesTuple = valuesTuple;
            this.direction = direction;
            this.dimensionForTextualSort = dimensionForTextualSort;
        }

        public SortingType Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public bool IsTextualSort
        {
            // True only for AscTextual and the two WithCodes variants; any other sorting type
            // gives false.
            get { return this.type == SortingType.AscTextual || this.type == SortingType.AscTextualWithCodes || this.type == SortingType.DescTextualWithCodes; }
        }

        public bool IsNumericSort
        {
            get { return this.type == SortingType.Asc || this.type == SortingType.Desc; }
        }

        public Prism.Libraries.QuestionComposition.Data.IMember[] ValuesTuple
        {
            get { return this.valuesTuple; }
            set { this.valuesTuple = value; }
        }

        public Prism.Libraries.QuestionComposition.Data.IDimension DimensionForTextualSort
        {
            get { return this.dimensionForTextualSort; }
            set { this.dimensionForTextualSort = value; }
        }

        public LayoutDirection Direction
        {
            get { return this.direction; }
            set { this.direction = value; }
        }

        public object Clone()
        {
            // Shallow copy: the new instance shares the same member array and dimension object, so
            // changing an array element shows in both.
            return new GenericSortingInformation(this.type, this.valuesTuple, this.dimensionForTextualSort, this.direction);
        }
    }
}
