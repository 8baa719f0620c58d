/*
 * Checks that grid data attached to a filled pivot receives the pivot's columns and rows through
 * an adapter, and that grid data removed from the pivot receives nothing. The Adapter keeps the
 * first member of each column and maps the first member of each row to its list of values;
 * GridData pushes these through OnNewColumn and OnNewRecord when the report refreshes it.
 */
using System.Collections;
using System.Threading;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// Grid data attached to a filled pivot, populated from its matrix by the report.
	/// </summary>
	public class GridDataTests
	{
		private readonly SalesData data = new SalesData();

		/// <summary>
		/// Keeps the columns and the values of each row (by the row's member) a grid data hands it.
		/// </summary>
		private class Adapter : IGridDataAdapter
		{
			public readonly ArrayList Columns = new ArrayList();
			public readonly Hashtable Rows = new Hashtable();

			public bool IsEmpty { get; set; }

			// The grid data populates its adapters; it never asks them to.
			public void PopulateFromMatrix() { }

			/// <summary>
			/// Rows are keyed by the row tuple's first member, so a second record for the same
			/// member overwrites the first.
			/// </summary>
			public void OnNewRecord(GridTuple tuple, ArrayList values) { this.Rows[tuple.Members[0]] = values; }

			public void OnNewColumn(GridTuple tuple) { this.Columns.Add(tuple.Members[0]); }

			public void Clear()
			{
				this.Columns.Clear();
				this.Rows.Clear();
			}
		}

		private GridData Attached(Report report, string key, Adapter adapter)
		{
			// The adapter is attached to the grid data before the grid data is attached to the
			// report; the key names it for RefreshAttachedGridDataOnly and RemoveGridData.
			GridData gridData = new GridData(report, key);
			gridData.AttachNewAdapter(adapter);
			report.AttachGridData(gridData);
			return gridData;
		}

		[Fact]
		public void AnAttachedGridDataReceivesEveryRecordAndValue()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Adapter adapter = new Adapter();
			GridData gridData = this.Attached(pivot, "sales", adapter);
			int done = 0;
			gridData.PopulationDone += delegate { done++; };
			Assert.Equal(this.data.Region, gridData.GetAxis(0).Slicers[0].Dimensionality);
			Assert.Equal(this.data.Year, gridData.GetAxis(1).Slicers[0].Dimensionality);

			// Only the grid data named sales is refreshed; the assertions require PopulationDone
			// to have fired exactly once by the time the call returns.
			pivot.RefreshAttachedGridDataOnly("sales");

			Assert.Equal(1, done);
			Assert.True(pivot.IsRefreshed);
			Assert.Equal(new object[] { this.data.Y2025, this.data.Y2026 }, adapter.Columns.ToArray());
			Assert.Equal(3, adapter.Rows.Count);
			foreach (Member region in new Member[] { this.data.North, this.data.South, this.data.West })
			{
				ArrayList values = (ArrayList)adapter.Rows[region];
				// Values arrive as strings, so they are parsed and compared with SalesData's sums
				// for the region and year.
				Assert.Equal(this.data.Sum(region, this.data.Y2025), double.Parse((string)values[0]));
				Assert.Equal(this.data.Sum(region, this.data.Y2026), double.Parse((string)values[1]));
			}
		}

		[Fact]
		public void ARemovedGridDataIsNoLongerRefreshed()
		{
			PivotGrid pivot = this.data.FilledPivot();
			Adapter kept = new Adapter(), removed = new Adapter();
			ManualResetEvent done = new ManualResetEvent(false);
			this.Attached(pivot, "kept", kept).PopulationDone += delegate { done.Set(); };
			// The removed grid data is attached and then removed at once; after a full refresh it
			// has no rows, while kept has all three regions.
			pivot.RemoveGridData(this.Attached(pivot, "removed", removed));

			pivot.InitiateAsyncBatchRefresh();

			Assert.True(done.WaitOne(10000));
			Assert.Equal(3, kept.Rows.Count);
			Assert.Empty(removed.Rows);
			// Removing by key takes away the last attached grid data.
			pivot.RemoveGridData("kept");
			Assert.Equal(0, pivot.AttachedDataGrids.Count);
		}
	}
}
