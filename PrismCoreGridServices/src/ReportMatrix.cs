using System;
using System.Collections;
using System.Drawing;
using Prism.Core.GridServices.Sorting;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Parameterization;
using Prism.Libraries.QuestionComposition.Data.Sets;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The filled grid of a report: the ranges built from the layout (panels, dimensions,
	/// slicers, levels, members), the grid cells that hold them, and the records and values of
	/// the last refresh.
	/// </summary>
	public class ReportMatrix
	{
		#region Fields

		/// <summary>
		/// The key of the header row that holds one field per dimension of a section.
		/// </summary>
		internal static readonly string DIMENSION_ROW = TextDecoder.DecodeBase64Text("RABJAE0ARQBOAFMASQBPAE4AXwBSAE8AVwA=");

		protected Report report;
		protected MatrixRangeCollection panelRanges = new MatrixRangeCollection();
		protected DimensionRangeCollection dimensionRanges = new DimensionRangeCollection();
		protected SlicerRangeCollection slicerRanges = new SlicerRangeCollection();
		protected Hashtable cells = new Hashtable();
		protected Hashtable pointers = new Hashtable();
		protected HeaderCollection columnHeaders = new HeaderCollection();
		protected HeaderCollection rowHeaders = new HeaderCollection();
		protected ValueRange[] values = new ValueRange[0];
		protected ArrayList indexedRecords = new ArrayList();
		protected SetCollection sets = new SetCollection();
		protected SetCollection originalSets = new SetCollection();
		protected SetCollection filterSets = new SetCollection();
		protected SetCollection backgoundSets = new SetCollection();
		protected Hashtable expandableMemberRangeCollections = new Hashtable();
		protected SortingInformationCollection sortingInfoCollection = new SortingInformationCollection();
		protected bool applyNumericRowSorting = false;
		protected bool ignoreEmptyValues = true;
		protected int rowCount = 0;
		protected int columnCount = 0;

		#endregion

		public ReportMatrix(Report report)
		{
			this.report = report;
		}

		#region Ranges

		public MatrixRangeCollection PanelRanges
		{
			get { return this.panelRanges; }
		}

		public DimensionRangeCollection DimensionRanges
		{
			get { return this.dimensionRanges; }
		}

		public SlicerRangeCollection SlicerRanges
		{
			get { return this.slicerRanges; }
		}

		/// <summary>
		/// Rebuilds the ranges from the layout: a panel range per panel (keyed by the panel name),
		/// then, per slicer of each section, its dimension range, header field, slicer range,
		/// level ranges and one member range per member. The grid cells are emptied; the values
		/// of the last refresh stay until the next one replaces them.
		/// </summary>
		public void RefreshRanges()
		{
			this.ClearGrid();
			this.panelRanges.Clear();
			this.dimensionRanges.Clear();
			this.slicerRanges.Clear();
			ReportBody body = this.report.Layout.Body;
			for (int p = 0; p < body.Panels.Count; p++)
			{
				ReportPanel panel = body.Panels[p] as ReportPanel;
				PanelRange panelRange = new PanelRange(panel.Name, panel.Name, panel);
				this.panelRanges.Add(panelRange);
				for (int s = 0; s < panel.Sections.Count; s++)
				{
					this.RefreshSectionRanges(panel.Sections[s], panelRange);
				}
			}
		}

		/// <summary>
		/// Builds the ranges of one section's slicers and the section's dimension header row. A
		/// field's position is its column (vertical) or row (horizontal) in the section.
		/// </summary>
		protected void RefreshSectionRanges(ReportSection section, PanelRange panelRange)
		{
			ReportRow dimensionRow = new ReportRow(DIMENSION_ROW);
			dimensionRow.Visible = !this.report.HideAllFields;
			section.HeaderRows.Clear();
			section.HeaderRows.Add(dimensionRow);
			panelRange.HeaderRows.Add(dimensionRow);
			int position = 0;
			for (int i = 0; i < section.Slicers.Count; i++)
			{
				ISlicer slicer = section.Slicers[i];
				IDimension dimension = slicer.Dimensionality;
				if (this.dimensionRanges.ContainsKey(dimension.UniqueName))
				{
					continue;
				}
				LevelReadOnlyCollection levels = slicer.GetLevels();
				DimensionRange dimensionRange = new DimensionRange(dimension, panelRange, levels.Count > 1);
				this.dimensionRanges.Add(dimensionRange);
				panelRange.Children.Add(dimensionRange);

				DimensionFieldRange field = new DimensionFieldRange(slicer.Caption, dimension, position);
				field.Direction = panelRange.Direction;
				dimensionRow.Add(field);

				SlicerRange slicerRange = new SlicerRange(slicer, dimensionRange);
				if (panelRange.Direction == LayoutDirection.vertical)
				{
					slicerRange.Width = levels.Count;
				}
				else
				{
					slicerRange.Height = levels.Count;
				}
				dimensionRange.SlicerRanges.Add(slicerRange);
				this.slicerRanges.Add(slicerRange);

				for (int l = 0; l < levels.Count; l++)
				{
					FieldRange levelField = field;
					if (dimensionRange.MultipleFieldsPerDimension)
					{
						levelField = new FieldRange(levels[l].Caption, levels[l].UniqueName, position + l, field);
						field.Children.Add(levelField);
					}
					dimensionRange.Children.Add(new LevelRange(levels[l].Caption, slicer.UniqueID + levels[l].UniqueName, dimensionRange, levelField));
				}
				position += dimensionRange.MultipleFieldsPerDimension ? levels.Count : 1;

				MemberSlicer memberSlicer = slicer as MemberSlicer;
				for (int m = 0; memberSlicer != null && m < memberSlicer.Members.Count; m++)
				{
					this.AddMemberRange(slicerRange, memberSlicer.Members[m]);
				}
			}
		}

		/// <summary>
		/// Adds a member range for the member to the slicer range, under the member's level; a
		/// member the range already holds is left as it is. A member that the slicer or the
		/// report's set of the dimension excludes is hidden.
		/// </summary>
		internal void AddMemberRange(SlicerRange slicerRange, IMember member)
		{
			if (slicerRange.Children.ContainsKey(member.UniqueName))
			{
				return;
			}
			DimensionRange dimensionRange = slicerRange.DimensionRange;
			LevelRange levelRange = (member.ParentLevel != null)
				? dimensionRange.Children[slicerRange.Slicer.UniqueID + member.ParentLevel.UniqueName] as LevelRange
				: null;
			if (levelRange == null)
			{
				levelRange = dimensionRange.Children[0] as LevelRange;
			}
			MemberRange memberRange = this.report.CreateMemberRange(member, slicerRange, dimensionRange, levelRange);
			Set set = this.report.FindSetByDimensionality(dimensionRange.Dimensionality);
			memberRange.Visible = !slicerRange.Slicer.MembersToExclude.Contains(member)
				&& (set == null || !set.Slicer.MembersToExclude.Contains(member));
			slicerRange.Children.Add(memberRange);
		}

		/// <summary>
		/// The panel range of the first panel of the given direction, or null.
		/// </summary>
		public PanelRange FindPanelRangeByDirection(LayoutDirection direction)
		{
			for (int i = 0; i < this.panelRanges.Count; i++)
			{
				if (this.panelRanges[i].Direction == direction)
				{
					return this.panelRanges[i] as PanelRange;
				}
			}
			return null;
		}

		/// <summary>
		/// The innermost dimension of the rows, or null when no dimension is on the rows.
		/// </summary>
		public IDimension FindInnerVerticalDimension()
		{
			for (int i = this.dimensionRanges.Count - 1; i >= 0; i--)
			{
				if (this.dimensionRanges[i].Direction == LayoutDirection.vertical)
				{
					return this.dimensionRanges[i].Dimensionality;
				}
			}
			return null;
		}

		#endregion

		#region Grid cells

		/// <summary>
		/// The range at a grid cell: the range placed there, or the range whose merged block
		/// covers the cell; null for an empty cell.
		/// </summary>
		public IMatrixRange this[int row, int col]
		{
			get
			{
				return this[new RangePointer(row, col).Key];
			}
			set
			{
				this[new RangePointer(row, col).Key] = value;
			}
		}

		/// <summary>
		/// The range at a grid cell given by its "row_col" key.
		/// </summary>
		public IMatrixRange this[string key]
		{
			get
			{
				if (this.cells.ContainsKey(key))
				{
					return this.cells[key] as IMatrixRange;
				}
				if (this.pointers.ContainsKey(key))
				{
					return this.cells[((RangePointer)this.pointers[key]).Key] as IMatrixRange;
				}
				return null;
			}
			set
			{
				this.pointers.Remove(key);
				if (value == null)
				{
					this.cells.Remove(key);
				}
				else
				{
					this.cells[key] = value;
				}
			}
		}

		/// <summary>
		/// Points a covered cell, given by its "row_col" key, at the top left cell of its block.
		/// </summary>
		public void InsertRangePointer(string key, int destRow, int destCol)
		{
			this.pointers[key] = new RangePointer(destRow, destCol);
		}

		public void InsertRangePointer(int row, int col, int destRow, int destCol)
		{
			this.InsertRangePointer(new RangePointer(row, col).Key, destRow, destCol);
		}

		public IMatrixRange FindRangeFromPosition(int row, int col)
		{
			return this[row, col];
		}

		/// <summary>
		/// The top left cell of the block that covers the given cell, as (column, row).
		/// </summary>
		public Point FindNearestRangePosition(int row, int col)
		{
			string key = new RangePointer(row, col).Key;
			if (!this.cells.ContainsKey(key) && this.pointers.ContainsKey(key))
			{
				RangePointer pointer = (RangePointer)this.pointers[key];
				return new Point(pointer.Col, pointer.Row);
			}
			return new Point(col, row);
		}

		/// <summary>
		/// The panel range whose panel area holds the cell, or null.
		/// </summary>
		public PanelRange FindPanelRangeFromPosition(int row, int col)
		{
			for (int i = 0; i < this.panelRanges.Count; i++)
			{
				PanelRange panelRange = this.panelRanges[i] as PanelRange;
				if (panelRange.ContainsPosition(row, col))
				{
					return panelRange;
				}
			}
			return null;
		}

		/// <summary>
		/// Snaps a body cell to the panel it is dropped towards: a left or right position goes to
		/// the column header above it (the horizontal panel's last row), any other position to
		/// the row header beside it (the vertical panel's last column). The snapped cell is
		/// (column, row); its X is -1 when there is no such panel.
		/// </summary>
		public PanelRange FindNearestPanelRangeFromPosition(int row, int col, CellPositions position, out Point snapped)
		{
			bool sideways = (position & (CellPositions.Left | CellPositions.Right)) != 0;
			PanelRange panelRange = this.FindPanelRangeByDirection(sideways ? LayoutDirection.horizontal : LayoutDirection.vertical);
			if (panelRange == null || panelRange.IsEmpty)
			{
				snapped = new Point(-1, -1);
				return null;
			}
			ReportPanel panel = panelRange.Panel;
			snapped = sideways
				? new Point(col, panel.Location.Y + panel.Height - 1)
				: new Point(panel.Location.X + panel.Width - 1, row);
			return panelRange;
		}

		/// <summary>
		/// The body cells of one grid column (vertical) or row (horizontal): from the first
		/// record row or column to the end of the grid.
		/// </summary>
		public Rectangle GetSpanningValuesRectangle(LayoutDirection direction, int index)
		{
			Point origin = this.GetValuesOrigin();
			if (direction == LayoutDirection.vertical)
			{
				return new Rectangle(index, origin.Y, 1, Math.Max(0, this.rowCount - origin.Y));
			}
			return new Rectangle(origin.X, index, Math.Max(0, this.columnCount - origin.X), 1);
		}

		/// <summary>
		/// The top left body cell: right of the row headers and below the column headers.
		/// </summary>
		protected Point GetValuesOrigin()
		{
			PanelRange rows = this.FindPanelRangeByDirection(LayoutDirection.vertical);
			PanelRange columns = this.FindPanelRangeByDirection(LayoutDirection.horizontal);
			int x = (rows != null) ? rows.Panel.Location.X + rows.Panel.Width : 0;
			int y = (columns != null) ? columns.Panel.Location.Y + columns.Panel.Height : 0;
			if (rows != null && rows.Panel.Sections.Count > 0)
			{
				y = Math.Max(y, rows.Panel.Location.Y + rows.Panel.Sections[0].HeaderRows.CountVisibleRows);
			}
			return new Point(x, y);
		}

		/// <summary>
		/// The distinct ranges of the given types down one grid column.
		/// </summary>
		public MatrixRangeCollection GetRangeTupleByColumn(int col, RangeTypes types)
		{
			MatrixRangeCollection tuple = new MatrixRangeCollection();
			for (int row = 0; row < this.rowCount; row++)
			{
				this.AddToTuple(tuple, this[row, col], types);
			}
			return tuple;
		}

		/// <summary>
		/// The distinct ranges of the given types along one grid row.
		/// </summary>
		public MatrixRangeCollection GetRangeTupleByRow(int row, RangeTypes types)
		{
			MatrixRangeCollection tuple = new MatrixRangeCollection();
			for (int col = 0; col < this.columnCount; col++)
			{
				this.AddToTuple(tuple, this[row, col], types);
			}
			return tuple;
		}

		protected void AddToTuple(MatrixRangeCollection tuple, IMatrixRange range, RangeTypes types)
		{
			if (range == null || range.Key == null || tuple.ContainsKey(range.Key))
			{
				return;
			}
			bool wanted = ((types & RangeTypes.Members) == RangeTypes.Members && range is MemberRange)
				|| ((types & RangeTypes.Fields) == RangeTypes.Fields && range is FieldRange)
				|| ((types & RangeTypes.Values) == RangeTypes.Values && range is ValueRange);
			if (wanted)
			{
				tuple.Add(range);
			}
		}

		public HeaderCollection ColumnHeaders
		{
			get { return this.columnHeaders; }
		}

		public HeaderCollection RowHeaders
		{
			get { return this.rowHeaders; }
		}

		public void EnsureRowHeaderIndex(int index)
		{
			this.rowHeaders.EnsureIndex(index);
		}

		/// <summary>
		/// Sets the size of the filled grid and gives each of its rows and columns a header.
		/// </summary>
		public void SetDimensions(int rows, int cols)
		{
			this.rowCount = rows;
			this.columnCount = cols;
			this.rowHeaders.EnsureIndex(rows - 1);
			this.columnHeaders.EnsureIndex(cols - 1);
		}

		/// <summary>
		/// True while the matrix has no dimension to show.
		/// </summary>
		public bool IsEmpty
		{
			get { return this.dimensionRanges.Count == 0; }
		}

		/// <summary>
		/// Empties the grid cells and headers, keeping the ranges.
		/// </summary>
		protected void ClearGrid()
		{
			this.cells.Clear();
			this.pointers.Clear();
			this.columnHeaders.Clear();
			this.rowHeaders.Clear();
			this.rowCount = 0;
			this.columnCount = 0;
		}

		#endregion

		#region Records and values

		/// <summary>
		/// A new iterator over the records: the cross product of the dimensions' member ranges,
		/// in dimension order (rows first).
		/// </summary>
		public IMatrixIterator GetIterator()
		{
			return new MatrixIterator(this);
		}

		/// <summary>
		/// The value of each record, in the order of the iterator.
		/// </summary>
		public ValueRange[] Values
		{
			get { return this.values; }
			set { this.values = value; }
		}

		/// <summary>
		/// The members (IMember[]) of each record, in the order of the values.
		/// </summary>
		public ArrayList IndexedRecords
		{
			get { return this.indexedRecords; }
		}

		/// <summary>
		/// When true, a record without a value is not laid out.
		/// </summary>
		public bool IgnoreEmptyValues
		{
			get { return this.ignoreEmptyValues; }
			set { this.ignoreEmptyValues = value; }
		}

		public SortingInformationCollection SortingInfoCollection
		{
			get { return this.sortingInfoCollection; }
			set { this.sortingInfoCollection = value; }
		}

		public bool ApplyNumericRowSorting
		{
			get { return this.applyNumericRowSorting; }
			set { this.applyNumericRowSorting = value; }
		}

		#endregion

		#region Sets

		public SetCollection Sets
		{
			get { return this.sets; }
		}

		public SetCollection OriginalSets
		{
			get { return this.originalSets; }
		}

		public SetCollection FilterSets
		{
			get { return this.filterSets; }
		}

		public SetCollection BackgoundSets
		{
			get { return this.backgoundSets; }
		}

		/// <summary>
		/// The drilled member range collection of each dimension, by dimension unique name.
		/// </summary>
		public Hashtable ExpandableMemberRangeCollections
		{
			get { return this.expandableMemberRangeCollections; }
		}

		public void AssignSetsFromDeserialization(AssignableDictionary sets, AssignableDictionary originalSets, AssignableDictionary filterSets)
		{
			this.AssignSetsFromDeserialization(sets);
			AddSets(this.originalSets, originalSets);
			AddSets(this.filterSets, filterSets);
		}

		public void AssignSetsFromDeserialization(AssignableDictionary sets)
		{
			AddSets(this.sets, sets);
		}

		protected static void AddSets(SetCollection target, AssignableDictionary source)
		{
			AssignableReadOnlyDictionary items = source.AsReadOnlyDictionary;
			for (int i = 0; i < items.Count; i++)
			{
				Set set = items[i] as Set;
				if (set != null && !target.ContainsKey(set.UniqueName))
				{
					target.Add(set);
				}
			}
		}

		/// <summary>
		/// Empties the sets, records, values and grid, ready for a rebuild.
		/// </summary>
		internal void Clear()
		{
			this.ClearGrid();
			this.sets.Clear();
			this.originalSets.Clear();
			this.filterSets.Clear();
			this.backgoundSets.Clear();
			this.expandableMemberRangeCollections.Clear();
			this.indexedRecords.Clear();
			this.values = new ValueRange[0];
		}

		#endregion

		public void Dispose()
		{
			for (int i = 0; i < this.slicerRanges.Count; i++)
			{
				for (int m = 0; m < this.slicerRanges[i].Children.Count; m++)
				{
					this.slicerRanges[i].Children[m].Dispose();
				}
			}
			this.Clear();
			this.panelRanges.Clear();
			this.dimensionRanges.Clear();
			this.slicerRanges.Clear();
		}
	}
}
