namespace Prism.Core.GridServices.Appearance
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// One edge of a border: the sides it draws, its width, colour, dash style and rank.
	/// </summary>
	public interface IBorderEdge
	{
		BorderEdgeType Type {get;set;}
		int Width {get;set;}
		Color Color {get;set;}
		DashStyle DashStyle {get;}
		/// <summary>
		/// Rank orders edges when the borders of neighbouring ranges meet.
		/// </summary>
		int Rank {get;set;}
		object Clone();
	}
}
