namespace Prism.Core.GridServices.Appearance
{
	using System;
	using System.Collections;
	using System.Drawing;

	/// <summary>
	/// The formatting of a report: the formats of the ranges that carry a style of their own,
	/// kept by range key so that a range rebuilt by a refresh takes the format of the range it
	/// replaces; the default member range formats; and the template of smart formats.
	/// </summary>
	public class Appearance
	{
		#region Fields

		protected Report report;
		/// <summary>
		/// The format of each range with a style of its own, by range key.
		/// </summary>
		protected Hashtable formats = new Hashtable();
		protected IRangeFormat defaultVerticalMemberRangeFormat;
		protected IRangeFormat defaultHorizontalMemberRangeFormat;
		protected FormattingTemplate formattingTemplate;

		#endregion

		public Appearance(Report report)
		{
			this.report = report;
			this.Reset();
		}

		#region Properties

		internal Report Report
		{
			get { return this.report; }
		}

		/// <summary>
		/// True when a range of the matrix carries a style of its own, which a refresh that
		/// rebuilds the ranges would lose without a backup.
		/// </summary>
		public bool HasBackUpInfo
		{
			get
			{
				foreach (IMatrixRange range in this.GetRanges())
				{
					if (this.HasStyleOfItsOwn(range))
					{
						return true;
					}
				}
				return false;
			}
		}

		public FormattingTemplate FormattingTemplate
		{
			get { return this.formattingTemplate; }
		}

		/// <summary>
		/// The format of the member ranges of the rows that have no format of their own.
		/// </summary>
		public IRangeFormat DefaultVerticalMemberRangeFormat
		{
			get { return this.defaultVerticalMemberRangeFormat; }
		}

		#endregion

		#region Backup and restore

		/// <summary>
		/// Drops the formats of the ranges and goes back to the default formats and template.
		/// </summary>
		public void Reset()
		{
			this.formats.Clear();
			Style vertical = StylesFactory.GetDefaultVerticalMemberRangeStyle();
			this.defaultVerticalMemberRangeFormat = new RangeFormat(vertical.Name, vertical.Name, RangeTypes.VerticalMembers, vertical, true);
			Style horizontal = StylesFactory.GetDefaultHorizontalMemberRangeStyle();
			this.defaultHorizontalMemberRangeFormat = new RangeFormat(horizontal.Name, horizontal.Name, RangeTypes.HorizontalMembers, horizontal, true);
			this.formattingTemplate = new FormattingTemplate(this);
		}

		/// <summary>
		/// Keeps the style of each range of the matrix that has one of its own as the format of
		/// the range's key; a range set back to its default style drops its format. The formats
		/// of ranges no longer in the matrix are kept for when they come back.
		/// </summary>
		public void Backup()
		{
			foreach (IMatrixRange range in this.GetRanges())
			{
				if (this.HasStyleOfItsOwn(range))
				{
					MatrixRangeCollection ranges = new MatrixRangeCollection();
					ranges.Add(range);
					RangeFormat format = new RangeFormat(range.Key, range.Key, ranges.GenerateRangeTypes(), range.CurrentStyle, false);
					format.Modifications = GetModifications(range.CurrentStyle, range.DefaultStyle);
					format.ParticipatingRanges = ranges;
					this.formats[range.Key] = format;
				}
				else if (range.CurrentStyle != null)
				{
					this.formats.Remove(range.Key);
				}
			}
		}

		/// <summary>
		/// Gives each range of the matrix with a kept format the format's style, and each range
		/// with no style yet its default style.
		/// </summary>
		public void Restore()
		{
			this.Apply(false);
		}

		/// <summary>
		/// Gives every range of the matrix the style of its kept format, or else its default
		/// style: a style laid on a range since the last backup is dropped.
		/// </summary>
		public void RestoreAlways()
		{
			this.Apply(true);
		}

		protected void Apply(bool always)
		{
			foreach (IRangeFormat format in this.formats.Values)
			{
				format.ParticipatingRanges = new MatrixRangeCollection();
			}
			foreach (IMatrixRange range in this.GetRanges())
			{
				IRangeFormat format = this.formats[range.Key] as IRangeFormat;
				if (format != null)
				{
					range.CurrentStyle = format.Style;
					if (!format.ParticipatingRanges.Contains(range))
					{
						format.ParticipatingRanges.Add(range);
					}
				}
				else if (always || range.CurrentStyle == null)
				{
					range.CurrentStyle = range.DefaultStyle;
				}
			}
		}

		#endregion

		#region Formats

		/// <summary>
		/// The format kept for the range when it changes the named style property (a name of
		/// RangeFormatModificationCache); else the default member range format of the range's
		/// direction, so the list is never empty.
		/// </summary>
		public IList GetFormatForRange(DimensionRange range, string modificationName)
		{
			ArrayList list = new ArrayList(1);
			IRangeFormat format = this.formats[range.Key] as IRangeFormat;
			if (format != null && Modifies(format, modificationName))
			{
				list.Add(format);
			}
			else
			{
				list.Add(range.Direction == LayoutDirection.horizontal ? this.defaultHorizontalMemberRangeFormat : this.defaultVerticalMemberRangeFormat);
			}
			return list;
		}

