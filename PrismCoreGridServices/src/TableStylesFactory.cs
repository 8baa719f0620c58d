/*
 * Fills the factory's style collection with twenty-one table styles: seven regular, seven
 * highlight and seven selected. Each group covers default cells, field display names, headers,
 * spanned headers, value ranges, static ranges and summary ranges. Every style is a
 * TableDefaultStyle keyed by a Styles constant, so other code looks styles up by those keys, as
 * ValueRangesReader does for the three value range styles. Two summary styles copy the default
 * style's back color from the collection, so the regular default style must be added before them.
 */
namespace Prism.Core.GridServices
{
	using Prism.Core.GridServices;
	using System.Drawing;
	using Prism.Runtime.Common.Drawing;
	using Prism.Core.GridServices.Appearance;

	public class TableStylesFactory : StylesFactory
	{
		public TableStylesFactory() {
			// A new collection is created on every construction, so each factory owns its own set
			// of style and font objects.
			this.styles			= new StyleCollection();
			// The two locals are reused for every entry; each style gets a fresh TableDefaultStyle
			// and Font before it is added.
			DefaultStyle style  = null;
			Font newFont		= null;

			#region type regular

			///////////////////////
			//  default style
			///////////////////////
			style = new TableDefaultStyle(Styles.DEFAULT_STYLE);
			// The regular default style is added first; the summary highlight and selected styles
			// later read its back color through this.styles[Styles.DEFAULT_STYLE].
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.White;
			style.ForeColor = System.Drawing.Color.Black;
			// Border colors for the regular default, header and spanned header styles come from
			// ThemedColors, so they follow the theme, while most other entries use fixed colors.
			style.Border.Color = ThemedColors.PanelDarkColor;
			style.Border.Width = 1;
			// Default cells use an 8 point font, while field names, headers, value ranges, static
			// ranges and summaries in the regular group use 9 points.
			newFont = new Font("", 8, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			this.styles.Add(style);

			///////////////////////
			//  field display name style
			///////////////////////
			style = new TableDefaultStyle(Styles.FIELD_DISPLAY_NAME_DEFAULT_STYLE);
			// Field display names are the only entries with an italic font.
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.FromArgb(177, 198, 228);
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Gray;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 9, System.Drawing.FontStyle.Italic);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  header style
			///////////////////////
			style = new TableDefaultStyle(Styles.HEADER_DEFAULT_STYLE);
			// Headers in the regular group pair a fixed background with white text.
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.FromArgb(108, 108, 108);
			style.ForeColor = System.Drawing.Color.White;
			style.Border.Color = ThemedColors.PanelDarkColor;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  spanned header style
			///////////////////////
			style = new TableDefaultStyle(Styles.SPANNED_HEADER_DEFAULT_STYLE);
			// Spanned headers and value ranges center their text. The default, field name and
			// header styles align it middle left. Static and summary ranges set no alignment and
			// keep TableDefaultStyle's own.
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.White;
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = ThemedColors.PanelDarkColor;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Bold);
			style.TextFont = newFont;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  title style
			///////////////////////
			style = new TableDefaultStyle(Styles.VALUE_RANGE_DEFAULT_STYLE);
			// This key is the one ValueRangesReader assigns as each value range's DefaultStyle.
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.White;
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Gray;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  static range style
			///////////////////////
			style = new TableDefaultStyle(Styles.STATIC_RANGE_DEFAULT_STYLE);
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.White;
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Gray;
			style.Border.Width = 1;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Bold);
			style.TextFont = newFont;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			// punched through summary style
			///////////////////////
			style = new TableDefaultStyle(Styles.SUMMARY_RANGE_DEFAULT_STYLE);
			// The summary text color set here is reused as the fore color of the summary highlight
			// and selected styles.
			style.Behavior = Style.StyleBehavior.regular;
			style.BackColor = System.Drawing.Color.White;
			style.ForeColor = System.Drawing.Color.FromArgb(170, 190, 232);
			style.Border.Color = System.Drawing.Color.FromArgb(30, 30, 60); 
			style.Border.Width = 1;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style);

			#endregion type regular

			#region type highlight

			///////////////////////
			//  default style
			///////////////////////
			style = new TableDefaultStyle(Styles.DEFAULT_HIGHLIGHT_STYLE);
			// The highlight group sets Behavior to StyleBehavior.highlight; background and border
			// share one color here, so the border blends into the cell.
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.FromArgb(193, 209, 255);
			// Some text colors in this group come from SystemColors, so they follow the system
			// color settings.
			style.ForeColor = System.Drawing.SystemColors.HighlightText;
			style.Border.Color = System.Drawing.Color.FromArgb(193, 209, 255);
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 8, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style);

			///////////////////////
			//  field display name style
			///////////////////////
			style = new TableDefaultStyle(Styles.FIELD_DISPLAY_NAME_HIGHLIGHT_STYLE);
			// Field display names in the highlight group copy the highlight default style's
			// colors, alignment and 8 point font.
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.FromArgb(193, 209, 255);
			style.ForeColor = System.Drawing.SystemColors.HighlightText;
			style.Border.Color = System.Drawing.Color.FromArgb(193, 209, 255);
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 8, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  header style
			///////////////////////
			style = new TableDefaultStyle(Styles.HEADER_HIGHLIGHT_STYLE);
			// The header highlight background matches the regular summary fore color.
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.FromArgb(170, 190, 232);
			style.ForeColor = System.Drawing.Color.White;
			style.Border.Color = System.Drawing.Color.White;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  spanned header style
			///////////////////////
			style = new TableDefaultStyle(Styles.SPANNED_HEADER_HIGHLIGHT_STYLE);
			// The spanned header highlight and selected styles are set identically and give no
			// explicit alignment.
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.Red;
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.SaddleBrown;
			style.Border.Width = 1;
			newFont = new Font("", 9f, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  title style
			///////////////////////
			style = new TableDefaultStyle(Styles.VALUE_RANGE_HIGHLIGHT_STYLE);
			// Value range styles in the highlight and selected groups use the system highlight
			// color at alpha 60 of 255, about 24 percent opaque, so the color is drawn mostly
			// transparent.
			style.BackColor = Color.FromArgb(60, Color.FromKnownColor(System.Drawing.KnownColor.Highlight));
			style.ForeColor = Color.Black;
			style.Border.Color = System.Drawing.Color.Black;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  static range style
			///////////////////////
			style = new TableDefaultStyle(Styles.STATIC_RANGE_HIGHLIGHT_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			// Static ranges use the same translucent highlight background with a blue border.
			style.BackColor = Color.FromArgb(60, Color.FromKnownColor(System.Drawing.KnownColor.Highlight));
			style.ForeColor = Color.Black;
			style.Border.Color = System.Drawing.Color.Blue;
			style.Border.Width = 1;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			// punched through summary style
			///////////////////////
			style = new TableDefaultStyle(Styles.SUMMARY_RANGE_HIGHLIGHT_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			// The back color is copied from the regular default style, so summary cells keep their
			// normal background when highlighted; this works only because that style was added
			// earlier in this constructor.
			style.BackColor = this.styles[Styles.DEFAULT_STYLE].BackColor;
			style.ForeColor = Color.FromArgb(170, 190, 232);
			style.Border.Color = System.Drawing.Color.FromArgb(30, 30, 60); 
			style.Border.Width = 1;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style);

			#endregion type highlight

			#region type selected

			///////////////////////
			//  default style
			///////////////////////
			style = new TableDefaultStyle(Styles.DEFAULT_SELECTED_STYLE);
			// The selected group also sets Behavior to StyleBehavior.highlight, so these styles
			// differ from the highlight group only in their keys, colors, borders and fonts.
			style.Behavior = Style.StyleBehavior.highlight;
			// Selected default cells and headers use SystemColors.Highlight directly at full
			// opacity, unlike the translucent value and static range styles.
			style.BackColor = SystemColors.Highlight;
			style.ForeColor = System.Drawing.SystemColors.HighlightText;
			style.Border.Color = System.Drawing.Color.Gray;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 8, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style);

			///////////////////////
			//  field display name style
			///////////////////////
			style = new TableDefaultStyle(Styles.FIELD_DISPLAY_NAME_SELECTED_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.FromArgb(202, 215, 240);
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Black;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			// Selected field display names switch to a 9 point font, unlike their 8 point
			// highlight counterpart.
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  header style
			///////////////////////
			style = new TableDefaultStyle(Styles.HEADER_SELECTED_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = SystemColors.Highlight;
			style.ForeColor = System.Drawing.Color.White;
			style.Border.Color = System.Drawing.Color.White;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleLeft;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  spanned header style
			///////////////////////
			style = new TableDefaultStyle(Styles.SPANNED_HEADER_SELECTED_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = System.Drawing.Color.Red;
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.SaddleBrown;
			style.Border.Width = 1;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  title style
			///////////////////////
			style = new TableDefaultStyle(Styles.VALUE_RANGE_SELECTED_STYLE);
			// This is the same translucent highlight as the highlight value range style;
			// ValueRangesReader assigns this key as each value range's SelectionStyle.
			style.BackColor = Color.FromArgb(60, Color.FromKnownColor(System.Drawing.KnownColor.Highlight));
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Black;
			style.Border.Width = 1;
			style.TextAlignment = System.Drawing.ContentAlignment.MiddleCenter;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			//  static range style
			///////////////////////
			style = new TableDefaultStyle(Styles.STATIC_RANGE_SELECTED_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			style.BackColor = Color.FromArgb(60, Color.FromKnownColor(System.Drawing.KnownColor.Highlight));
			style.ForeColor = System.Drawing.Color.Black;
			style.Border.Color = System.Drawing.Color.Blue;
			style.Border.Width = 1;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style); 

			///////////////////////
			// punched through summary style
			///////////////////////
			style = new TableDefaultStyle(Styles.SUMMARY_RANGE_SELECTED_STYLE);
			style.Behavior = Style.StyleBehavior.highlight;
			// Like the summary highlight style, the selected one reads the regular default back
			// color from the collection.
			style.BackColor = this.styles[Styles.DEFAULT_STYLE].BackColor;
			style.ForeColor = Color.FromArgb(170, 190, 232);
			style.Border.Color = System.Drawing.Color.FromArgb(30, 30, 60); 
			style.Border.Width = 1;
			newFont = new Font("", 9, System.Drawing.FontStyle.Regular);
			style.TextFont = newFont;
			this.styles.Add(style);

			#endregion type selected
		}
	}
}
