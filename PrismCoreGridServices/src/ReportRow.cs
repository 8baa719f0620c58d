/*
 * Holds a header row's field ranges twice: a list in insertion order for the integer indexer and
 * counts, and a dictionary for lookup by key.
 */
using System.Collections.Generic;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// A header row of a section: the field ranges in order, also keyed by dimension unique name.
	/// </summary>
	public class ReportRow : IReportRow
	{
		protected string key;
		protected bool visible = true;
		protected List<FieldRange> fields = new List<FieldRange>();
		protected Dictionary<string, FieldRange> fieldsByKey = new Dictionary<string, FieldRange>();

		public ReportRow(string key)
		{
			this.key = key;
		}

		public string Key
		{
			get
			{
				return this.key;
			}
		}

		public bool Visible
		{
			get
			{
				return this.visible;
			}
			set
			{
				this.visible = value;
			}
		}

		public int Count
		{
			get
			{
				return this.fields.Count;
			}
		}

		/// <summary>
		/// Walks every field on each read, so it follows later changes to each field's Visible.
		/// </summary>
		public int CountVisibleFields
		{
			get
			{
				int count = 0;
				for (int i = 0; i < this.fields.Count; i++)
				{
					if (this.fields[i].Visible)
					{
						count++;
					}
				}
				return count;
			}
		}

		public FieldRange this[int index]
		{
			get
			{
				return this.fields[index];
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException for a key no added field carries.
		/// </summary>
		public FieldRange this[string key]
		{
			get
			{
				return this.fieldsByKey[key];
			}
		}

		public void Add(FieldRange field)
		{
			this.fields.Add(field);
			// Assigning through the indexer lets a second field with the same key replace the
			// first in the lookup, while the list keeps both.
			this.fieldsByKey[field.Key] = field;
		}

		/// <summary>
		/// Keeps the fields and their keys; only their cells are emptied.
		/// </summary>
		public void ClearCells()
		{
			for (int i = 0; i < this.fields.Count; i++)
			{
				this.fields[i].Cells.Clear();
			}
		}
	}
}
