/*
 * Keeps a border for a multi-cell object as four separately stored side edges plus the inherited
 * default edge, whose Type doubles as a bit set recording which sides are present.
 * ApplyBorderEdge, called by the typed constructor, builds side edges from the default edge's
 * width, color, dash style and rank, and ORs the matching bits into that Type. The side setters,
 * RemoveEdge and ContainsEdge read or change those same Type bits. GetBorderEdge, Color and
 * UpdateEdgesRank work on the stored side edge objects instead. Because bits and side fields are
 * updated separately, a side object can stay stored after its bit is cleared.
 */
using System.Drawing;

namespace Prism.Core.GridServices.Appearance
{
    /// <summary>
    /// Permits the description of the border of a complex object composed by several 
    /// cells(such as: a slicer, a Dimension(members, headers) and the Axis)
    /// </summary>
    public class AdvancedBorder : Border, IAdvancedBorder, IBorder
    {
        #region [intern::fields] 
        /// <summary>
        /// The left edge.
        /// </summary>
        protected IBorderEdge leftEdge;
        /// <summary>
        /// The right edge.
        /// </summary>
        protected IBorderEdge rightEdge;
        /// <summary>
        /// The top edge.
        /// </summary>
        protected IBorderEdge topEdge;
        /// <summary>
        /// The bottom edge.
        /// </summary>
        protected IBorderEdge bottomEdge;
        /// <summary>
        /// The inner edge.
        /// </summary>
        protected IBorderEdge innerEdge;
        #endregion

        #region [extern::constructors] 
        /// <summary>
        /// Constructor.
        /// </summary>
        public AdvancedBorder()
        {
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="borderEdgeType">The type of border edges to set</param>
        public AdvancedBorder(BorderEdgeType borderEdgeType) : base(borderEdgeType)
        {
            // Runs after the base constructor, so each new side edge is copied from the default
            // edge as the base left it.
            ApplyBorderEdge(borderEdgeType);
        }
        #endregion
        
        #region [extern::methods] 
        /// <summary>
        /// Gets the border edge.
        /// </summary>
        /// <param name="borderEdgeType">Type of the border edge.</param>
        /// <returns>The border edge.</returns>
        public override IBorderEdge GetBorderEdge(BorderEdgeType borderEdgeType)
        {
            // Matches with plain equality, not bit tests, so only a single side or one of the two
            // all-around values can return something. A combined value such as Left|Top falls
            // through every branch and yields null, as does a side that was never set.
            IBorderEdge borderEdge = null;

            if (borderEdgeType == BorderEdgeType.Left)
            {
                borderEdge = leftEdge;
            }
            if (borderEdgeType == BorderEdgeType.Right)
            {
                borderEdge = rightEdge;
            }
            if (borderEdgeType == BorderEdgeType.Top)
            {
                borderEdge = topEdge;
            }
            if (borderEdgeType == BorderEdgeType.Bottom)
            {
                borderEdge = bottomEdge;
            }
            // Both all-around values return the shared default edge rather than any side edge.
            if (borderEdgeType == BorderEdgeType.All)
            {
                borderEdge = defaultBorderEdge;
            }
            if (borderEdgeType == BorderEdgeType.AllWithGap)
            {
                borderEdge = defaultBorderEdge;
            }

            return borderEdge;
        }


        /// <summary>
        /// Defines the edge type 
        /// (edges and border management methods)(1: bottom, 2: top, 
        /// 4: left, 8: right, 64:All around without gap, 8192: All around with gap)
        /// </summary>
        /// <param name="borderEdgeType">The type of border edges to set</param>
        public void ApplyBorderEdge(BorderEdgeType borderEdgeType)
        {
            //Left edge green selected
            if (((short)borderEdgeType & (short)BorderEdgeType.Left) == (short)BorderEdgeType.Left)
            {
                // A None Type is replaced outright, otherwise Left is ORed in. For a call with
                // Left|Top starting from None, this branch sets Left and the Top branch then ORs
                // Top, ending with Left|Top.
                if (defaultBorderEdge.Type == BorderEdgeType.None)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Left;
                }
                else
                {
                    defaultBorderEdge.Type |= BorderEdgeType.Left;
                }
                // A fresh edge object is built on each call, replacing any Left edge stored
                // before. The rank is copied on the next line because the constructor takes no
                // rank.
                leftEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                BorderEdgeType.Left, defaultBorderEdge.DashStyle);
                               
                leftEdge.Rank = defaultBorderEdge.Rank;                    
            }

