/*
 * Builds and fills the report's cell matrix from query results. UpdateMatrix takes one record at a
 * time, assigns its members to the row and column sections, and stores its value range under a key
 * made from the row and column position. It also tracks each header's numeric maximum and minimum.
 * IncrementalRefresh feeds it from an iterator, page by page, and reports progress through the
 * worker state. ArrangeMatrixRanges (after a partial page) and TerminateMatrix (once the iterator
 * closes) then lay out member, field and slicer ranges as cells over each visible panel's current
 * section; TerminateMatrix also completes the section layout and sets the matrix dimensions. The
 * refresh entry points set the execution flag before inserting sets, and
 * ClearEmptyMembersFromQuery removes empty members from a query's member slicers.
 */
namespace Prism.Core.GridServices
{
	using System;
	using System.Drawing;
	using System.Globalization;
	using System.Threading;
	using System.Collections;
	using System.Collections.Generic;
	using System.Text;
	using System.Drawing.Design;
	using Prism.Libraries.QuestionComposition.Data;
	using Prism.Libraries.QuestionComposition.Data.Slicers;
	using Prism.Libraries.QuestionComposition.Data.Parameterization;
	using Prism.Libraries.QuestionComposition.Data.Sets;
	using Prism.Libraries.QuestionComposition.UalClient;
	using Prism.Core.GridServices.Appearance;
	using Prism.Core.GridServices.Matrix;

