/*
 * Fills a style collection with the default look of list box grids: one entry each for data,
 * corner, selector, span, value, slicer and calculated cells, then the same seven cell kinds again
 * in a highlighted group and a selected group. Each entry is keyed by the Name of a DefaultStyle
 * factory result built from an empty MemberSetID, an empty string or null, so the keys are generic
 * per cell kind rather than tied to particular members. Every entry uses Courier New at 9 points
 * with a border width of 1, and entries differ in colours, alignment and FontStyle. The order of
 * additions matters because the calculated cell entries in the later groups read their back colour
 * from data cell entries already in the collection.
 */
using System.Drawing;
using Prism.Runtime.Common.Drawing;

namespace Prism.Core.GridServices
{
    /// <summary>
    /// Generates LISTBOX repor types
    /// </summary>
    public class ListBoxStylesFactory : StylesFactory
    {
        public ListBoxStylesFactory() 
        {
            // A new collection replaces the inherited field, so a list box grid sees only the
            // entries added in this constructor.
            styles = new StyleCollection();

            // One variable serves every block; each block starts with a new DefaultStyle, so the
            // properties set in that block apply to the entry added at its end.
            DefaultStyle ds = null;

            #region Default Styles

            // An empty MemberSetID yields the generic data cell name, which is the key later
            // blocks use to look this kind up.
            ds = new DefaultStyle(DefaultStyle.DataCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.Transparent;
            ds.ForeColor = Color.Black;
            // The width stays 1 as in every other entry, but a transparent colour draws no visible
            // line around data cells in the regular state.
            ds.Border.Color = Color.Transparent;
            ds.Border.Width = 1;

            // A fixed-width face keeps characters at equal widths from row to row; the blocks
            // below vary only the FontStyle.
            Font font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            ds.TextAlignment = ContentAlignment.MiddleLeft;

            styles.Add(ds);

            // Both member sets are empty, so the key is the generic corner cell name; italic text
            // sets corner text apart from the regular data text.
            ds = new DefaultStyle(DefaultStyle.CornerCell(new MemberSetID(), new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.Transparent;
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Gray;
            ds.Border.Width = 1;

            ds.TextAlignment = ContentAlignment.MiddleLeft;

            // This is the only italic font in the constructor.
            font = new Font("Courier New", 9f, FontStyle.Italic);
            ds.TextFont = font;

            styles.Add(ds);

            // White text on a transparent back with the themed dark border gives selector cells a
            // different frame from data cells.
            ds = new DefaultStyle(DefaultStyle.SelectorCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.Transparent;
            ds.ForeColor = Color.White;
            ds.Border.Color = ThemedColors.PanelDarkColor;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;

            styles.Add(ds);

            // The span cell key is built from an empty string rather than a MemberSetID.
            ds = new DefaultStyle(DefaultStyle.SpanCell("").Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.White;
            ds.ForeColor = Color.Black;
            ds.Border.Color = ThemedColors.PanelDarkColor;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleCenter;

            // This bold font is replaced two lines later, so the span entry is added with regular
            // text.
            font = new Font("Courier New", 9f, FontStyle.Bold);
            ds.TextFont = font;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;                     //back to regular font
            styles.Add(ds);

            // Value cells centre their text, while data, corner and selector cells align it middle
            // left.
            ds = new DefaultStyle(DefaultStyle.ValueCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.White;
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Gray;
            ds.Border.Width = 1;      
            ds.TextAlignment = ContentAlignment.MiddleCenter;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;   
            
            styles.Add(ds);

            // The slicer cell key takes no argument, so one name covers all slicer cells.
            ds = new DefaultStyle(DefaultStyle.SlicerCell().Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.White;
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Gray;
            ds.Border.Width = 1;

            // As with the span cell, the bold font is overwritten by the regular one before the
            // entry is added.
            font = new Font("Courier New", 9f, FontStyle.Bold);
            ds.TextFont = font;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;                     //back to regular font

            styles.Add(ds);
                                           
            // The calculated cell key is built from null.
            ds = new DefaultStyle(DefaultStyle.CalculatedCell(null).Name);
            ds.Behavior = Style.StyleBehavior.regular;
            ds.BackColor = Color.White;
            ds.ForeColor = Color.FromArgb(170, 190, 232);
            ds.Border.Color = Color.FromArgb(30, 30, 60);
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);
            #endregion

            #region Highlighted Styles

            // The highlighted group repeats the names used above with Behavior set to highlight,
            // so the collection now holds a second entry under the data cell name.
            ds = new DefaultStyle(DefaultStyle.DataCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = Color.FromArgb(193, 209, 255);
            // The text colour comes from the system palette, so it follows the user's Windows
            // colour scheme rather than a fixed value.
            ds.ForeColor = System.Drawing.SystemColors.HighlightText;
            ds.Border.Color = Color.FromArgb(193, 209, 255);
            ds.Border.Width = 1;

            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;        
            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.CornerCell(new MemberSetID(), new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = Color.FromArgb(193, 209, 255);
            ds.ForeColor = System.Drawing.SystemColors.HighlightText;
            ds.Border.Color = Color.FromArgb(193, 209, 255);
            ds.Border.Width = 1;

            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;        

            styles.Add(ds);

            // Selector cells get a white border in the highlighted group, against the themed dark
            // border of the regular group.
            ds = new DefaultStyle(DefaultStyle.SelectorCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = Color.FromArgb(170, 190, 232);
            ds.ForeColor = Color.White;
            ds.Border.Color = Color.White;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;

            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.SpanCell("").Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            // Span cells use a red back with a saddle brown border in both the highlighted and
            // selected groups.
            ds.BackColor = Color.Red;
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.SaddleBrown;
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;

            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.ValueCell(new MemberSetID()).Name);
            // FromArgb with an alpha of 60 keeps the system highlight RGB at 60 of 255, about 24
            // percent opacity, so whatever is drawn beneath the cell still shows through.
            ds.BackColor = Color.FromArgb(60, Color.FromKnownColor(KnownColor.Highlight));
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Black;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleCenter;
            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;      
            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.SlicerCell().Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = Color.FromArgb(60, Color.FromKnownColor(KnownColor.Highlight));
            ds.ForeColor = Color.Black;
            // Slicer cells mark the highlighted state with a blue border over the same translucent
            // highlight back used by value cells.
            ds.Border.Color = Color.Blue;
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);


            // The calculated entry is built after the data cell entries it reads from.
            ds = new DefaultStyle(DefaultStyle.CalculatedCell(null).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            // The back colour is copied through the collection's name lookup at this moment, so it
            // depends on which data cell entry that lookup returns; moving this block above the
            // data cell additions, or changing those entries later, would not update it.
            ds.BackColor = styles[DefaultStyle.DataCell(new MemberSetID()).Name].BackColor;
            ds.ForeColor = Color.FromArgb(170, 190, 232);
            ds.Border.Color = Color.FromArgb(30, 30, 60);
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);
            #endregion

            #region Selected Styles


            // The selected group repeats every name once more, again with Behavior highlight, and
            // uses the system highlight colour as the data cell back.
            ds = new DefaultStyle(DefaultStyle.DataCell(new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = SystemColors.Highlight;
            ds.ForeColor = SystemColors.HighlightText;
            ds.Border.Color = Color.Gray;
            ds.Border.Width = 1;

            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.CornerCell(new MemberSetID(), new MemberSetID()).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            // Corner cells get a fixed light blue back with black text and border here, not the
            // system highlight.
            ds.BackColor = Color.FromArgb(202, 215, 240);
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Black;
            ds.Border.Width = 1;

            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;

            styles.Add(ds);

            // This selector key is built from null, whereas the earlier selector entries used an
            // empty MemberSetID.
            ds = new DefaultStyle(DefaultStyle.SelectorCell(null).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = SystemColors.Highlight;
            ds.ForeColor = Color.White;
            ds.Border.Color = Color.White;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleLeft;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;


            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.SpanCell("").Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            ds.BackColor = Color.Red;
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.SaddleBrown;
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;

            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.ValueCell(null).Name);
            ds.BackColor = Color.FromArgb(60, Color.FromKnownColor(KnownColor.Highlight));
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Black;
            ds.Border.Width = 1;
            ds.TextAlignment = ContentAlignment.MiddleCenter;
            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);

            ds = new DefaultStyle(DefaultStyle.SlicerCell().Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            // The same translucent system highlight back as the value cell, with a blue border.
            ds.BackColor = Color.FromArgb(60, Color.FromKnownColor(KnownColor.Highlight));
            ds.ForeColor = Color.Black;
            ds.Border.Color = Color.Blue;
            ds.Border.Width = 1;

            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);


            ds = new DefaultStyle(DefaultStyle.CalculatedCell(null).Name);
            ds.Behavior = Style.StyleBehavior.highlight;
            // As in the highlighted group, the back colour is read once from the data cell name,
            // so it reflects the data cell entries added before this line.
            ds.BackColor = styles[DefaultStyle.DataCell(new MemberSetID()).Name].BackColor;
            ds.ForeColor = Color.FromArgb(170, 190, 232);
            ds.Border.Color = Color.FromArgb(30, 30, 60);
            ds.Border.Width = 1;


            font = new Font("Courier New", 9f, FontStyle.Regular);
            ds.TextFont = font;
            styles.Add(ds);
            #endregion

        }
    }
}
