/*
 * Keeps report rows in insertion order and also indexes rows with a non-empty key by that key.
 * Visible-row and visible-cell counts are computed on first read and cached. Each method that
 * changes membership or row visibility resets both caches to -1, so the next read recounts.
 */
using System;
using System.Collections.Generic;

namespace Prism.Core.GridServices
{
	public class ReportRowCollection
	{
		protected  List<ReportRow> list = new List<ReportRow>();
		private Dictionary<string, ReportRow> rowsByKey = new Dictionary<string, ReportRow>();
		/// <summary>
		/// -1 means not yet counted; adding, removing, clearing, hiding or showing rows resets it.
		/// </summary>
		protected int countVisibleRows = -1;
		/// <summary>
		/// Cached count of visible cells in visible rows; -1 means not yet counted.
		/// </summary>
		protected int countAvailableFields = -1;

		public int CountVisibleFields
		{
			get
			{
				// Only a positive cache is reused, so with zero visible cells the loops run on
				// every read.
				if (countAvailableFields > 0)
				{
					return countAvailableFields;
				}
				int count = 0;
				ReportRow reportRow = null;
				for (int i = 0; i < list.Count; i++)
				{
					reportRow = list[i];
					// Cells of a hidden row are skipped: a row with 3 visible cells adds 0 when
					// hidden and 3 when shown.
					if (reportRow.Visible)
					{
						for (int j = 0; j < reportRow.Count; j++)
						{
							if (reportRow[j].Visible)
							{
								count++;
							}
						}
					}
				}
				countAvailableFields = count;
				return countAvailableFields;
			}
		}

		public int CountVisibleRows
		{
			get
			{
				if (countVisibleRows != -1)
				{
					return countVisibleRows;
				}
				int count = 0;
				for (int i = 0; i < list.Count; i++)
				{
					if (list[i].Visible)
					{
						count++;
					}
				}
				countVisibleRows = count;
				return countVisibleRows;
			}
		}

		public int Count
		{
			get
			{
				return list.Count;
			}
		}

		public ReportRow this[int index]
		{
			get
			{
				return list[index];
			}
		}

		public ReportRow this[string key]
		{
			get
			{
				// Throws KeyNotFoundException for an unknown key; rows added with a null or empty
				// key are reachable only by index.
				return rowsByKey[key];
			}
		}

		public void HideHeaders()
		{
			for (int i = 0; i < list.Count; i++)
			{
				this[i].Visible = false;
			}
			countVisibleRows = countAvailableFields = -1;
		}

		public void ShowHeaders()
		{
			for (int i = 0; i < list.Count; i++)
			{
				this[i].Visible = true;
			}
			countVisibleRows = countAvailableFields = -1;
		}

		public int IndexOf(ReportRow row)
		{
			return list.IndexOf(row);
		}

		public void Add(ReportRow row)
		{
			if (row.Key != null && row.Key.Length > 0)
			{
				// Dictionary.Add throws ArgumentException on a duplicate key, before the row is
				// put in list.
				rowsByKey.Add(row.Key, row);
			}
			list.Add(row);
			countVisibleRows = countAvailableFields = -1;
		}

		public void Remove(ReportRow row)
		{
			list.Remove(row);
			// Keyless rows were never put in rowsByKey, so only a keyed row has an entry to drop.
			if (row.Key != null && row.Key.Length > 0)
			{
				rowsByKey.Remove(row.Key);
			}
			countVisibleRows = countAvailableFields = -1;
		}

		public void ClearCells()
		{
			ReportRow reportRow = null;
			for (int i = 0; i < list.Count; i++)
			{
				reportRow = list[i];
				// Rows stay in place and the cached counts are not reset.
				reportRow.ClearCells();
			}
		}

		public void Clear()
		{
			list.Clear();
			rowsByKey.Clear();
			countVisibleRows = countAvailableFields = -1;
		}
	}
}
