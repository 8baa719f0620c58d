/*
 * Builds the default appearance styles for grid ranges and hands out the style collections used by
 * pivot, list box and table grids. Each default-style method creates a fresh DefaultStyle and sets
 * its behavior, colors, border, alignment and font, and several variants start from another
 * method's result and swap only the font. The three collection factories are created on the first
 * request and kept in static fields, so later calls reuse the same factory. Key lookups return
 * null when a key is absent. The string constants name style keys per range kind, layout direction
 * and state, and StyleSmall carries a reduced per-range style record.
 */
using System.Drawing;
using System.Drawing.Design;

using Prism.Runtime.Common.Drawing;
using Prism.Core.GridServices.Appearance;

namespace Prism.Core.GridServices
{
    #region StyleSmall

    /// <summary>
    /// Small reduced structure to keep a minimum on informations about a range's style
    /// </summary>
    public sealed class StyleSmall
    {
        /// <summary>
        /// Together with FontSize 8.25 and FontStyle.Regular this gives the font a new record
        /// starts with until a caller overrides it.
        /// </summary>
        public string FontName = "MS Sans Serif";

        public Color BackColor;
        public Color ForeColor;
        public Font TextFont;

        public float FontSize = 8.25f;
        public FontStyle FontStyle = FontStyle.Regular;

        /// <summary>
        /// TextAlignment starts at BottomLeft while the separate Alignment field below starts at
        /// MiddleCenter, so the two defaults differ.
        /// </summary>
        public ContentAlignment TextAlignment = ContentAlignment.BottomLeft;

        /// <summary>
        /// These flags start false; each records whether that font style was changed for the range.
        /// </summary>
        public bool ChangedBold = false;
        public bool ChangedItalic = false;
        public bool ChangedUnderline = false;

        public bool ShowDataBars = false;
        public BarStyle BarStyle;

        public Prism.Runtime.Common.ValueMasks.MaskCategory MaskCategory;
        public RangeFormatModification Modifications;

        /// <summary>
        /// ParticipatingRanges and Rank are left unset (null and 0) until a caller fills them.
        /// </summary>
        public MatrixRangeCollection ParticipatingRanges;
        public int Rank;

        /// <summary>
        /// New records count as grouped unless a caller clears this, and Border stays null until
        /// assigned.
        /// </summary>
        public bool Grouped = true;
        public ContentAlignment Alignment = ContentAlignment.MiddleCenter;
        public IAdvancedBorder Border = null;

        /// <summary>
        /// Having an explicit static constructor, even an empty one, means C# does not mark the
        /// type beforefieldinit.
        /// </summary>
        static StyleSmall()
        {
        }
    }

    #endregion

    /// <summary>
    /// Factory that provide established styles for each type of range or the grid in itself
    /// </summary>
    public class StylesFactory
    {
        /// <summary>
        /// The protected constructor stops outside code from creating instances; every public
        /// member here is static and needs none.
        /// </summary>
        protected StylesFactory() { }

        static StylesFactory() { }

        /// <summary>
        /// Each factory stays null until the first call that needs it and is then reused by every
        /// later call.
        /// </summary>
        private static ListBoxStylesFactory listStylesFactory;
        private static PivotStylesFactory pivotStylesFactory;
        private static TableStylesFactory tableStylesFactory;
        /// <summary>
        /// Nothing shown here assigns this field, so Styles yields null unless a derived class sets
        /// it.
        /// </summary>
        protected StyleCollection styles;

        /// <summary>
        /// Not initialized, reserved for future extensions
        /// </summary>
        private StyleCollection Styles
        {
            get { return styles; }
        }

        /// <summary>
        /// The result has only what the parameterless DefaultStyle constructor gives it; no colors,
        /// border or font are set here.
        /// </summary>
        public static Style GetDefaultDataBarStyle()
        {
            return new DefaultStyle();
        }

        /// <summary>
        /// The vertical member style already uses Verdana 8 regular, so the result differs from it
        /// only by holding its own Font object.
        /// </summary>
        public static Style GetCalculatedMemberRangeStyle()
        {
            Style s = GetDefaultVerticalMemberRangeStyle();
            s.TextFont = new Font("Verdana", 8, FontStyle.Regular);
            return s;
        }

