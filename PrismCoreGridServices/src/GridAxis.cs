namespace Prism.Core.GridServices
{
	using System.Collections.Generic;
	using Prism.Libraries.QuestionComposition.Data.Slicers;

	/// <summary>
	/// An axis of an attached grid data: the slicers whose members make up its rows (axis 0) or
	/// its columns (axis 1), in layout order.
	/// </summary>
	public class GridAxis
	{
		protected List<ISlicer> slicers = new List<ISlicer>();

		public GridAxis()
		{
		}

		public List<ISlicer> Slicers
		{
			get
			{
				return this.slicers;
			}
		}
	}
}
