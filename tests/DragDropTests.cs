/*
 * Drives drag-over and drop on a pivot grid and checks the insert mode and target rectangle the
 * grid reports. Listened records the latest DragOver and DragDrop arguments, and the sender of the
 * drop, in fields that each test reads after calling InitiateDragOver or InitiateDragDrop. For a
 * dragged region set, the position within the target cell picks the mode: top inserts before the
 * member, middle replaces it, and bottom inserts after it.
 */
using System.Collections;
using System.Drawing;
using Prism.Core.GridServices;
using Prism.Libraries.QuestionComposition.Data.Slicers;
using Prism.Runtime.Common.DragAndDrop;
using Xunit;

namespace Prism.Tests
{
	/// <summary>
	/// Sets and slicers dragged over a filled pivot (regions on the rows, years on the columns).
	/// </summary>
	public class DragDropTests
	{
		private readonly SalesData data = new SalesData();
		/// <summary>
		/// These fields stay null until the matching event fires, so a null dropped shows that no
		/// drop was raised.
		/// </summary>
		private ReportDragEventArgs over;
		private ReportDragEventArgs dropped;
		private object target;

		private PivotGrid Listened(PivotGrid pivot)
		{
			// The handlers are anonymous and never detached; each test builds its own grid, so
			// they do not pile up across tests.
			pivot.DragOver += delegate(object sender, ReportDragEventArgs e) { this.over = e; };
			pivot.DragDrop += delegate(object sender, ReportDragEventArgs e) { this.dropped = e; this.target = sender; };
			return pivot;
		}

		[Fact]
		public void ADropOnTheRowPanelGoesBeforeInPlaceOfOrAfterTheMemberUnderIt()
		{
			PivotGrid pivot = this.Listened(this.data.FilledPivot());
			Point south = SalesData.Find(pivot, this.data.South);
			DragData regions = new DragData(this.data.Regions());

			Assert.True(pivot.IsDropAllowed(south, CellPositions.LeftTop, regions));
			pivot.InitiateDragOver(south, CellPositions.LeftTop, regions);
			Assert.Equal(SlicerInsertMode.BeforeMember, this.over.DragOverMode);
			// Both the before and replace modes mark only the one cell under the pointer.
			Assert.Equal(new Rectangle(south.X, south.Y, 1, 1), this.over.DragOverRect);
			pivot.InitiateDragOver(south, CellPositions.LeftMiddle, regions);
			Assert.Equal(SlicerInsertMode.ReplaceMember, this.over.DragOverMode);
			Assert.Equal(new Rectangle(south.X, south.Y, 1, 1), this.over.DragOverRect);

			pivot.InitiateDragDrop(south, CellPositions.LeftBottom, regions);
			Assert.Equal(SlicerInsertMode.AfterMember, this.dropped.DragOverMode);
			Assert.Equal(south.Y, this.dropped.DragOverRect.Y);
		}

		[Fact]
		public void ANewDimensionGoesBesideADimensionOrIntoAnEmptyPanel()
		{
			PivotGrid pivot = this.Listened(this.data.FilledPivot());
			Point north = SalesData.Find(pivot, this.data.North);
			// Dragging the measures slicer to the right side of a region member adds a dimension
			// after Region; the rectangle starts at North and spans one column and three rows, the
			// whole region block.
			pivot.InitiateDragOver(SalesData.Find(pivot, this.data.South), CellPositions.RightMiddle, new DragData(new ISlicer[] { this.data.Measures().Slicer }));
			Assert.Equal(SlicerInsertMode.After, this.over.DragOverMode);
			Assert.Equal(new Rectangle(north.X, north.Y, 1, 3), this.over.DragOverRect);

			// Over a value, a left position goes to the column header above it, inverted to its bottom.
			Point value = new Point(SalesData.Find(pivot, this.data.Y2026).X, north.Y);
			pivot.InitiateDragOver(value, CellPositions.LeftTop, new DragData(new object[] { this.data.Measures().Slicer }));
			Assert.Equal(SlicerInsertMode.After, this.over.DragOverMode);
			Assert.Equal(LayoutDirection.horizontal, this.over.Direction);
			// Below the grid, a left position drops onto the column member above it.
			pivot.InitiateDragDrop(new Point(value.X, pivot.GetCurrentPopulationRect().Bottom), CellPositions.LeftTop, new DragData(this.data.Years()));
			// The drop target is passed as the event's sender; here it is the 2026 column member
			// range.
			Assert.Equal(this.data.Y2026, (this.target as MemberRange).Member);

			pivot = this.Listened(new PivotGrid());
			pivot.BatchInsertSets(this.data.Source, new ArrayList { this.data.Regions() }, new ArrayList(), new ArrayList { this.data.Measures() });
			// With no column sets, the empty column panel's location is a drop target; a years set
			// dropped on its centre replaces it, with a one-cell rectangle.
			Point panel = new Point(pivot.ColumnPanel.Location.X, pivot.ColumnPanel.Location.Y);
			pivot.InitiateDragDrop(panel, CellPositions.CenterMiddle, new DragData(this.data.Years()));
			Assert.Equal(SlicerInsertMode.Replace, this.dropped.DragOverMode);
			Assert.Equal(new Rectangle(panel, new Size(1, 1)), this.dropped.DragOverRect);
		}

		[Fact]
		public void ARefusedDropRaisesInvalidArgumentsAndNoDrop()
		{
			PivotGrid pivot = this.Listened(this.data.FilledPivot());
			Point south = SalesData.Find(pivot, this.data.South);
			DragData years = new DragData(this.data.Years());

			// A years set cannot go onto a region member: IsDropAllowed refuses it, DragOver still
			// fires but is invalid with mode None, and DragDrop never fires.
			Assert.False(pivot.IsDropAllowed(south, CellPositions.LeftTop, years));
			pivot.InitiateDragOver(south, CellPositions.LeftTop, years);
			Assert.False(this.over.IsValid);
			Assert.Equal(SlicerInsertMode.None, this.over.DragOverMode);
			pivot.InitiateDragDrop(south, CellPositions.LeftTop, years);
			Assert.Null(this.dropped);

			this.over = null;
			// InitiateInvalidDragOver reports an invalid drag with an empty rectangle at -1, -1.
			pivot.InitiateInvalidDragOver(years);
			Assert.False(this.over.IsValid);
			Assert.Equal(new Rectangle(-1, -1, 0, 0), this.over.DragOverRect);
		}
	}
}
