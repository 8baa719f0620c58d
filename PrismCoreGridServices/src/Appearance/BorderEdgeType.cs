namespace Prism.Core.GridServices.Appearance
{
	using System;

	/// <summary>
	/// The sides of a border that an edge draws. Side flags combine; All draws the four sides
	/// without a gap, AllWithGap draws them with a gap.
	/// </summary>
	[Flags]
	public enum BorderEdgeType : short
	{
		None=0,
		Bottom=1,
		Top=2,
		Left=4,
		Right=8,
		All=64,
		AllWithGap=8192
	}
}