        /// <summary>
        /// Member ranges default to the vertical layout style.
        /// </summary>
        public static Style GetDefaultMemberRangeStyle()
        {
            return GetDefaultVerticalMemberRangeStyle();
        }

        public static Style GetDefaultVerticalMemberRangeStyle()
        {
            // The literal key equals MEMBERRANGE_DEFAULT_STYLE; every call builds a new object, so
            // a caller can change the result without affecting others.
            DefaultStyle s = new DefaultStyle("MEMBERRANGE_DEFAULT_STYLE");
            s.Behavior = Style.StyleBehavior.regular;
            s.BackColor = Color.FromArgb(245, 247, 250);
            s.ForeColor = Color.Black;
            // The border is drawn on the right edge only, one pixel wide, in the themed dark panel
            // color.
            s.Border = new AdvancedBorder(BorderEdgeType.Right);
            s.Border.Color = ThemedColors.PanelDarkColor;
            s.Border.Width = 1;
            Font f = new Font("Verdana", 8, FontStyle.Regular);
            s.TextFont = f;
            s.TextAlignment = ContentAlignment.TopLeft;
            return s;
        }

        /// <summary>
        /// Totals look like vertical member ranges but with a bold font.
        /// </summary>
        public static Style GetDefaultTotalStyle()
        {
            Style s = GetDefaultVerticalMemberRangeStyle();
            s.TextFont = new Font("Verdana", 8, FontStyle.Bold);
            return s;
        }

        public static Style GetDefaultHorizontalMemberRangeStyle()
        {
            // Matches the vertical member style in colors, border and font, differing in its key
            // and in BottomLeft instead of TopLeft alignment.
            DefaultStyle s = new DefaultStyle(MEMBERRANGE_HORIZ_DEFAULT_STYLE);
            s.Behavior = Style.StyleBehavior.regular;
            s.BackColor = Color.FromArgb(245, 247, 250);
            s.ForeColor = Color.Black;
            s.Border = new AdvancedBorder(BorderEdgeType.Right);
            s.Border.Color = ThemedColors.PanelDarkColor;
            s.Border.Width = 1;
            s.TextAlignment = ContentAlignment.BottomLeft;
            Font f = new Font("Verdana", 8, FontStyle.Regular);
            s.TextFont = f;
            return s;
        }

        /// <summary>
        /// Value cells of calculated members look like ordinary value ranges but with a bold font.
        /// </summary>
        public static Style GetDefaultValueRangeForCalcMemberStyle()
        {
            Style s = GetDefaultValueRangeStyle();
            s.TextFont = new Font("Verdana", 8, FontStyle.Bold);
            return s;
        }

        public static Style GetDefaultValueRangeStyle()
        {
            // No AdvancedBorder is created here, so setting Border.Color depends on the
            // DefaultStyle constructor having supplied a Border.
            DefaultStyle s = new DefaultStyle("VALUERANGE_DEFAULT_STYLE");
            s.Behavior = Style.StyleBehavior.regular;
            s.BackColor = Color.White;
            s.ForeColor = Color.Black;
            s.Border.Color = Color.Gray;
            s.Border.Width = 1;
            // Value cells are right-aligned and vertically centered, in MS Sans Serif 9 on white.
            s.TextAlignment = ContentAlignment.MiddleRight;
            Font f = new Font("MS Sans Serif", 9.0f, FontStyle.Regular);
            s.TextFont = f;
            return s;
        }

        public static Style GetDefaultFieldRangeStyle()
        {
            // Field ranges reuse the constructor-supplied Border, like value ranges, recolored to
            // the themed dark panel color.
            DefaultStyle s = new DefaultStyle("FIELDRANGE_DEFAULT_STYLE");
            s.Behavior = Style.StyleBehavior.regular;
            s.BackColor = Color.FromArgb(215, 219, 228);
            s.ForeColor = Color.Black;
            s.Border.Color = ThemedColors.PanelDarkColor;
            s.Border.Width = 1;
            s.TextAlignment = ContentAlignment.BottomLeft;
            Font f = new Font("MS Sans Serif", 9, FontStyle.Regular);
            s.TextFont = f;
            return s;
        }