		/// <summary>
		/// True when a format is kept for the range's key.
		/// </summary>
		internal bool HasFormat(IMatrixRange range)
		{
			return this.formats.ContainsKey(range.Key);
		}

		/// <summary>
		/// True when the format changes the named property: a format changed as a whole (Any)
		/// changes every property, and any change counts for the name of Any.
		/// </summary>
		protected static bool Modifies(IRangeFormat format, string modificationName)
		{
			RangeFormatModificationCache names = RangeFormatModificationCache.GetInstance();
			if ((format.Modifications & RangeFormatModification.Any) == RangeFormatModification.Any)
			{
				return true;
			}
			if (modificationName == names.Any)
			{
				return format.Modifications != RangeFormatModification.None;
			}
			foreach (RangeFormatModification modification in Enum.GetValues(typeof(RangeFormatModification)))
			{
				if (modification != RangeFormatModification.None && (format.Modifications & modification) == modification
					&& names.ConvertToString(modification) == modificationName)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// The properties in which the style differs from the default style: fonts, colours,
		/// alignment, border and grouping. With no default style to compare with, Any.
		/// </summary>
		protected static RangeFormatModification GetModifications(Style style, Style defaultStyle)
		{
			if (defaultStyle == null)
			{
				return RangeFormatModification.Any;
			}
			RangeFormatModification modifications = RangeFormatModification.None;
			Font font = style.TextFont;
			Font defaultFont = defaultStyle.TextFont;
			if (font == null || defaultFont == null)
			{
				if (font != defaultFont)
				{
					modifications |= RangeFormatModification.FontName | RangeFormatModification.FontSize | RangeFormatModification.FontStyle;
				}
			}
			else
			{
				if (font.Name != defaultFont.Name)
				{
					modifications |= RangeFormatModification.FontName;
				}
				if (font.Size != defaultFont.Size)
				{
					modifications |= RangeFormatModification.FontSize;
				}
				if (font.Style != defaultFont.Style)
				{
					modifications |= RangeFormatModification.FontStyle;
				}
			}
			if (style.ForeColor != defaultStyle.ForeColor)
			{
				modifications |= RangeFormatModification.ForeColor;
			}
			if (style.BackColor != defaultStyle.BackColor)
			{
				modifications |= RangeFormatModification.BackColor;
			}
			if (style.TextAlignment != defaultStyle.TextAlignment)
			{
				modifications |= RangeFormatModification.Alignment;
			}
			if (style.Border == null || defaultStyle.Border == null)
			{
				if (style.Border != defaultStyle.Border)
				{
					modifications |= RangeFormatModification.Borders;
				}
			}
			else
			{
				if (style.Border.Width != defaultStyle.Border.Width || style.Border.DefaultBorderEdge.Type != defaultStyle.Border.DefaultBorderEdge.Type)
				{
					modifications |= RangeFormatModification.Borders;
				}
				if (style.Border.Color != defaultStyle.Border.Color)
				{
					modifications |= RangeFormatModification.BorderColor;
				}
			}
			if (style.Grouped != defaultStyle.Grouped)
			{
				modifications |= RangeFormatModification.Grouping;
			}
			return modifications;
		}

		#endregion

		#region Ranges

		/// <summary>
		/// True when the range's current style is none of its own default, highlight or selection
		/// styles, nor a smart format's style.
		/// </summary>
		protected bool HasStyleOfItsOwn(IMatrixRange range)
		{
			Style style = range.CurrentStyle;
			return style != null && style != range.DefaultStyle && style != range.HighlightStyle && style != range.SelectionStyle
				&& !this.formattingTemplate.IsSmartStyle(style);
		}

		/// <summary>
		/// The keyed ranges of the matrix that a refresh rebuilds: panels, dimensions, slicers
		/// and the member ranges of the slicers with their children.
		/// </summary>
		protected ArrayList GetRanges()
		{
			ReportMatrix matrix = this.report.Matrix;
			ArrayList ranges = new ArrayList();
			AddRanges(ranges, matrix.PanelRanges);
			AddRanges(ranges, matrix.DimensionRanges);
			for (int i = 0; i < matrix.SlicerRanges.Count; i++)
			{
				SlicerRange slicerRange = matrix.SlicerRanges[i];
				if (slicerRange.Key != null)
				{
					ranges.Add(slicerRange);
				}
				AddMemberRanges(ranges, slicerRange.Children);
			}
			return ranges;
		}

		protected static void AddRanges(ArrayList ranges, MatrixRangeCollection collection)
		{
			for (int i = 0; i < collection.Count; i++)
			{
				if (collection[i].Key != null)
				{
					ranges.Add(collection[i]);
				}
			}
		}

		protected static void AddMemberRanges(ArrayList ranges, MatrixRangeCollection members)
		{
			for (int i = 0; i < members.Count; i++)
			{
				MemberRange member = members[i] as MemberRange;
				if (member != null && member.Key != null)
				{
					ranges.Add(member);
					AddMemberRanges(ranges, member.Children);
				}
			}
		}

		#endregion
	}
}
