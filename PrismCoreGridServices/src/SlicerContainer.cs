using System.Collections.Generic;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The slicers of a section, in layout order.
	/// </summary>
	public class SlicerContainer
	{
		protected Report report;
		protected List<ISlicer> slicers = new List<ISlicer>();

		public SlicerContainer(Report report)
		{
			this.report = report;
		}

		public int Count
		{
			get
			{
				return this.slicers.Count;
			}
		}

		public ISlicer this[int index]
		{
			get
			{
				return this.slicers[index];
			}
		}

		public void Add(ISlicer slicer)
		{
			this.slicers.Add(slicer);
		}

		public void Insert(int index, ISlicer slicer)
		{
			this.slicers.Insert(index, slicer);
		}

		public void Remove(ISlicer slicer)
		{
			this.slicers.Remove(slicer);
		}

		public void Clear()
		{
			this.slicers.Clear();
		}

		public int IndexOf(ISlicer slicer)
		{
			return this.slicers.IndexOf(slicer);
		}

		/// <summary>
		/// The number of levels all the slicers show, one field each.
		/// </summary>
		public int CountAllLevels()
		{
			int count = 0;
			for (int i = 0; i < this.slicers.Count; i++)
			{
				count += this.slicers[i].GetLevels().Count;
			}
			return count;
		}

		/// <summary>
		/// The slicer of the given dimension, or null.
		/// </summary>
		public ISlicer SlicerFromDimension(IDimension dimension)
		{
			for (int i = 0; i < this.slicers.Count; i++)
			{
				if (this.slicers[i].Dimensionality.UniqueName == dimension.UniqueName)
				{
					return this.slicers[i];
				}
			}
			return null;
		}
	}
}
