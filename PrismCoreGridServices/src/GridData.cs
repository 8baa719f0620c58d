namespace Prism.Core.GridServices
{
	using System;
	using System.Collections;
	using Prism.Libraries.QuestionComposition.Data;
	using Prism.Libraries.QuestionComposition.Data.Slicers;

	/// <summary>
	/// Takes the filled matrix of a report as a table of rows and columns and hands it to its
	/// data adapters. The members of the slicers on axis 0 make up the rows, those of the slicers
	/// on axis 1 the columns, and each record's value goes to the cell of its row and column.
	/// </summary>
	public class GridData : IGridData
	{
		#region Fields

		protected Report report = null;
		protected string key = null;
		protected ArrayList dataAdapters = new ArrayList();
		protected bool includeEmptyValues = false;
		protected object emptyValue = null;
		protected GridAxis[] axes = new GridAxis[] { new GridAxis(), new GridAxis() };

		/// <summary>
		/// The slicer of each axis, by the unique name of its dimension.
		/// </summary>
		protected Hashtable axisSlicers = new Hashtable();

		/// <summary>
		/// The rows and columns in the order first met, and the values of each row (by row key)
		/// by column index.
		/// </summary>
		protected ArrayList rows = new ArrayList();
		protected ArrayList columns = new ArrayList();
		protected Hashtable columnIndices = new Hashtable();
		protected Hashtable rowValues = new Hashtable();

		#endregion

		public event GridPopulationDoneHandler PopulationDone;

		#region Construction

		/// <param name="report">The report whose matrix fills this grid data.</param>
		/// <param name="key">The key of this grid data among those attached to the report.</param>
		public GridData(Report report, string key)
		{
			this.report = report;
			this.key = key;
		}

		#endregion

		#region Properties

		public string Key
		{
			get
			{
				return this.key;
			}
		}

		public ArrayList DataAdapters
		{
			get
			{
				return this.dataAdapters;
			}
		}

		/// <summary>
		/// When true, a record without a value still makes its row and column, with EmptyValue in
		/// its cell.
		/// </summary>
		public bool IncludeEmptyValues
		{
			get
			{
				return this.includeEmptyValues;
			}
			set
			{
				this.includeEmptyValues = value;
			}
		}

		/// <summary>
		/// The value handed to the adapters for a cell without a value.
		/// </summary>
		public object EmptyValue
		{
			get
			{
				return this.emptyValue;
			}
			set
			{
				this.emptyValue = value;
			}
		}

		#endregion

		#region Methods

		public void AttachNewAdapter(IGridDataAdapter dataAdapter)
		{
			this.dataAdapters.Add(dataAdapter);
		}

		public GridAxis[] GetAvailableAxes()
		{
			return this.axes;
		}

		public GridAxis GetAxis(int index)
		{
			return this.axes[index];
		}

		/// <summary>
		/// Indexes the slicers of the axes by dimension. The adapters' rows and columns came from
		/// the slicers before, so each adapter is cleared and marked empty.
		/// </summary>
		public void RefreshSlicers()
		{
			this.axisSlicers.Clear();
			for (int a = 0; a < this.axes.Length; a++)
			{
				for (int i = 0; i < this.axes[a].Slicers.Count; i++)
				{
					ISlicer slicer = this.axes[a].Slicers[i];
					this.axisSlicers[slicer.Dimensionality.UniqueName] = slicer;
				}
			}
			for (int i = 0; i < this.dataAdapters.Count; i++)
			{
				IGridDataAdapter adapter = this.dataAdapters[i] as IGridDataAdapter;
				adapter.Clear();
				adapter.IsEmpty = true;
			}
		}

		/// <summary>
		/// Empties the rows, columns and values, here and in each adapter.
		/// </summary>
		public void ClearData()
		{
			this.rows.Clear();
			this.columns.Clear();
			this.columnIndices.Clear();
			this.rowValues.Clear();
			for (int i = 0; i < this.dataAdapters.Count; i++)
			{
				(this.dataAdapters[i] as IGridDataAdapter).Clear();
			}
		}

		public void ClearSlicers()
		{
			for (int a = 0; a < this.axes.Length; a++)
			{
				this.axes[a].Slicers.Clear();
			}
			this.axisSlicers.Clear();
		}

		/// <summary>
		/// Hands every record of the report's matrix to OnNewRecord, then calls OnPopulationDone.
		/// The members of a record follow the matrix's dimension ranges, and its value has the
		/// same index.
		/// </summary>
		public void PopulateFromMatrix()
		{
			this.ClearData();
			ReportMatrix matrix = this.report.Matrix;
			for (int r = 0; r < matrix.IndexedRecords.Count; r++)
			{
				IMember[] record = matrix.IndexedRecords[r] as IMember[];
				Hashtable recordTable = new Hashtable();
				Hashtable slicerTable = new Hashtable();
				for (int d = 0; d < record.Length; d++)
				{
					string dimension = matrix.DimensionRanges[d].Dimensionality.UniqueName;
					recordTable[dimension] = record[d];
					if (this.axisSlicers.ContainsKey(dimension))
					{
						slicerTable[this.axisSlicers[dimension]] = record[d];
					}
				}
				this.OnNewRecord(recordTable, slicerTable, (r < matrix.Values.Length) ? matrix.Values[r] : null);
			}
			this.OnPopulationDone();
		}

		/// <summary>
		/// Places the value of one record. recordTable holds the record's member of each
		/// dimension (by unique name), slicerTable its member of each axis slicer (by slicer).
		/// A record that lacks a member of an axis slicer is left out.
		/// </summary>
		public void OnNewRecord(Hashtable recordTable, Hashtable slicerTable, ValueRange valueRange)
		{
			if (valueRange == null && !this.includeEmptyValues)
			{
				return;
			}
			GridTuple row = this.CreateTuple(this.axes[0], slicerTable);
			GridTuple column = this.CreateTuple(this.axes[1], slicerTable);
			if (row == null || column == null)
			{
				return;
			}

			if (!this.columnIndices.ContainsKey(column.Key))
			{
				this.columnIndices[column.Key] = this.columns.Count;
				this.columns.Add(column);
			}
			Hashtable values = this.rowValues[row.Key] as Hashtable;
			if (values == null)
			{
				values = new Hashtable();
				this.rowValues[row.Key] = values;
				this.rows.Add(row);
			}
			values[this.columnIndices[column.Key]] = (valueRange == null) ? this.emptyValue : valueRange.Value;
		}

		/// <summary>
		/// The members of the axis's slicers, or null when the record has no member of one.
		/// </summary>
		protected GridTuple CreateTuple(GridAxis axis, Hashtable slicerTable)
		{
			IMember[] members = new IMember[axis.Slicers.Count];
			for (int i = 0; i < members.Length; i++)
			{
				members[i] = slicerTable[axis.Slicers[i]] as IMember;
				if (members[i] == null)
				{
					return null;
				}
			}
			return new GridTuple(members);
		}

		/// <summary>
		/// Hands the columns and then each row, with its values in column order, to every
		/// adapter, and raises PopulationDone.
		/// </summary>
		public void OnPopulationDone()
		{
			for (int i = 0; i < this.dataAdapters.Count; i++)
			{
				IGridDataAdapter adapter = this.dataAdapters[i] as IGridDataAdapter;
				for (int c = 0; c < this.columns.Count; c++)
				{
					adapter.OnNewColumn(this.columns[c] as GridTuple);
				}
				for (int r = 0; r < this.rows.Count; r++)
				{
					GridTuple row = this.rows[r] as GridTuple;
					Hashtable values = this.rowValues[row.Key] as Hashtable;
					ArrayList rowValues = new ArrayList(this.columns.Count);
					for (int c = 0; c < this.columns.Count; c++)
					{
						rowValues.Add(values.ContainsKey(c) ? values[c] : this.emptyValue);
					}
					adapter.OnNewRecord(row, rowValues);
				}
				adapter.IsEmpty = (this.rows.Count == 0);
			}

			if (this.PopulationDone != null)
			{
				this.PopulationDone(this, EventArgs.Empty);
			}
		}

		#endregion
	}
}