        // Factory Methods
        public static Style GetNewPivotStyle(string styleKey)
        {
            // Creates the pivot factory on first use.
            if (pivotStylesFactory == null)
                pivotStylesFactory = new PivotStylesFactory();

            // Checking ContainsKey first makes a missing key return null instead of reaching the
            // indexer, so callers must test the result for null.
            if (pivotStylesFactory.Styles.ContainsKey(styleKey))
                return pivotStylesFactory.Styles[styleKey];

            return null;
        }

        public static Style GetNewListBoxStyle(string styleKey)
        {
            // Creates the list box factory on first use, the same lazy pattern as the other
            // getters.
            if (listStylesFactory == null)
                listStylesFactory = new ListBoxStylesFactory();
            
            // An absent key yields null, as for pivot styles.
            if (listStylesFactory.Styles.ContainsKey(styleKey))
                return listStylesFactory.Styles[styleKey];

            return null;
        }

        public static StyleCollection GetListBoxStyles()
        {
            // Shares the list box factory with GetNewListBoxStyle, so both see the same collection
            // source.
            if (listStylesFactory == null)
                listStylesFactory = new ListBoxStylesFactory();
            return listStylesFactory.Styles;
        }

        public static StyleCollection GetTableStyles()
        {
            // TableGrid's constructor calls this, so the table factory is created when the first
            // table is built.
            if (tableStylesFactory == null)
                tableStylesFactory = new TableStylesFactory();
            return tableStylesFactory.Styles;
        }


        public static StyleCollection GetPivotStyles()
        {
            // Shares the pivot factory with GetNewPivotStyle.
            if (pivotStylesFactory == null)
                pivotStylesFactory = new PivotStylesFactory();
            return pivotStylesFactory.Styles;
        }

        // for vertical layout
        public const string MEMBERRANGE_DEFAULT_STYLE = "MEMBERRANGE_DEFAULT_STYLE";
        /// <summary>
        /// Keys for each range kind in the vertical layout's default state; each value spells out
        /// the constant's own name.
        /// </summary>
        public const string CALCULATIONRANGE_DEFAULT_STYLE = "CALCULATIONRANGE_DEFAULT_STYLE";
        public const string FIELDRANGE_DEFAULT_STYLE = "FIELDRANGE_DEFAULT_STYLE";
        public const string FIELDRANGESPAN_DEFAULT_STYLE = "FIELDRANGESPAN_DEFAULT_STYLE";
        public const string VALUERANGE_DEFAULT_STYLE = "VALUERANGE_DEFAULT_STYLE";
        public const string SLICERRANGE_DEFAULT_STYLE = "SLICERRANGE_DEFAULT_STYLE";
        public const string LEVELRANGE_DEFAULT_STYLE = "LEVELRANGE_DEFAULT_STYLE";
        public const string DIMENSIONRANGE_DEFAULT_STYLE = "DIMENSIONRANGE_DEFAULT_STYLE";
        public const string PANELRANGE_DEFAULT_STYLE = "PANELRANGE_DEFAULT_STYLE";