	/// <summary>
	///    Represents a generated report containing data in a grid structure.
	/// </summary>
	public partial class Report
	{
		#region ArrangeMatrixRanges
		/// <summary>
		///    Lays out the panel, member, field and slicer ranges of the
		///    report body into the matrix.
		/// </summary>
		internal void ArrangeMatrixRanges()
		{
			int maxHeight = 0;
			int maxWidth = 0;
			// Holds the row number followed by the text TextDecoder returns for a fixed constant;
			// appending the column number gives a cell key in the same form UpdateMatrix uses when
			// it stores values.
			string rowKey = null;

			for (int p = 0; p < this.layout.Body.Panels.Count; p++)
			{
				SlicerRange slicerRange = null;
				ReportPanel panel = this.layout.Body.Panels[p] as ReportPanel;
				// The panel range is looked up by panel name, so each body panel needs a matching
				// entry in the matrix's PanelRanges.
				PanelRange panelRange = this.matrix.PanelRanges[panel.Name] as PanelRange;

				// An empty visible panel adds its extent and takes only the cell at its top left;
				// having no content, it skips the section layout below.
				if (panel.IsEmpty && panel.Visible)
				{
					if (panel.Location.X + panel.Width > maxWidth)
					{
						maxWidth = panel.Location.X + panel.Width;
					}
					if (panel.Location.Y + panel.Height > maxHeight)
					{
						maxHeight = panel.Location.Y + panel.Height;
					}
					this.Matrix[panel.Location.Y, panel.Location.X] = panelRange;
				}

				ReportSection section = panel.CurrentSection;
				if (section != null && !panel.IsEmpty && panel.Visible)
				{
					// Placeholder of zero size at (-1,-1); each branch overwrites it before it is
					// read.
					Rectangle bounds = new Rectangle(new Point(-1, -1), new Size(0, 0));
					MemberRange memberRange = null;
					Point start = new Point(-1, -1);

					// In a vertical section, member ranges stretch down to the section's bottom
					// edge. Example: a section at Y=2 with height 10 and a member starting at Y=4
					// gives a height of 2+10-4 = 8, covering rows 4 to 11.
					if (section.Direction == LayoutDirection.vertical)
					{
						// CurrentRangeInSlicer and CurrentRangeInSlicerPosition are read as
						// parallel arrays; entry m of the second is the top-left cell of member m,
						// and null members are skipped.
						for (int m = 0; m < section.CurrentRangeInSlicer.Length; m++)
						{
							memberRange = section.CurrentRangeInSlicer[m];
							start = section.CurrentRangeInSlicerPosition[m];
							if (memberRange != null)
							{
								// A slicer range one column wide limits the span to one column,
								// whatever the member's own width.
								if (memberRange.SlicerRange.Width == 1)
								{
									bounds = new Rectangle(new Point(start.X, start.Y), new Size(1, section.Location.Y + section.Height - start.Y));
								}
								else
								{
									bounds = new Rectangle(new Point(start.X, start.Y), new Size(memberRange.Width, section.Location.Y + section.Height - start.Y));
								}

								// Every cell covered by the merged range points
								// back to its top left cell.
								for (int row = bounds.Top; row < bounds.Top + bounds.Height; row++)
								{
									rowKey = row.ToString() + TextDecoder.DecodeBase64Text("XwA=");
									for (int col = bounds.Left; col < bounds.Left + bounds.Width; col++)
									{
										// The top-left cell holds the range itself and gets no
										// pointer; a span 2 wide and 3 tall therefore adds five
										// pointer entries.
										if (row != bounds.Top || col != bounds.Left)
										{
											this.matrix.InsertRangePointer(rowKey + col.ToString(), start.Y, start.X);
										}
									}
								}

								// Vertical member cells are keyed by their starting row; if the
								// member already has a cell at that row, it keeps that cell and no
								// second one is added.
								if (!memberRange.Cells.ContainsKey(bounds.Y))
								{
									memberRange.Cells.Add(bounds.Y, new MergedCell(LayoutDirection.vertical, bounds));
								}
							}
						}
					}
					else if (section.Direction == LayoutDirection.horizontal)
					{
						for (int m = 0; m < section.CurrentRangeInSlicer.Length; m++)
						{
							memberRange = section.CurrentRangeInSlicer[m];
							start = section.CurrentRangeInSlicerPosition[m];
							if (memberRange != null)
							{
								// Horizontal members stretch right to the section's right edge and
								// use their own height. Example: a section at X=1 with width 8 and
								// a member at X=5 give a width of 1+8-5 = 4.
								bounds = new Rectangle(new Point(start.X, start.Y), new Size(section.Location.X + section.Width - start.X, memberRange.Height));

								for (int row = bounds.Top; row < bounds.Top + bounds.Height; row++)
								{
									rowKey = row.ToString() + TextDecoder.DecodeBase64Text("XwA=");
									for (int col = bounds.Left; col < bounds.Left + bounds.Width; col++)
									{
										if (row != bounds.Top || col != bounds.Left)
										{
											this.matrix.InsertRangePointer(rowKey + col.ToString(), start.Y, start.X);
										}
									}
								}

								// Horizontal member cells are keyed by their starting column.
								if (!memberRange.Cells.ContainsKey(bounds.X))
								{
									IFormattedCell cell = null;
									// Only a span of exactly one by one becomes a SingleSizedCell;
									// any larger span becomes a MergedCell.
									if (bounds.Width != 1 || bounds.Height != 1)
									{
										cell = new MergedCell(LayoutDirection.horizontal, bounds);
										memberRange.Cells.Add(bounds.X, cell);
									}
									else
									{
										cell = new SingleSizedCell(LayoutDirection.horizontal, bounds.X, bounds.Y);
										memberRange.Cells.Add(bounds.X, cell);
									}
									// The text is shown in the member's first column, on the row
									// one past the Position of the field range belonging to the
									// member's level.
									cell.DisplayedTextPosition = new Point(bounds.X, memberRange.LevelRange.FieldRange.Position + 1);
								}
							}
						}
					}

					// The fields of the last header row span the body of the section.
					ReportRow lastHeaderRow = section.HeaderRows[section.HeaderRows.Count - 1];
					// The header row is read at index Count-1, so the section needs at least one
					// header row. In the vertical case, each visible field spans its own columns
					// from just below the visible header rows to the section bottom. Example: a
					// section at Y=0 with height 12 and 2 visible header rows gives a field
					// starting at row 2 with height 10.
					if (section.Direction == LayoutDirection.vertical)
					{
						for (int f = 0; f < lastHeaderRow.Count; f++)
						{
							FieldRange field = lastHeaderRow[f];
							if (field.Visible && !field.Cells.ContainsKey(field.Position))
							{
								bounds = new Rectangle(new Point(field.Position, section.Location.Y + section.HeaderRows.CountVisibleRows), new Size(field.Width, section.Height - section.HeaderRows.CountVisibleRows));
								field.Cells.Add(bounds.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}
					else if (section.Direction == LayoutDirection.horizontal)
					{
						for (int f = 0; f < lastHeaderRow.Count; f++)
						{
							FieldRange field = lastHeaderRow[f];
							// In the horizontal case, each field spans the whole section width
							// from its left edge, on rows offset by the visible header row count;
							// the duplicate check uses the section's X, which is also the key
							// added.
							if (field.Visible && !field.Cells.ContainsKey(section.Location.X))
							{
								bounds = new Rectangle(new Point(section.Location.X, field.Position + section.HeaderRows.CountVisibleRows), new Size(section.Width, field.Height));
								field.Cells.Add(bounds.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}

					for (int s = 0; s < section.Slicers.Count; s++)
					{
						// The slicer range is found through the slicer's UniqueID. A custom range
						// is replaced by its bottom range; then, if the parent of the resulting
						// range is custom, the parent's bottom range is used instead. The cell
						// therefore lands on the lowest range of a custom slicer.
						slicerRange = this.matrix.SlicerRanges[((IAssignable)section.Slicers[s]).UniqueID];
						if (slicerRange is CustomSlicerRange)
						{
							slicerRange = (slicerRange as CustomSlicerRange).BottomSlicerRange;
						}
						if (slicerRange.ParentSlicerRange is CustomSlicerRange)
						{
							slicerRange = (slicerRange.ParentSlicerRange as CustomSlicerRange).BottomSlicerRange;
						}

						if (section.Direction == LayoutDirection.vertical)
						{
							// A vertical slicer keeps its own width and runs down to the section
							// bottom, keyed by its starting row.
							bounds = new Rectangle(new Point(slicerRange.StartingPoint.X, slicerRange.StartingPoint.Y), new Size(slicerRange.Width, section.Location.Y + section.Height - slicerRange.StartingPoint.Y));
							if (!slicerRange.Cells.ContainsKey(slicerRange.StartingPoint.Y))
							{
								slicerRange.Cells.Remove(slicerRange.StartingPoint.Y);
								slicerRange.Cells.Add(slicerRange.StartingPoint.Y, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
						else
						{
							// A horizontal slicer keeps its own height and runs right to the
							// section's right edge, keyed by its starting column.
							bounds = new Rectangle(new Point(slicerRange.StartingPoint.X, slicerRange.StartingPoint.Y), new Size(section.Location.X + section.Width - slicerRange.StartingPoint.X, slicerRange.Height));
							if (!slicerRange.Cells.ContainsKey(slicerRange.StartingPoint.X))
							{
								slicerRange.Cells.Remove(slicerRange.StartingPoint.X);
								slicerRange.Cells.Add(slicerRange.StartingPoint.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}

					// The extents take the largest bottom and right edge seen over all visible
					// sections.
					if (section.Direction == LayoutDirection.vertical)
					{
						if (section.Location.Y + section.Height > maxHeight)
						{
							maxHeight = section.Location.Y + section.Height;
						}
						if (section.Location.X + section.Width > maxWidth)
						{
							maxWidth = section.Location.X + section.Width;
						}
					}
					if (section.Direction == LayoutDirection.horizontal)
					{
						if (section.Location.X + section.Width > maxWidth)
						{
							maxWidth = section.Location.X + section.Width;
						}
						if (section.Location.Y + section.Height > maxHeight)
						{
							maxHeight = section.Location.Y + section.Height;
						}
					}

					// The panel range's height runs from the panel's top to the section's bottom;
					// its width is the section width alone.
					panelRange.Height = section.Location.Y + section.Height - panel.Location.Y;
					panelRange.Width = section.Width;
				}
			}
		}
		#endregion

		#region TerminateMatrix
		/// <summary>
		///    Lays out the ranges of the report body into the matrix,
		///    completes the sections and sets the final dimensions
		///    of the matrix.
		/// </summary>
		internal void TerminateMatrix()
		{
			// Repeats the ArrangeMatrixRanges layout with three additions: it clears the first
			// header's MaxRange for the section's direction, calls CompleteLayout on the section
			// between the field and slicer steps, and passes the accumulated extents to
			// SetDimensions at the end.
			int maxHeight = 0;
			int maxWidth = 0;
			string rowKey = null;

			for (int p = 0; p < this.layout.Body.Panels.Count; p++)
			{
				SlicerRange slicerRange = null;
				ReportPanel panel = this.layout.Body.Panels[p] as ReportPanel;
				PanelRange panelRange = this.matrix.PanelRanges[panel.Name] as PanelRange;

				if (panel.IsEmpty && panel.Visible)
				{
					if (panel.Location.X + panel.Width > maxWidth)
					{
						maxWidth = panel.Location.X + panel.Width;
					}
					if (panel.Location.Y + panel.Height > maxHeight)
					{
						maxHeight = panel.Location.Y + panel.Height;
					}
					this.Matrix[panel.Location.Y, panel.Location.X] = panelRange;
				}

				ReportSection section = panel.CurrentSection;
				if (section != null && !panel.IsEmpty && panel.Visible)
				{
					Rectangle bounds = new Rectangle(new Point(-1, -1), new Size(0, 0));
					MemberRange memberRange = null;
					Point start = new Point(-1, -1);

					if (section.Direction == LayoutDirection.vertical)
					{
						for (int m = 0; m < section.CurrentRangeInSlicer.Length; m++)
						{
							memberRange = section.CurrentRangeInSlicer[m];
							start = section.CurrentRangeInSlicerPosition[m];
							if (memberRange != null)
							{
								if (memberRange.SlicerRange.Width == 1)
								{
									bounds = new Rectangle(new Point(start.X, start.Y), new Size(1, section.Location.Y + section.Height - start.Y));
								}
								else
								{
									bounds = new Rectangle(new Point(start.X, start.Y), new Size(memberRange.Width, section.Location.Y + section.Height - start.Y));
								}

								for (int row = bounds.Top; row < bounds.Top + bounds.Height; row++)
								{
									rowKey = row.ToString() + TextDecoder.DecodeBase64Text("XwA=");
									for (int col = bounds.Left; col < bounds.Left + bounds.Width; col++)
									{
										if (row != bounds.Top || col != bounds.Left)
										{
											this.matrix.InsertRangePointer(rowKey + col.ToString(), start.Y, start.X);
										}
									}
								}

								if (!memberRange.Cells.ContainsKey(bounds.Y))
								{
									memberRange.Cells.Add(bounds.Y, new MergedCell(LayoutDirection.vertical, bounds));
								}
							}
						}
						// After the vertical members are laid out, MaxRange of the first column
						// header is cleared.
						this.matrix.ColumnHeaders[0].MaxRange = null;
					}
					else if (section.Direction == LayoutDirection.horizontal)
					{
						for (int m = 0; m < section.CurrentRangeInSlicer.Length; m++)
						{
							memberRange = section.CurrentRangeInSlicer[m];
							start = section.CurrentRangeInSlicerPosition[m];
							if (memberRange != null)
							{
								bounds = new Rectangle(new Point(start.X, start.Y), new Size(section.Location.X + section.Width - start.X, memberRange.Height));

								for (int row = bounds.Top; row < bounds.Top + bounds.Height; row++)
								{
									rowKey = row.ToString() + TextDecoder.DecodeBase64Text("XwA=");
									for (int col = bounds.Left; col < bounds.Left + bounds.Width; col++)
									{
										if (row != bounds.Top || col != bounds.Left)
										{
											this.matrix.InsertRangePointer(rowKey + col.ToString(), start.Y, start.X);
										}
									}
								}

								if (!memberRange.Cells.ContainsKey(bounds.X))
								{
									IFormattedCell cell = null;
									if (bounds.Width != 1 || bounds.Height != 1)
									{
										cell = new MergedCell(LayoutDirection.horizontal, bounds);
										memberRange.Cells.Add(bounds.X, cell);
									}
									else
									{
										cell = new SingleSizedCell(LayoutDirection.horizontal, bounds.X, bounds.Y);
										memberRange.Cells.Add(bounds.X, cell);
									}
									cell.DisplayedTextPosition = new Point(bounds.X, memberRange.LevelRange.FieldRange.Position + 1);
								}
							}
						}
						// After the horizontal members are laid out, MaxRange of the first row
						// header is cleared.
						this.matrix.RowHeaders[0].MaxRange = null;
					}

					ReportRow lastHeaderRow = section.HeaderRows[section.HeaderRows.Count - 1];
					if (section.Direction == LayoutDirection.vertical)
					{
						for (int f = 0; f < lastHeaderRow.Count; f++)
						{
							FieldRange field = lastHeaderRow[f];
							if (field.Visible && !field.Cells.ContainsKey(field.Position))
							{
								bounds = new Rectangle(new Point(field.Position, section.Location.Y + section.HeaderRows.CountVisibleRows), new Size(field.Width, section.Height - section.HeaderRows.CountVisibleRows));
								field.Cells.Add(bounds.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}
					else if (section.Direction == LayoutDirection.horizontal)
					{
						for (int f = 0; f < lastHeaderRow.Count; f++)
						{
							FieldRange field = lastHeaderRow[f];
							if (field.Visible && !field.Cells.ContainsKey(section.Location.X))
							{
								bounds = new Rectangle(new Point(section.Location.X, field.Position + section.HeaderRows.CountVisibleRows), new Size(section.Width, field.Height));
								field.Cells.Add(bounds.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}

					// CompleteLayout runs once the member and field cells exist, and before the
					// slicer cells are added.
					section.CompleteLayout();

					for (int s = 0; s < section.Slicers.Count; s++)
					{
						slicerRange = this.matrix.SlicerRanges[((IAssignable)section.Slicers[s]).UniqueID];
						if (slicerRange is CustomSlicerRange)
						{
							slicerRange = (slicerRange as CustomSlicerRange).BottomSlicerRange;
						}
						if (slicerRange.ParentSlicerRange is CustomSlicerRange)
						{
							slicerRange = (slicerRange.ParentSlicerRange as CustomSlicerRange).BottomSlicerRange;
						}

						if (section.Direction == LayoutDirection.vertical)
						{
							bounds = new Rectangle(new Point(slicerRange.StartingPoint.X, slicerRange.StartingPoint.Y), new Size(slicerRange.Width, section.Location.Y + section.Height - slicerRange.StartingPoint.Y));
							if (!slicerRange.Cells.ContainsKey(slicerRange.StartingPoint.Y))
							{
								slicerRange.Cells.Remove(slicerRange.StartingPoint.Y);
								slicerRange.Cells.Add(slicerRange.StartingPoint.Y, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
						else
						{
							bounds = new Rectangle(new Point(slicerRange.StartingPoint.X, slicerRange.StartingPoint.Y), new Size(section.Location.X + section.Width - slicerRange.StartingPoint.X, slicerRange.Height));
							if (!slicerRange.Cells.ContainsKey(slicerRange.StartingPoint.X))
							{
								slicerRange.Cells.Remove(slicerRange.StartingPoint.X);
								slicerRange.Cells.Add(slicerRange.StartingPoint.X, new MergedCell(LayoutDirection.vertical, bounds));
							}
						}
					}

					if (section.Direction == LayoutDirection.vertical)
					{
						if (section.Location.Y + section.Height > maxHeight)
						{
							maxHeight = section.Location.Y + section.Height;
						}
						if (section.Location.X + section.Width > maxWidth)
						{
							maxWidth = section.Location.X + section.Width;
						}
					}
					if (section.Direction == LayoutDirection.horizontal)
					{
						if (section.Location.X + section.Width > maxWidth)
						{
							maxWidth = section.Location.X + section.Width;
						}
						if (section.Location.Y + section.Height > maxHeight)
						{
							maxHeight = section.Location.Y + section.Height;
						}
					}

					panelRange.Height = section.Location.Y + section.Height - panel.Location.Y;
					panelRange.Width = section.Width;
				}
			}

			// The matrix gets the largest bottom and right edge over the visible panels; with
			// none, both stay 0.
			this.matrix.SetDimensions(maxHeight, maxWidth);
		}
		#endregion

		#region UpdateMatrix
		/// <summary>
		///    Assigns the members of a record to the row and column
		///    sections and places its value into the matrix.
		/// </summary>
		internal void UpdateMatrix(MemberRange[] record,
								   int valueIndex,
								   bool isEmptySet,
								   int rowPosition,
								   int colPosition,
								   bool hasHiddenRowMembers,
								   bool hasHiddenColMembers,
								   PanelRange rowPanelRange,
								   PanelRange colPanelRange)
		{
			// Only the first section of each panel is used, and only when the panel range exists,
			// the panel is visible and it has at least one section.
			ReportSection colSection = null;
			ReportSection rowSection = null;

			if (rowPanelRange != null && rowPanelRange.Panel.Visible && rowPanelRange.Panel.Sections.Count > 0)
			{
				rowSection = rowPanelRange.Panel.Sections[0];
			}
			if (colPanelRange != null && colPanelRange.Panel.Visible && colPanelRange.Panel.Sections.Count > 0)
			{
				colSection = colPanelRange.Panel.Sections[0];
			}

			// Values is read at valueIndex here, before the length test further down, so
			// valueIndex must lie within Values. Members are assigned when a value exists or when
			// empty values are kept.
			if (this.matrix.Values[valueIndex] != null || !this.matrix.IgnoreEmptyValues)
			{
				string recordValue = null;

				if (rowSection != null)
				{
					// With one row slicer, the key is the unique name of the member at
					// rowPosition. With more slicers, the unique names from rowPosition up to
					// Slicers.Count are joined with nothing between them. Example: rowPosition 0
					// and two slicers join the names of record[0] and record[1].
					if (rowSection.Slicers.Count == 1)
					{
						recordValue = ((IMetadataElement)record[rowPosition].Member).UniqueName;
					}
					else
					{
						StringBuilder builder = new StringBuilder(rowSection.Slicers.Count);
						for (int r = rowPosition; r < rowSection.Slicers.Count; r++)
						{
							builder.Append(((IMetadataElement)record[r].Member).UniqueName);
						}
						recordValue = builder.ToString();
					}

					// The current value is set even for a record already seen, so GetRecordValue
					// below finds the existing row for a repeated combination.
					rowSection.CurrentRecordValue = recordValue;
					// A new combination extends the table structure once; a record with hidden row
					// members sets the current value but adds no structure.
					if (!rowSection.RecordValues.ContainsKey(recordValue) && !hasHiddenRowMembers)
					{
						rowSection.MaintainTableStructure(record, rowPosition, colPosition, recordValue, rowPanelRange, colPanelRange);
						Header rowHeader = this.matrix.RowHeaders[rowSection.Location.Y + rowSection.Height - 1];
						// The header on the section's last row gets a shallow copy of the current
						// range tuple, so later changes to the section's array do not alter the
						// header.
						rowHeader.RangeTuple = rowSection.CurrentRangeInSlicer.Clone() as MemberRange[];
						rowHeader.HasVerticalGlobalHeight = true;
					}
				}

				if (colSection != null)
				{
					if (colSection.Slicers.Count == 1)
					{
						recordValue = ((IMetadataElement)record[colPosition].Member).UniqueName;
					}
					else
					{
						StringBuilder builder = new StringBuilder(colSection.Slicers.Count);
						// Column keys join the unique names from colPosition to the end of the
						// record.
						for (int col = colPosition; col < record.Length; col++)
						{
							builder.Append(((IMetadataElement)record[col].Member).UniqueName);
						}
						recordValue = builder.ToString();
					}

					colSection.CurrentRecordValue = recordValue;
					if (!colSection.RecordValues.ContainsKey(recordValue) && !hasHiddenColMembers)
					{
						colSection.MaintainTableStructure(record, rowPosition, colPosition, recordValue, rowPanelRange, colPanelRange);
						// The column header at the section's last column receives the tuple copy.
						Header colHeader = this.matrix.ColumnHeaders[colSection.Location.X + colSection.Width - 1];
						colHeader.RangeTuple = colSection.CurrentRangeInSlicer.Clone() as MemberRange[];
					}
				}
			}

			// Structure is kept even for records without a value, but such records stop here and
			// fill no cell.
			if (this.matrix.Values.Length == 0 || this.matrix.Values[valueIndex] == null)
			{
				return;
			}

			// A value is placed only when both sections exist and neither side has hidden members.
			if (!hasHiddenColMembers && !hasHiddenRowMembers && rowSection != null && colSection != null)
			{
				Point position = Point.Empty;
				// GetRecordValue turns each section's current key into a matrix coordinate: the
				// column gives X and the row gives Y.
				position.X = colSection.GetRecordValue(colSection.CurrentRecordValue);
				position.Y = rowSection.GetRecordValue(rowSection.CurrentRecordValue);

				ValueRange valueRange = this.matrix.Values[valueIndex];
				Header columnHeader = this.matrix.ColumnHeaders[position.X];
				Header rowHeader = this.matrix.RowHeaders[position.Y];

				// Track the extremes of the numeric values per row and column.
				double number = 0d;
				// With a null provider, parsing uses the current culture. The styles accept
				// whitespace, leading and trailing signs, a decimal point, thousands separators
				// and exponents. Text that does not parse leaves the extremes unchanged.
				bool isNumeric = double.TryParse(valueRange.UnMaskedValue,
												 NumberStyles.AllowLeadingWhite |
												 NumberStyles.AllowTrailingWhite |
												 NumberStyles.AllowLeadingSign |
												 NumberStyles.AllowTrailingSign |
												 NumberStyles.AllowDecimalPoint |
												 NumberStyles.AllowThousands |
												 NumberStyles.AllowExponent,
												 null,
												 out number);
				if (isNumeric)
				{
					// At value index 0 the extremes of these two headers are reset to sentinels,
					// so the first number becomes both maximum and minimum. Example: 5 gives max 5
					// and min 5; a later 3 in the same row lowers the min to 3.
					if (valueIndex == 0)
					{
						columnHeader.MaximumValue = double.MinValue;
						columnHeader.MinimumValue = double.MaxValue;
						rowHeader.MaximumValue = double.MinValue;
						rowHeader.MinimumValue = double.MaxValue;
					}

					if (number > columnHeader.MaximumValue)
					{
						columnHeader.MaximumValue = number;
					}
					if (number < columnHeader.MinimumValue)
					{
						columnHeader.MinimumValue = number;
					}
					if (number > rowHeader.MaximumValue)
					{
						rowHeader.MaximumValue = number;
					}
					if (number < rowHeader.MinimumValue)
					{
						rowHeader.MinimumValue = number;
					}
				}

				// The value is stored under a key of row, decoded text, then column, the same form
				// as the pointer keys. Its generation is then reset to 0 and it is formatted at
				// this position.
				this.matrix[position.Y.ToString() + TextDecoder.DecodeBase64Text("XwA=") + position.X.ToString()] = valueRange;
				valueRange.Generation = 0;
				this.FormatValueRange(valueRange, null, position);
			}
		}
		#endregion

		#region OnNewValue
		public void OnNewValue(int backgroundIndex,
							   ResultValue value)
		{
		}
		#endregion

		#region ClearEmptyMembersFromQuery
		/*
		 * Remove all of the empty members that were retrieved
		 * by the server.
		 */
		protected void ClearEmptyMembersFromQuery(Query query)
		{
			QuerySectionCollection rows = query.Rows;
			QuerySectionCollection cols = query.Columns;
			QuerySection section = null;

			MemberSlicer mslicer = null;

			// Clear the empty members.
			for (int i = 0; i < rows.Count; i++)
			{
				section = rows[i];
				for (int s = 0; s < section.Slicers.Count; s++)
				{
					if (section.Slicers[s] is MemberSlicer)
					{
						mslicer = section.Slicers[s] as MemberSlicer;
						// The loop runs backwards so that RemoveAt does not shift indexes not yet
						// visited. The value at index j of the first parameter is removed for
						// member j, so the two lists must line up index by index.
						for (int j = mslicer.Members.Count - 1; j >= 0; j--)
						{
							if (mslicer.Members[j] is EmptyMember)
							{
								mslicer.Parameters[0].Value.RemoveAt(j);
							}
						}												// End Members Loop
					}
				}
			}

			// Clear the empty members.
			for (int i = 0; i < cols.Count; i++)
			{
				// The column sections are cleared the same way as the rows.
				section = cols[i];
				for (int s = 0; s < section.Slicers.Count; s++)
				{
					if (section.Slicers[s] is MemberSlicer)
					{
						mslicer = section.Slicers[s] as MemberSlicer;
						for (int j = mslicer.Members.Count - 1; j >= 0; j--)
						{
							if (mslicer.Members[j] is EmptyMember)
							{
								mslicer.Parameters[0].Value.RemoveAt(j);
							}
						}												// End Members Loop
					}
				}
			}
		}
		#endregion

		#region ComplexAsynchronousRefresh

		public void InitiateAsyncBatchRefresh(DataSource dataSource,
											  ArrayList rowSets,
											  ArrayList colSets,
											  ArrayList backgroundSets)
		{
			// The flag is set just before the test, so this call locks for execution and starts
			// asynchronous initialization with the given sets; this overload raises no
			// ReportMetaDataModified.
			this.asyncBatchRefresh = true;

			if (this.asyncBatchRefresh)
			{
				LockForExecution();
				AsynchronousBatchInitialization(dataSource, rowSets, colSets, backgroundSets);
			}
			else
			{
				BatchInsertSets(this.Query.DataSource, rowSets, colSets, backgroundSets);
			}
		}

		public void InitiateAsyncBatchRefresh(DataSource dataSource,
											  Prism.Libraries.QuestionComposition.Data.Sets.Set[] rowSets,
											  Prism.Libraries.QuestionComposition.Data.Sets.Set[] colSets,
											  Prism.Libraries.QuestionComposition.Data.Sets.Set[] backgroundSets)
		{
			// This overload takes arrays of sets, inserts them through AsyncBatchInsertSets, and
			// then raises ReportMetaDataModified if anything is subscribed.
			this.asyncBatchRefresh = true;

			if (this.asyncBatchRefresh)
			{
				LockForExecution();
				AsyncBatchInsertSets(dataSource, rowSets, colSets, backgroundSets);

				if (this.ReportMetaDataModified != null)
				{
					this.ReportMetaDataModified(this);
				}
			}
			else
			{
				BatchInsertSets(this.Query.DataSource, rowSets, colSets, backgroundSets);
			}
		}

		public void InitiateAsyncBatchRefresh()
		{
			this.asyncBatchRefresh = true;

			if (this.asyncBatchRefresh)
			{
				LockForExecution();

				// This overload uses the report's own data source and its row, column and
				// background sets.
				AsynchronousBatchInitialization(this.Query.DataSource, this.RowSets, this.ColumnSets, this.BackgroundSets);

				if (this.ReportMetaDataModified != null)
				{
					this.ReportMetaDataModified(this);
				}
			}
			else
			{
				BatchInsertSets(this.Query.DataSource, this.RowSets, this.ColumnSets, this.BackgroundSets);
			}
		}
		#endregion

		#region SimpleSynchronousRefresh
		/// <summary>
		///    Synchronously executes and retrieves data from an associated
		///    data source.
		/// </summary>
		public void BatchRefresh()
		{
			BatchInsertSetsSynchronously(this.Query.DataSource, this.RowSets, this.ColumnSets, this.BackgroundSets);
		}

		/// <summary>
		///    Synchronously executes and retrieves data from an associated
		///    data source.
		/// </summary>
		public void BatchRefreshFromRemoteReader(IUalDataReader reader)
		{
			// The query is connected to the reader's data source and the reader is stored before
			// BatchRefresh runs, so the synchronous insert works against that source; the lock
			// flag is set around the call.
			this.Query.ConnectToDataSource(reader.DataSource);
			LockForExecution();
			this.reader = reader;
			this.BatchRefresh();
			UnlockAfterExecution();
		}

		#endregion

		#region LockForExecution
		public void LockForExecution()
		{
			// Sets a plain boolean field; no thread synchronization happens here.
			this.lockedForExecution = true;
		}
		#endregion

		#region UnlockAfterExecution
		public void UnlockAfterExecution()
		{
			this.lockedForExecution = false;
		}
		#endregion

		#region IncrementalRefresh
		public void IncrementalRefresh()
		{
			// The iterator continues where the last call stopped. currentIndex is saved into
			// currentIncrementIndex only once the iterator reports it is closed.
			IMatrixIterator iterator = this.incrementalIterator;
			int currentIndex = this.currentIncrementIndex + this.incrementSize;

			PanelRange rowPanelRange = this.matrix.FindPanelRangeByDirection(LayoutDirection.vertical);
			PanelRange colPanelRange = this.matrix.FindPanelRangeByDirection(LayoutDirection.horizontal);
			int rowPosition = 0;
			int colPosition = 0;
			// These are offsets into each record: row members start at 0 and column members follow
			// the row dimensions, and -1 marks a side that is absent. Example: 2 row dimensions
			// and a column dimension give rowPosition 0 and colPosition 2; no row dimensions give
			// -1 and 0. rowPanelRange is dereferenced, so a vertical panel range must exist.
			if (rowPanelRange.DimensionRanges.Count == 0)
			{
				rowPosition = -1;
				colPosition = 0;
			}
			else
			{
				rowPosition = 0;
				if (colPanelRange == null || colPanelRange.DimensionRanges.Count == 0)
				{
					colPosition = -1;
				}
				else
				{
					colPosition = rowPanelRange.DimensionRanges.Count;
				}
			}

			if (this.workerState != null)
			{
				this.workerState.Progress = 0;
			}

			int pagesPopulated = 0;

			int queriesFromLastPagePopulated = 0;

			if (this.workerState != null && this.workerState.IsEmpty)
			{
				this.Appearance.RestoreAlways();
			}

			int processedRows = 0;
			while (iterator.MoveNext())
			{
				// The index is advanced before UpdateMatrix and passed as its value index, so the
				// first record after -1 uses index 0 and resets the header extremes.
				currentIncrementIndex++;

				if (iterator.CurrentValue != null || !this.matrix.IgnoreEmptyValues)
				{
					// Make the actual assignments of the set values
					// to their respective matrix cells.
					if (!iterator.CurrentRecordHasHiddenRowMembers ||
								!iterator.CurrentRecordHasHiddenColMembers)
					{
						// The panel height is read before the update; if the panel grew, the
						// record added a new row and counts toward the page.
						int incrementHeight = rowPanelRange.Panel.Height;
						this.UpdateMatrix(
									iterator.CurrentRecord,
									currentIncrementIndex,
									false,
									rowPosition,
									colPosition,
									iterator.CurrentRecordHasHiddenRowMembers,
									iterator.CurrentRecordHasHiddenColMembers,
								rowPanelRange,
								colPanelRange);

						processedRows++;

						// Sometimes we want views through the data vertically, so we
						// will pull a defined amount of pages for displaying a grid
						// at a time.
						if (incrementHeight < rowPanelRange.Panel.Height)
						{
							queriesFromLastPagePopulated++;
						}

						if (this.workerState != null && this.workerState.NumberOfPopulatedPagesPerCall > 0)
						{
							// While paging is on, the thread sleeps 50 ms after every 500
							// processed records.
							if (processedRows == 500)
							{
								processedRows = 0;
								System.Threading.Thread.Sleep(50);
							}
							// If we've processed enough rows to fill
							// a page, then proceed.
							if (queriesFromLastPagePopulated == this.workerState.PageSize)
							{
								// A full page advances the page, row and progress counters,
								// applies the appearance again and reports progress to the worker
								// if one exists.
								queriesFromLastPagePopulated = 0;

								this.workerState.CurrentPage++;
								this.workerState.CurrentRow += this.workerState.PageSize;
								this.workerState.Progress++;

								// Apply templates and formatting
								// to the grid output.
								if (this.workerState != null && this.workerState.IsEmpty)
								{
									this.Appearance.RestoreAlways();
								}
								else
								{
									this.Appearance.Restore();
									this.Appearance.FormattingTemplate.Prepare();
								}

								if (this.workerState != null && this.workerState.Worker != null)
								{
									this.workerState.Worker.ReportProgress(
											this.workerState.Progress,
											this.workerState.EventArgs);
								}

								pagesPopulated++;

								// After the set number of pages the call returns early. The ranges
								// are laid out with ArrangeMatrixRanges, which sets no dimensions,
								// the grid data is refreshed, and the remaining records stay in
								// the iterator for the next call. An index of -1 ends the
								// background execution instead.
								if (pagesPopulated == this.workerState.NumberOfPopulatedPagesPerCall)
								{
									if (this.currentIncrementIndex == -1)
									{
										CompleteTheBackgroundThreadExecution();
										return;
									}

									// Complete the matrix dimensions
									// with the header entries focusing on
									// the incremented size and where we're
									// at.
									this.ArrangeMatrixRanges();
									this.RefreshAttachedGridDataOnly();
									return;
								}
							}
						}
					}
				}
			}

			// Reached when the iterator has nothing more for this call; the appearance is applied
			// to whatever was placed.
			if (this.workerState != null && this.workerState.IsEmpty)
			{
				this.Appearance.RestoreAlways();
			}
			else
			{
				this.Appearance.Restore();
				this.Appearance.FormattingTemplate.Prepare();
			}

			// If there are no more sets left.
			if (iterator.IsClosed)
			{
				// Detect if there's a state because it
				// is optional in the refresh call.
				if (this.workerState != null)
				{
					this.workerState.CurrentPage++;
				}

				// Only a closed iterator stores the precomputed index and terminates the matrix;
				// an index of -1 ends the background execution instead.
				this.currentIncrementIndex = currentIndex;

				// Complete the matrix dimensions
				// with the header entries appoint
				// appropriate to the server side
				// iterated index.
				if (this.currentIncrementIndex == -1)
				{
					CompleteTheBackgroundThreadExecution();
				}
				else
				{
					this.TerminateMatrix();
				}
			}
		}
		#endregion

		#region InitiateReportExecutionFinished
		public void InitiateReportExecutionFinished()
		{
			if (this.ReportExecutionFinished != null)
			{
				// The event always reports Successful; the attached grid data is refreshed after
				// the handlers run.
				this.ReportExecutionFinished(
							this,
							new ReportExecutionFinishedEventArgs(
								ReportExecutionSummary.Successful));
			}

			this.RefreshAttachedGridDataOnly();
		}
		#endregion

		#region IncrementSize
		/// <summary>
		/// This value is added to the current index when IncrementalRefresh starts, and the result
		/// is stored once the iterator closes.
		/// </summary>
		public int IncrementSize
		{
			get { return this.incrementSize; }
			set { this.incrementSize = value; }
		}
		#endregion

		#region CurrentIncrementIndex
		public int CurrentIncrementIndex
		{
			get { return this.currentIncrementIndex; }
			set { this.currentIncrementIndex = value; }
		}
		#endregion
	}
}