            //Right edge green selected
            if (((short)borderEdgeType & (short)BorderEdgeType.Right) == (short)BorderEdgeType.Right)
            {
                // Same None-or-OR rule as the Left branch, applied to Right.
                if (defaultBorderEdge.Type == BorderEdgeType.None)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Right;
                }
                else
                {
                    defaultBorderEdge.Type |= BorderEdgeType.Right;
                }
                rightEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color, 
                                    BorderEdgeType.Right, defaultBorderEdge.DashStyle);
                rightEdge.Rank = defaultBorderEdge.Rank;
            }

            //Top edge green selected
            if (((short)borderEdgeType & (short)BorderEdgeType.Top) == (short)BorderEdgeType.Top)
            {
                // Same None-or-OR rule as the Left branch, applied to Top.
                if (defaultBorderEdge.Type == BorderEdgeType.None)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Top;
                }
                else
                {
                    defaultBorderEdge.Type |= BorderEdgeType.Top;
                }
                topEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Top, defaultBorderEdge.DashStyle);
                topEdge.Rank = defaultBorderEdge.Rank;                    
            }

            //Bottom edge green selected
            if (((short)borderEdgeType & (short)BorderEdgeType.Bottom) == (short)BorderEdgeType.Bottom)
            {
                // Unlike the other sides, the edge is built before Type is updated; the order has
                // no effect because only width, color and dash style are read here.
                bottomEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Bottom, defaultBorderEdge.DashStyle);
                if (defaultBorderEdge.Type == BorderEdgeType.None)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Bottom;
                }
                else
                {
                    defaultBorderEdge.Type |= BorderEdgeType.Bottom;
                }
                bottomEdge.Rank = defaultBorderEdge.Rank;
            }

            //All around without gap edge green selected
            if (((short)borderEdgeType & (short)BorderEdgeType.All) == (short)BorderEdgeType.All)
            {
                // All rebuilds all four side edges, replacing any made by the branches above in
                // this call or stored earlier.
                leftEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Left, defaultBorderEdge.DashStyle);
                rightEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Right, defaultBorderEdge.DashStyle);
                topEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Top, defaultBorderEdge.DashStyle);
                bottomEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.Bottom, defaultBorderEdge.DashStyle);
                // The rank is saved first because the default edge is replaced below by a new
                // object whose constructor takes no rank. UpdateEdgesRank then gives the four
                // sides that same rank.
                int defaultRank = defaultBorderEdge.Rank;
                UpdateEdgesRank(defaultBorderEdge.Rank);
                // The replacement default edge is typed All, which overwrites whatever side bits
                // earlier branches or setters had ORed into the old Type.
                defaultBorderEdge = new BorderEdge(defaultBorderEdge.Width, defaultBorderEdge.Color,
                                    BorderEdgeType.All, defaultBorderEdge.DashStyle);
                defaultBorderEdge.Rank = defaultRank;
            }
        }

        /// <summary>
        /// Clones this instance.
        /// </summary>
        /// <returns>
        /// A new object that is a copy of this instance.
        /// </returns>
        public override object Clone()
        {
            // Edges are assigned through the public setters, which OR side bits into the copy's
            // default Type. The default edge is assigned last, so its cloned Type, taken from this
            // instance, replaces those bits.
            AdvancedBorder advancedBorder = new AdvancedBorder();

            if (leftEdge != null)
            {
                advancedBorder.LeftEdge = leftEdge.Clone() as IBorderEdge;
            }
            if (rightEdge != null)
            {
                advancedBorder.RightEdge = rightEdge.Clone() as IBorderEdge;
            }
            if (bottomEdge != null)
            {
                advancedBorder.BottomEdge = bottomEdge.Clone() as IBorderEdge;
            }
            if (topEdge != null)
            {
                advancedBorder.TopEdge = topEdge.Clone() as IBorderEdge;
            }
            if (defaultBorderEdge != null)
            {
                advancedBorder.DefaultBorderEdge = defaultBorderEdge.Clone() as IBorderEdge;
            }
            return advancedBorder;
        }

        /// <summary>
        /// Gets the color.
        /// </summary>
        /// <value>The color.</value>
        public override Color Color
        {
            get
            {
                return base.Color;
            }
            set
            {
                // Only side edges that already exist are recolored; edges assigned later keep
                // whatever color they carry.
                base.Color = value;
                if (leftEdge != null)
                {
                    leftEdge.Color = value;
                }
                if (rightEdge != null)
                {
                    rightEdge.Color = value;
                }
                if (topEdge != null)
                {
                    topEdge.Color = value;
                }
                if (bottomEdge != null)
                {
                    bottomEdge.Color = value;
                }
            }
        }

        #region interface IBorder Members

        /// <summary>
        /// Gets the left edge.
        /// </summary>
        /// <value>The left edge.</value>
        public IBorderEdge LeftEdge
        {
            get
            {
                return leftEdge;
            }
            set 
            {
                // Assigning null stores null but leaves the Left bit in the default Type
                // untouched, so RemoveEdge is needed to clear it. A non-null value replaces a None
                // Type, otherwise Left is ORed in.
                leftEdge = value;
                if (defaultBorderEdge.Type == BorderEdgeType.None && value != null)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Left;
                }
                else
                {
                    if (leftEdge != null)
                    {
                        defaultBorderEdge.Type |= BorderEdgeType.Left;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the right edge.
        /// </summary>
        /// <value>The right edge.</value>
        public IBorderEdge RightEdge
        {
            get
            {
                return rightEdge;
            }
            set
            {
                // Same rule as LeftEdge: null clears the field but not the Right bit.
                rightEdge = value;
                if (defaultBorderEdge.Type == BorderEdgeType.None && value != null)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Right;
                }
                else
                {
                    if (rightEdge != null)
                    {
                        defaultBorderEdge.Type |= BorderEdgeType.Right;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the top edge.
        /// </summary>
        /// <value>The top edge.</value>
        public IBorderEdge TopEdge
        {
            get
            {
                return topEdge;
            }
            set
            {
                // Same rule as LeftEdge: null clears the field but not the Top bit.
                topEdge = value;
                if (defaultBorderEdge.Type == BorderEdgeType.None && value != null)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Top;
                }
                else
                {
                    if (topEdge != null)
                    {
                        defaultBorderEdge.Type |= BorderEdgeType.Top;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the bottom edge.
        /// </summary>
        /// <value>The bottom edge.</value>
        public IBorderEdge BottomEdge
        {
            get
            {
                return bottomEdge;
            }
            set 
            {
                // Same rule as LeftEdge: null clears the field but not the Bottom bit.
                bottomEdge = value;
                if (DefaultBorderEdge.Type == BorderEdgeType.None && value != null)
                {
                    defaultBorderEdge.Type = BorderEdgeType.Bottom;
                }
                else
                {
                    if (bottomEdge != null)
                    {
                        defaultBorderEdge.Type |= BorderEdgeType.Bottom;
                    }
                }
            }
        }
        #endregion
        #endregion

        #region IAdvancedBorder Members
        
        /// <summary>
        /// Removes the edge.
        /// </summary>
        /// <param name="borderEdgeType">Type of the border edge.</param>
        public void RemoveEdge(BorderEdgeType borderEdgeType)
        {
            // Clears bits only when every requested bit is present. With Type Left|Top,
            // RemoveEdge(Left) leaves Top, while RemoveEdge(Left|Right) changes nothing. The side
            // edge field is kept, so GetBorderEdge(Left) still returns it.
            if (ContainsEdge(borderEdgeType))
            {
                defaultBorderEdge.Type =defaultBorderEdge.Type & ~borderEdgeType;
            }
        }

        /// <summary>
        /// Clears all the edges.
        /// </summary>
        public override void ClearEdges()
        {
            // Base state is cleared first, then the four side fields are nulled, so GetBorderEdge
            // returns null for every single side afterwards.
            base.ClearEdges();
            leftEdge = null;
            rightEdge = null;
            topEdge = null;
            bottomEdge = null;
        }

        /// <summary>
        /// Determines whether this object containsEdge the specified edge(s).
        /// </summary>
        /// <param name="borderEdgeType">Type of the border edge.</param>
        /// <returns>
        /// 	<c>true</c> if this border containsEdge the specified edge(s); 
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool ContainsEdge(BorderEdgeType borderEdgeType)
        {
            // Subset test against the default Type, true only if every requested bit is set. With
            // Type Left|Top it gives true for Top and false for Top|Right.
            return (borderEdgeType & defaultBorderEdge.Type) == borderEdgeType;
        }

        /// <summary>
        /// Updates the edges rank.
        /// </summary>
        /// <param name="rank">The rank.</param>
        public override void UpdateEdgesRank(int rank)
        {
            // Only existing side edges get the rank. The default edge's rank is not touched here,
            // which is why ApplyBorderEdge restores it separately.
            if (leftEdge != null)
            {
                leftEdge.Rank = rank;
            }
            if (topEdge != null)
            {
                topEdge.Rank = rank;
            }
            if (rightEdge != null)
            {
                rightEdge.Rank = rank;
            }
            if (bottomEdge != null)
            {
                bottomEdge.Rank = rank;
            }
        }
        #endregion
    }
}