        // for horizontal layout
        public const string MEMBERRANGE_HORIZ_DEFAULT_STYLE = "MEMBERRANGE_HORIZ_DEFAULT_STYLE";
        /// <summary>
        /// Horizontal keys insert HORIZ into the name so they never collide with the vertical keys.
        /// </summary>
        public const string CALCULATIONRANGE_HORIZ_DEFAULT_STYLE = "CALCULATIONRANGE_HORIZ_DEFAULT_STYLE";
        public const string FIELDRANGE_HORIZ_DEFAULT_STYLE = "FIELDRANGE_HORIZ_DEFAULT_STYLE";
        public const string FIELDRANGESPAN_HORIZ_DEFAULT_STYLE = "FIELDRANGESPAN_HORIZ_DEFAULT_STYLE";
        public const string VALUERANGE_HORIZ_DEFAULT_STYLE = "VALUERANGE_DHORIZ_DEFAULT_STYLE";
        public const string SLICERRANGE_HORIZ_DEFAULT_STYLE = "SLICERRANGE_HORIZ_DEFAULT_STYLE";
        public const string LEVELRANGE_HORIZ_DEFAULT_STYLE = "LEVELRANGE_HORIZ_DEFAULT_STYLE";
        public const string DIMENSIONRANGE_HORIZ_DEFAULT_STYLE = "DIMENSIONRANGE_HORIZ_DEFAULT_STYLE";
        public const string PANELRANGE_HORIZ_DEFAULT_STYLE = "PANELRANGE_HORIZ_DEFAULT_STYLE";

        // highlight and selected styles - default, horiz

        // for vertical layout
        public const string MEMBERRANGE_HIGHLIGHT_STYLE = "MEMBERRANGE_HIGHLIGHT_STYLE";
        /// <summary>
        /// Highlight-state keys for the vertical layout follow the same range kinds as the default
        /// keys.
        /// </summary>
        public const string CALCULATIONRANGE_HIGHLIGHT_STYLE = "CALCULATIONRANGE_HIGHLIGHT_STYLE";
        public const string FIELDRANGE_HIGHLIGHT_STYLE = "FIELDRANGE_HIGHLIGHT_STYLE";
        public const string FIELDRANGESPAN_HIGHLIGHT_STYLE = "FIELDRANGESPAN_HIGHLIGHT_STYLE";
        public const string VALUERANGE_HIGHLIGHT_STYLE = "VALUERANGE_HIGHLIGHT_STYLE";
        public const string SLICERRANGE_HIGHLIGHT_STYLE = "SLICERRANGE_HIGHLIGHT_STYLE";
        public const string LEVELRANGE_HIGHLIGHT_STYLE = "LEVELRANGE_HIGHLIGHT_STYLE";
        public const string DIMENSIONRANGE_HIGHLIGHT_STYLE = "DIMENSIONRANGE_HIGHLIGHT_STYLE";
        public const string PANELRANGE_HIGHLIGHT_STYLE = "PANELRANGE_HIGHLIGHT_STYLE";

        // for horizontal layout
        public const string MEMBERRANGE_HORIZ_HIGHLIGHT_STYLE = "MEMBERRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string CALCULATIONRANGE_HORIZ_HIGHLIGHT_STYLE = "CALCULATIONRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string FIELDRANGE_HORIZ_HIGHLIGHT_STYLE = "FIELDRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string FIELDRANGESPAN_HORIZ_HIGHLIGHT_STYLE = "FIELDRANGESPAN_HORIZ_HIGHLIGHT_STYLE";
        public const string VALUERANGE_HORIZ_HIGHLIGHT_STYLE = "VALUERANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string SLICERRANGE_HORIZ_HIGHLIGHT_STYLE = "SLICERRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string LEVELRANGE_HORIZ_HIGHLIGHT_STYLE = "LEVELRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string DIMENSIONRANGE_HORIZ_HIGHLIGHT_STYLE = "DIMENSIONRANGE_HORIZ_HIGHLIGHT_STYLE";
        public const string PANELRANGE_HORIZ_HIGHLIGHT_STYLE = "PANELRANGE_HORIZ_HIGHLIGHT_STYLE";

        // for vertical layout
        public const string MEMBERRANGE_SELECT_STYLE = "MEMBERRANGE_SELECT_STYLE";
        /// <summary>
        /// Selection-state keys for the vertical layout.
        /// </summary>
        public const string CALCULATIONRANGE_SELECT_STYLE = "CALCULATIONRANGE_SELECT_STYLE";
        public const string FIELDRANGE_SELECT_STYLE = "FIELDRANGE_SELECT_STYLE";
        public const string FIELDRANGESPAN_SELECT_STYLE = "FIELDRANGESPAN_SELECT_STYLE";
        public const string VALUERANGE_SELECT_STYLE = "VALUERANGE_SELECT_STYLE";
        public const string SLICERRANGE_SELECT_STYLE = "SLICERRANGE_SELECT_STYLE";
        public const string LEVELRANGE_SELECT_STYLE = "LEVELRANGE_SELECT_STYLE";
        public const string DIMENSIONRANGE_SELECT_STYLE = "DIMENSIONRANGE_SELECT_STYLE";
        public const string PANELRANGE_SELECT_STYLE = "PANELRANGE_SELECT_STYLE";

