namespace Prism.Core.GridServices.Sorting
{
    using System.Collections.Generic;
    using Prism.Libraries.QuestionComposition.Data;
    using Prism.Libraries.QuestionComposition.Data.Slicers;
    using Prism.Runtime.Common.Sorting;

    /// <summary>
    /// Represents the information specific to a result matrix/table, which is needed for sorting a result structure.
    /// </summary>
    public class MatrixSortingInformation
    {
        #region Properties

        /// <summary>
        /// Gets an enumeration which is used internally to sort the result.
        /// </summary>
        public List<GenericSortingInformation> SortInfoCollection { get; private set; }

        /// <summary>
        /// Gets a dictionary containing the dimensions as names and dimension objects.
        /// </summary>
        public Dictionary<string, IDimension> DimensionsTable { get; private set; }

        /// <summary>
        /// Gets a list of the dimensions used in the result set.
        /// </summary>
        public List<IDimension> Dimensions { get; private set; }

        /// <summary>
        /// Gets a list of the dimensions which will be distributed in the layout vertically.
        /// </summary>
        public List<IDimension> VerticalDimensions { get; private set; }

        /// <summary>
        /// Gets a list of the dimensions which will be distributed in the layout horizontally.
        /// </summary>
        public List<IDimension> HorizontalDimensions { get; private set; }

        /// <summary>
        /// Gets a list containing all the values of the result set.
        /// </summary>
        public List<double> Values { get; private set; }

        /// <summary>
        /// Gets a list containing all the rows of the result set.
        /// </summary>
        public List<IMember[]> Records { get; private set; }

        /// <summary>
        /// Gets a dictionary of all the filter-slicers used to generate the result.
        /// </summary>
        public Dictionary<string, ISlicer> Slicers { get; private set; }

        /// <summary>
        /// Gets a dictionary of all the members of filter-slicers which are used to produce the result.
        /// </summary>
        public Dictionary<string, List<IMember>> SlicerMembers { get; private set; }
        /// <summary>
        /// Kept apart from HorizontalDimensions so the count is available even when that list has
        /// not been filled.
        /// </summary>
        public int CountHorizontalDimensions { get; private set; }
        /// <summary>
        /// Each entry is a member tuple that addresses one value in the result set.
        /// </summary>
        public List<IMember[]> ValueTuples { get; private set; }
        /// <summary>
        /// The dimensions whose members are ordered by text rather than by value.
        /// </summary>
        public List<IDimension> DimensionsToSortTexual { get; private set; }
        #endregion

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixSortingInformation"/> class.
        /// </summary>
        /// <param name="values">The values of the result set.</param>
        /// <param name="slicers">All the slicers that were used to producethe result set.</param>
        public MatrixSortingInformation(List<double> values, Dictionary<string, ISlicer> slicers)
        {
            // Only values and slicers are set here; the constructor below fills what a sort reads.
            this.Values = values;
            this.Slicers = slicers;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MatrixSortingInformation"/> class for a sort:
        /// the dimensions, their table and the members of their slicers (by dimension unique name)
        /// come from the dimensions of the two axes, and the sort list starts empty.
        /// </summary>
        /// <param name="records">The rows of the result set: the vertical dimensions' members, then the horizontal ones'.</param>
        /// <param name="values">The value of each row.</param>
        /// <param name="slicers">The member slicer of each dimension, by dimension unique name.</param>
        /// <param name="verticalDimensions">The dimensions laid out vertically, outer first.</param>
        /// <param name="horizontalDimensions">The dimensions laid out horizontally, outer first.</param>
        public MatrixSortingInformation(List<IMember[]> records, List<double> values, Dictionary<string, ISlicer> slicers, List<IDimension> verticalDimensions, List<IDimension> horizontalDimensions)
            : this(values, slicers)
        {
            this.Records = records;
            this.VerticalDimensions = verticalDimensions;
            this.HorizontalDimensions = horizontalDimensions;
            this.Dimensions = new List<IDimension>(verticalDimensions);
            this.Dimensions.AddRange(horizontalDimensions);
            this.DimensionsTable = new Dictionary<string, IDimension>();
            this.SlicerMembers = new Dictionary<string, List<IMember>>();
            foreach (IDimension dimension in this.Dimensions)
            {
                this.DimensionsTable.Add(dimension.UniqueName, dimension);
                this.SlicerMembers.Add(dimension.UniqueName, ((MemberSlicer)slicers[dimension.UniqueName]).Members);
            }
            this.SortInfoCollection = new List<GenericSortingInformation>();
        }
    }
}
