namespace Prism.Core.GridServices
{
	using System.Collections;

	/// <summary>
	/// The grid data attached to a report, in the order attached, each found by its Key.
	/// </summary>
	public class GridDataCollection
	{
		/// <summary>
		/// The list holds the order and the table the lookup by key; Add and Remove keep both in step.
		/// </summary>
		protected ArrayList list = new ArrayList();
		protected Hashtable table = new Hashtable();

		public GridDataCollection()
		{
		}

		public int Count
		{
			get
			{
				return this.list.Count;
			}
		}

		public IGridData this[int index]
		{
			get
			{
				return this.list[index] as IGridData;
			}
		}

		/// <summary>
		/// The grid data of the given key, or null.
		/// </summary>
		public IGridData this[string key]
		{
			get
			{
				return this.table[key] as IGridData;
			}
		}

		/// <summary>
		/// Adds the grid data; one already attached under the same key is replaced.
		/// </summary>
		public void Add(IGridData gridData)
		{
			this.Remove(gridData.Key);
			this.list.Add(gridData);
			this.table[gridData.Key] = gridData;
		}

		public void Remove(IGridData gridData)
		{
			this.Remove(gridData.Key);
		}

		public void Remove(string key)
		{
			IGridData gridData = this[key];
			if (gridData != null)
			{
				this.list.Remove(gridData);
				this.table.Remove(key);
			}
		}
	}
}
