namespace Prism.Core.GridServices.Appearance
{
	using System.Drawing;
	using System.Drawing.Drawing2D;

	/// <summary>
	/// The border of a range: one default edge draws every side its type names.
	/// </summary>
	public class Border
	{
		/// <summary>
		/// The default edge: its type holds the sides drawn, and it gives new edges their
		/// width, colour, dash style and rank.
		/// </summary>
		protected IBorderEdge defaultBorderEdge;

		/// <summary>
		/// A border that draws no side yet: a solid black edge of width 1.
		/// </summary>
		public Border() : this(BorderEdgeType.None)
		{
		}

		/// <summary>
		/// A border that draws the given sides with a solid black edge of width 1.
		/// </summary>
		public Border(BorderEdgeType borderEdgeType)
		{
			this.defaultBorderEdge = new BorderEdge(1, Color.Black, borderEdgeType, DashStyle.Solid);
		}

		public IBorderEdge DefaultBorderEdge
		{
			get { return this.defaultBorderEdge; }
			set { this.defaultBorderEdge = value; }
		}

		public virtual Color Color
		{
			get { return this.defaultBorderEdge.Color; }
			set { this.defaultBorderEdge.Color = value; }
		}

		public int Width
		{
			get { return this.defaultBorderEdge.Width; }
			set { this.defaultBorderEdge.Width = value; }
		}

		/// <summary>
		/// The edge that draws the given sides: the default edge when it draws them all, else null.
		/// </summary>
		public virtual IBorderEdge GetBorderEdge(BorderEdgeType borderEdgeType)
		{
			return this.ContainsEdge(borderEdgeType) ? this.defaultBorderEdge : null;
		}

		/// <summary>
		/// A copy with a copy of the default edge.
		/// </summary>
		public virtual object Clone()
		{
			Border border = new Border();
			border.DefaultBorderEdge = this.defaultBorderEdge.Clone() as IBorderEdge;
			return border;
		}

		/// <summary>
		/// Draws no side any more.
		/// </summary>
		public virtual void ClearEdges()
		{
			this.defaultBorderEdge.Type = BorderEdgeType.None;
		}

		/// <summary>
		/// True when every side asked for is drawn.
		/// </summary>
		public virtual bool ContainsEdge(BorderEdgeType borderEdgeType)
		{
			return (borderEdgeType & this.defaultBorderEdge.Type) == borderEdgeType;
		}

		public virtual void UpdateEdgesRank(int rank)
		{
			this.defaultBorderEdge.Rank = rank;
		}
	}
}