        // for horizontal layout
        public const string MEMBERRANGE_HORIZ_SELECT_STYLE = "MEMBERRANGE_HORIZ_SELECT_STYLE";
        public const string CALCULATIONRANGE_HORIZ_SELECT_STYLE = "CALCULATIONRANGE_HORIZ_SELECT_STYLE";
        public const string FIELDRANGE_HORIZ_SELECT_STYLE = "FIELDRANGE_HORIZ_SELECT_STYLE";
        public const string FIELDRANGESPAN_HORIZ_SELECT_STYLE = "FIELDRANGESPAN_HORIZ_SELECT_STYLE";
        public const string VALUERANGE_HORIZ_SELECT_STYLE = "VALUERANGE_HORIZ_SELECT_STYLE";
        public const string SLICERRANGE_HORIZ_SELECT_STYLE = "SLICERRANGE_HORIZ_SELECT_STYLE";
        public const string LEVELRANGE_HORIZ_SELECT_STYLE = "LEVELRANGE_HORIZ_SELECT_STYLE";
        public const string DIMENSIONRANGE_HORIZ_SELECT_STYLE = "DIMENSIONRANGE_HORIZ_SELECT_STYLE";
        public const string PANELRANGE_HORIZ_SELECT_STYLE = "PANELRANGE_HORIZ_SELECT_STYLE";

        // the styles the report gives its value ranges and its vertical and horizontal member ranges
        public const string STYLE_DEFAULT_TEXT = VALUERANGE_DEFAULT_STYLE;
        /// <summary>
        /// These aliases are compile-time copies of the keys they name, so STYLE_HIGHLIGHT_TEXT is
        /// the string "VALUERANGE_HIGHLIGHT_STYLE".
        /// </summary>
        public const string STYLE_HIGHLIGHT_TEXT = VALUERANGE_HIGHLIGHT_STYLE;
        public const string STYLE_SELECTION_TEXT = VALUERANGE_SELECT_STYLE;
        public const string STYLE_DEFAULT_LEVEL_HEADER = MEMBERRANGE_DEFAULT_STYLE;
        public const string STYLE_HIGHLIGHT_LEVEL_HEADER = MEMBERRANGE_HIGHLIGHT_STYLE;
        public const string STYLE_SELECTION_LEVEL_HEADER = MEMBERRANGE_SELECT_STYLE;
        /// <summary>
        /// Slicer level headers map to the horizontal member keys, while ordinary level headers map
        /// to the vertical ones.
        /// </summary>
        public const string STYLE_DEFAULT_LEVEL_SLICER_HEADER = MEMBERRANGE_HORIZ_DEFAULT_STYLE;
        public const string STYLE_HIGHLIGHT_LEVEL_SLICER_HEADER = MEMBERRANGE_HORIZ_HIGHLIGHT_STYLE;
        public const string STYLE_SELECTION_LEVEL_SLICER_HEADER = MEMBERRANGE_HORIZ_SELECT_STYLE;
    }

    /// <summary>
    /// Default style for table ranges, which are not grouped
    /// </summary>
    public class TableDefaultStyle : DefaultStyle
    {
        static TableDefaultStyle()
        {
        }

        public TableDefaultStyle()
            : base()
        {
            // Runs after the base constructor, so grouped ends up false whatever the base set.
            grouped = false;
        }

        public TableDefaultStyle(string key)
            : base(key)
        {
            // The keyed constructor clears grouped the same way after the base has stored the key.
            grouped = false;
        }
    }
}
