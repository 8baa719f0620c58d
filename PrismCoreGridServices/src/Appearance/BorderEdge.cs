/*
 * Holds one border edge's sides, width, colour, dash style and rank; every property but the dash
 * style can be changed after construction, and Clone copies all five.
 */
namespace Prism.Core.GridServices.Appearance
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// One edge of a border.
	/// </summary>
	public class BorderEdge : IBorderEdge
	{
		private BorderEdgeType type;
		private int width;
		private Color color;
		private DashStyle dashStyle;
		/// <summary>
		/// Starts at 0, since the constructor takes no rank.
		/// </summary>
		private int rank;

		public BorderEdge(int width, Color color, BorderEdgeType type, DashStyle dashStyle)
		{
			this.width = width;
			this.color = color;
			this.type = type;
			this.dashStyle = dashStyle;
		}

		public BorderEdgeType Type
		{
			get { return this.type; }
			set { this.type = value; }
		}

		public int Width
		{
			get { return this.width; }
			set { this.width = value; }
		}

		public Color Color
		{
			get { return this.color; }
			set { this.color = value; }
		}

		/// <summary>
		/// No setter, so the dash style is fixed when the edge is built.
		/// </summary>
		public DashStyle DashStyle
		{
			get { return this.dashStyle; }
		}

		public int Rank
		{
			get { return this.rank; }
			set { this.rank = value; }
		}

		/// <summary>
		/// A copy with the same type, width, colour, dash style and rank.
		/// </summary>
		public object Clone()
		{
			BorderEdge edge = new BorderEdge(this.width, this.color, this.type, this.dashStyle);
			// The constructor takes no rank, so without this line the copy's rank would fall back
			// to 0.
			edge.Rank = this.rank;
			return edge;
		}
	}
}
