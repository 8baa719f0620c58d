/*
 * Sorts filled SalesData pivots with RangeSorter, result sets taken from such a pivot with
 * GenericRangeSorter, and a plain key list with TupleFastQuickSorter. RangeSorter works on the
 * report's matrix: SortAll applies the items held in SortingInfoCollection, NumericSort applies
 * one sort at once, and the member ranges and values move together so each value stays beside its
 * row. GenericRangeSorter does the same on the records and values of a MatrixSortingInformation,
 * with its items in SortInfoCollection. Both sorters drop an item that does not fit the data and
 * keep the rest. Positions and values are read back through SalesData.Find.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Prism.Core.GridServices;
using Prism.Core.GridServices.Sorting;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Runtime.Common.Sorting;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// The sorters on a filled report and on a result set, and the tuple sorter under them.
	/// </summary>
	public class SortingTests
	{
		/// <summary>
		/// xUnit builds a new class instance for each test, so every test gets its own SalesData.
		/// </summary>
		private readonly SalesData data = new SalesData();

		/// <summary>
		/// The given members in the order of the grid rows they are laid out on.
		/// </summary>
		private static IMember[] TopDown(Report report, params IMember[] members)
		{
			// Ordering by the row index Find reports puts the members top to bottom, whatever
			// order they were passed in.
			return members.OrderBy(member => SalesData.Find(report, member).Y).ToArray();
		}

		private static string ValueAt(Report report, IMember row, IMember column)
		{
			// Returns the cell text unparsed, so callers compare strings such as "5".
			return report.Matrix[SalesData.Find(report, row).Y, SalesData.Find(report, column).X].Value;
		}

		/// <summary>
		/// The member ranges of the grid column of a column member: the tuple a numeric sort follows.
		/// </summary>
		private static MatrixRangeCollection Column(Report report, IMember column)
		{
			// The column member's X picks the grid column whose member ranges form the tuple a
			// numeric sort compares by.
			return report.Matrix.GetRangeTupleByColumn(SalesData.Find(report, column).X, RangeTypes.Members);
		}

		#region RangeSorter

		[Fact]
		public void RangeSorterSortsTheRowsByAColumnAndTheGridFollows()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// Descending by the 2025 column orders South 17, West 15, North 13.
			pivot.Matrix.SortingInfoCollection.Add(new SortingInformation(SortingType.AbsoluteDescending, Column(pivot, this.data.Y2025), null));

			// SortAll applies the stored item and leaves it in the collection.
			new RangeSorter(pivot).SortAll();

			Assert.Equal(new IMember[] { this.data.South, this.data.West, this.data.North }, TopDown(pivot, this.data.North, this.data.South, this.data.West));
			// South's 2026 value of 5 moves with its row.
			Assert.Equal("5", ValueAt(pivot, this.data.South, this.data.Y2026));
			Assert.Single(pivot.Matrix.SortingInfoCollection);
		}

		[Fact]
		public void RangeSorterSortsAscendingAndByText()
		{
			PivotGrid pivot = this.data.FilledPivot();
			RangeSorter sorter = new RangeSorter(pivot);
			// Ascending by 2026 gives South 5, North 11, West 17, and West's row still shows its
			// 17.
			sorter.NumericSort(pivot.Matrix.DimensionRanges[0], Column(pivot, this.data.Y2026), NumericSortingType.Ascending);
			Assert.Equal(new IMember[] { this.data.South, this.data.North, this.data.West }, TopDown(pivot, this.data.North, this.data.South, this.data.West));
			Assert.Equal("17", ValueAt(pivot, this.data.West, this.data.Y2026));

			// A text sort names a dimension instead of a column tuple; descending by region gives
			// West, South, North.
			pivot.Matrix.SortingInfoCollection.Add(new SortingInformation(SortingType.AlphabeticalDecending, null, this.data.Region));
			sorter.SortAll();
			Assert.Equal(new IMember[] { this.data.West, this.data.South, this.data.North }, TopDown(pivot, this.data.North, this.data.South, this.data.West));

			// Replacing the item rather than adding one leaves only the ascending order to apply.
			pivot.Matrix.SortingInfoCollection[0] = new SortingInformation(SortingType.AlphabeticalAscending, null, this.data.Region);
			sorter.SortAll();
			Assert.Equal(new IMember[] { this.data.North, this.data.South, this.data.West }, TopDown(pivot, this.data.West, this.data.South, this.data.North));
			Assert.Equal("13", ValueAt(pivot, this.data.North, this.data.Y2025));
		}

		[Fact]
		public void RangeSorterDropsASortItemThatNoLongerMatchesTheLayout()
		{
			PivotGrid pivot = this.data.FilledPivot();
			SortingInformation byYear = new SortingInformation(SortingType.AbsoluteAscending, Column(pivot, this.data.Y2025), null);
			pivot.Matrix.SortingInfoCollection.Add(byYear);
			// The Product dimension is not on the grid, and the North row member's column is not a
			// value column, so SortAll removes both items and keeps the 2025 one.
			pivot.Matrix.SortingInfoCollection.Add(new SortingInformation(SortingType.AlphabeticalAscending, null, this.data.Source.AddDimension("Product")));
			pivot.Matrix.SortingInfoCollection.Add(new SortingInformation(SortingType.AbsoluteDescending, Column(pivot, this.data.North), null));

			new RangeSorter(pivot).SortAll();

			Assert.Equal(new SortingInformation[] { byYear }, pivot.Matrix.SortingInfoCollection.ToArray());
			// With only the ascending 2025 item left, the order is North 13, West 15, South 17.
			Assert.Equal(new IMember[] { this.data.North, this.data.West, this.data.South }, TopDown(pivot, this.data.North, this.data.South, this.data.West));
		}

		[Fact]
		public void TheRowModeSortsAllRowsAcrossTheirOuterMembers()
		{
			PivotGrid pivot = new PivotGrid();
			// Regions and years both go on the rows and the measure on the columns, with no
			// background sets, so each row holds one region and one year.
			pivot.BatchInsertSets(this.data.Source, new ArrayList { this.data.Regions(), this.data.Years() }, new ArrayList { this.data.Measures() }, new ArrayList());
			// With row sorting on, all rows are sorted as one list rather than within each region:
			// ascending Sales gives South 2026 (5), then North 2026 (11), then North 2025 (13).
			pivot.Matrix.ApplyNumericRowSorting = true;

			new RangeSorter(pivot).NumericSort(pivot.Matrix.DimensionRanges[1], Column(pivot, this.data.Sales), NumericSortingType.Ascending);

			IMember[] first = (IMember[])pivot.Matrix.IndexedRecords[0];
			IMember[] second = (IMember[])pivot.Matrix.IndexedRecords[1];
			Assert.Equal(new IMember[] { this.data.South, this.data.Y2026 }, first.Take(2).ToArray());
			Assert.Equal(new IMember[] { this.data.North, this.data.Y2026 }, second.Take(2).ToArray());
			Assert.Equal("5", ValueAt(pivot, this.data.South, this.data.Sales));
		}

		#endregion

		#region GenericRangeSorter

		/// <summary>
		/// The result set of a filled pivot, regions down and years across.
		/// </summary>
		private MatrixSortingInformation ResultSet()
		{
			PivotGrid pivot = this.data.FilledPivot();
			// Records, values and slicers come from the pivot's matrix, the slicers keyed by their
			// dimension's unique name, with Region as the row dimension and Year as the column
			// one.
			List<IMember[]> records = pivot.Matrix.IndexedRecords.Cast<IMember[]>().ToList();
			List<double> values = pivot.Matrix.Values.Select(value => double.Parse(value.UnMaskedValue)).ToList();
			Dictionary<string, ISlicer> slicers = pivot.RowSlicers.Concat(pivot.ColumnsSlicers).ToDictionary(slicer => slicer.Dimensionality.UniqueName);
			return new MatrixSortingInformation(records, values, slicers, new List<IDimension> { this.data.Region }, new List<IDimension> { this.data.Year });
		}

		private static IMember[] Rows(MatrixSortingInformation result)
		{
			// Each region has two records, one per year, kept together, so every even index starts
			// a region and its first member names it.
			return result.Records.Where((record, i) => i % 2 == 0).Select(record => record[0]).ToArray();
		}

		[Fact]
		public void GenericRangeSorterSortsTheRecordsAndValuesOfAResultSet()
		{
			MatrixSortingInformation result = this.ResultSet();
			// A descending item on the 2025 member orders South 17, West 15, North 13, and each
			// pair of values moves with its region.
			result.SortInfoCollection.Add(new GenericSortingInformation(SortingType.Desc, new IMember[] { this.data.Y2025 }, null, LayoutDirection.horizontal));

			new GenericRangeSorter(result).SortAll();

			Assert.Equal(new IMember[] { this.data.South, this.data.West, this.data.North }, Rows(result));
			Assert.Equal(new double[] { 17, 5, 15, 17, 13, 11 }, result.Values);
		}

		[Fact]
		public void GenericRangeSorterSortsAscendingAndByText()
		{
			MatrixSortingInformation result = this.ResultSet();
			GenericRangeSorter sorter = new GenericRangeSorter(result);
			// Smallest to biggest by 2026 gives South 5, North 11, West 17.
			sorter.NumericSort(this.data.Region, new IMember[] { this.data.Y2026 }, NumericSortingType.SmallestToBiggest);
			Assert.Equal(new IMember[] { this.data.South, this.data.North, this.data.West }, Rows(result));
			Assert.Equal(new double[] { 17, 5, 13, 11, 15, 17 }, result.Values);

			// A text item names a dimension and no members; descending by region gives West,
			// South, North.
			result.SortInfoCollection.Add(new GenericSortingInformation(SortingType.HorizontalAlphaDesc, null, this.data.Region, LayoutDirection.vertical));
			sorter.SortAll();
			Assert.Equal(new IMember[] { this.data.West, this.data.South, this.data.North }, Rows(result));

			// The item's Type is changed in place, so the collection still holds one item.
			result.SortInfoCollection[0].Type = SortingType.VerticalAlphaAsc;
			sorter.SortAll();
			Assert.Equal(new IMember[] { this.data.North, this.data.South, this.data.West }, Rows(result));
			Assert.Equal(new double[] { 13, 11, 17, 5, 15, 17 }, result.Values);
		}

		[Fact]
		public void GenericRangeSorterDropsASortItemOfADimensionNotInTheResult()
		{
			MatrixSortingInformation result = this.ResultSet();
			GenericSortingInformation yearsDown = new GenericSortingInformation(SortingType.HorizontalAlphaDesc, null, this.data.Year, LayoutDirection.horizontal);
			GenericSortingInformation by2025 = new GenericSortingInformation(SortingType.Asc, new IMember[] { this.data.Y2025 }, null, LayoutDirection.horizontal);
			// The Product item is dropped; the years item then puts 2026 before 2025 within each
			// region, and the 2025 item orders North 13, West 15, South 17, giving values 11, 13,
			// 17, 15, 5, 17.
			result.SortInfoCollection.Add(new GenericSortingInformation(SortingType.AscTextual, null, this.data.Source.AddDimension("Product"), LayoutDirection.vertical));
			result.SortInfoCollection.Add(yearsDown);
			result.SortInfoCollection.Add(by2025);

			new GenericRangeSorter(result).SortAll();

			Assert.Equal(new GenericSortingInformation[] { yearsDown, by2025 }, result.SortInfoCollection);
			Assert.Equal(new IMember[] { this.data.North, this.data.West, this.data.South }, Rows(result));
			Assert.Equal(new double[] { 11, 13, 17, 15, 5, 17 }, result.Values);
		}

		#endregion

		#region TupleFastQuickSorter

		/// <summary>
		/// The tuple sorter orders the keys and moves each key's tuple along with it.
		/// </summary>
		[Fact]
		public void TupleSorterKeepsTheTuplesInStepWithTheKeys()
		{
			// The keys mix int, double and float, so the comparer has to order them by numeric
			// value across types.
			ArrayList keys = new ArrayList { 7, 2.5, 9, 1, 4f, 8, 3, 6, 0, 5 };
			ArrayList tuples = new ArrayList();
			foreach (object key in keys)
			{
				tuples.Add("row " + key);
			}

			TupleNumericComparableComparer comparer = new TupleNumericComparableComparer(NumericSortingType.Ascending);
			// The sorter is given the tuple list and a TupleSwap over it, and must move the tuples
			// whenever it moves the keys.
			TupleFastQuickSorter sorter = new TupleFastQuickSorter(comparer, new TupleSwap(tuples), tuples);
			sorter.Sort(keys);

			// Each tuple's text was built from its key, so matching text at every index proves the
			// tuples moved with their keys.
			Assert.Equal(new object[] { 0, 1, 2.5, 3, 4f, 5, 6, 7, 8, 9 }, keys.ToArray());
			for (int i = 0; i < keys.Count; i++)
			{
				Assert.Equal("row " + keys[i], tuples[i]);
			}
		}

		#endregion
	}
}
