using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// The report layout class.
	/// Description: Contains the body (GRID) of the report and is responsible for 
	/// reacting to refresh, drag and drop and other actions.
	/// </summary>
	public class ReportLayout:ReportLayoutElement
	{
		/// <summary>
		/// Description: Reference to a report this layout is describing.
		/// </summary>
		private Report report;
		/// <summary>
		/// Description: Reference to a Report Section that represents Values Grid.
		/// </summary>
		private ReportSection initiateNewBodySection;
		/// <summary>
		/// Description: Reference to a Report body (collection of panels).
		/// </summary>
		private ReportBody body;
		/// <summary>
		/// Description: Reference to a Report Layout Style.
		/// </summary>
		private ReportLayoutStyle style;
		/// <summary>
		/// Constructor
		/// </summary>
		public ReportLayout(Report report, ReportLayoutStyle style)
		{
			this.report = report;
			this.body = new ReportBody(report);
			this.Style = style;
		}

		/// <summary>
		/// Property
		/// </summary>
		public Report Report
		{
			get
			{
				return this.report;
			}
		}
		/// <summary>
		/// Property Encapsulation For Body.
		/// </summary>
		public ReportBody Body
		{
			get
			{
				return this.body;
			}
			set
			{
				this.body = value;
			}
		}
		/// <summary>
		/// Property Encapsulation For InitiateNewBodySection.
		/// </summary>
		public ReportSection InitiateNewBodySection
		{
			get
			{
				return this.initiateNewBodySection;
			}
			set
			{
				this.initiateNewBodySection = value;
			}
		}
		/// <summary>
		/// Property Encapsulation For Layout Style.
		/// </summary>
		public ReportLayoutStyle Style
		{
			get
			{
				return this.style;
			}
			set
			{
				this.style = value;
				this.SetLayoutStyle();
			}
		}
		/// <summary>
		/// Finds a panel to which a Dimensionality is bound.
		/// Going over the panels in the body and searching for the panel that has the
		/// range of the given dimension.
		/// </summary>
		public ReportPanel FindPanelByDimension(IDimension dimension)
		{
			for(int i = 0; i < body.Panels.Count; i++)
			{
				if((body.Panels[i] as ReportPanel).ContainsDimensionality(dimension))
				{
					return body.Panels[i] as ReportPanel;
				}
			}
			return null;
		}
		/// <summary>
		/// The function is a simplyfied method for finding a panel to which the given slicer's dimensionality is mapped.
		/// </summary>
		public ReportPanel FindPanelFromSlicer(ISlicer slicer)
		{
			return FindPanelByDimension(slicer.Dimensionality);
		}
		/// <summary>
		/// Generates a new Values section to be overlayed on the report (e.g. new Year on a monthly break)
		/// </summary>
		public void GenerateNewBody()
		{
			ReportLayoutElement parent = (this.initiateNewBodySection.Parent as ReportLayoutElement);
			if(this.body.Direction == LayoutDirection.vertical)
			{
				this.body.Location.Y = this.anchor.Location.Y + this.anchor.TotalHeight;
			}
			else
			{
				this.body.Location.X = this.anchor.Location.X + this.anchor.TotalWidth;
			}
			this.RefreshLayout();
		}
		/// <summary>
		/// Initiates layout changing in case the layotu style has been changed.
		/// </summary>
		public void SetLayoutStyle()
		{
			// The panels and value section templates of the previous style are dropped.
			this.body = new ReportBody(this.report);
			this.body.Direction = LayoutDirection.vertical;

			switch(this.style)
			{
				case ReportLayoutStyle.Pivot:
					CreatePivotStyle();
					break;
				case ReportLayoutStyle.ListBox:
					CreateListBoxStyle();
					break;
				case ReportLayoutStyle.Tabular:
					CreateTabularStyle();
					break;
				default:
					break;

			}
		}
		/// <summary>
		/// Pivot layout consists of 4 areas. Two empty areas, Rows, and Columns.
		/// Create two new panels: column and row. Make one horizontal, the other
		/// vertical. Create a values section with this anchors. Panels will represent
		/// a measurement area for Empty areas (only [totalheader] is displayed).
		/// </summary>
		public void CreatePivotStyle()
		{
			ReportPanel columns = new ReportPanel(this.body, 1);
			columns.Direction = LayoutDirection.vertical;
			columns.Name = "ColumnsPanel";
			columns.Width=1;
			columns.Height= 1;
			columns.EmptyWidth = 100;
			columns.EmptyHeight= 200;
			
			ReportPanel rows = new ReportPanel(this.body, 2);
			rows.Direction = LayoutDirection.horizontal;
			rows.Name = "RowsPanel";
			rows.Width= 1;
			rows.Height= 1;

			rows.EmptyWidth = 200;
			rows.EmptyHeight= 100;

			columns.Offset.YAnchor = rows;
			rows.Offset.XAnchor = columns;			
		
			ReportPanel body = new ReportPanel(this.body);
			body.Direction=LayoutDirection.vertical;
			body.Offset.X = 0;
			body.Offset.Y = 0;
			body.Name = "BodyPanel";
		
			ReportValuesSection vsection = new ReportValuesSection(this.body);
			vsection.VerticalAnchor = columns;
			vsection.HorizontalAnchor = rows;
			vsection.AnchorMode = AnchorModes.both;
			this.body.ValueSectionsTemplates.Add(vsection);
			this.body.AddPanel(columns);
			this.body.AddPanel(rows);
		}
		/// <summary>
		/// The list style consists of only one panel - the rows. Only one columndimension.
		/// </summary>
		public void CreateListBoxStyle()
		{
			ReportPanel panel = new ReportPanel(this.body, 0);
			panel.Direction = LayoutDirection.vertical;
			panel.Name = "ListPanel";
			panel.Width=1;
			panel.Height= 1;
			panel.EmptyWidth = 100;
			panel.EmptyHeight= 200;
			panel.MaximumDimensionCount = 1;
			this.body.AddPanel(panel);
		}
		/// <summary>
		/// The tabular style consists of only one panel - the rows.
		/// </summary>
		public void CreateTabularStyle()
		{
			ReportPanel panel = new ReportPanel(this.body,0 );
			panel.Direction = LayoutDirection.vertical;
			panel.Name = "TablePanel";
			panel.Width=1;
			panel.Height= 1;
			panel.EmptyWidth = 100;
			panel.EmptyHeight= 200;
			this.body.AddPanel(panel);
		}
		/// <summary>
		/// Refreshes or re-initializes a report layout.
		/// </summary>
		internal void RefreshLayout()
		{
			// 1. Re-intialize Panels
			int i, j, h;
			for(i = 0; i < this.body.Panels.Count; i++)
			{
				ReportPanel panel = this.body.Panels[i] as ReportPanel;
				if(panel.Visible)
				{
					panel.RestartLayout();
				}
			}
		
			// 2. Generate body sections 
			this.body.ValuesSections.Clear();
			for( i = 0; i < this.body.ValueSectionsTemplates.Count; i++)
			{
				ReportValuesSection template =  this.body.ValueSectionsTemplates[i] as ReportValuesSection;
				if(template.AnchorMode == AnchorModes.both)
				{
					/*
					 * Both mode
					 */
					for(j = 0; j < (template.VerticalAnchor as ReportPanel).Sections.Count; j++)
					{
						for(h = 0; h < (template.HorizontalAnchor as ReportPanel).Sections.Count;h++)
						{
							ReportValuesSection section = new ReportValuesSection(this.body);
							section.VerticalAnchor = (template.VerticalAnchor as ReportPanel).Sections[j];
							section.HorizontalAnchor = (template.HorizontalAnchor as ReportPanel).Sections[h];
							section.AnchorMode = AnchorModes.both;
							this.body.ValuesSections.Add(section);
						}
					}
				}
			}
		}

		// serialization...
		public string Serialize()
		{
			ILayoutWriter writer = null;
			switch(this.style)
			{
				case ReportLayoutStyle.Pivot:
					writer = new PivotLayoutWriter(this);
					break;
				case ReportLayoutStyle.ListBox:
					writer = new ListBoxLayoutWriter(this);
					break;
				case ReportLayoutStyle.Tabular:
					writer = new TableLayoutWriter(this);
					break;
			}
			if(writer == null)
			{
				writer = new LayoutWriter(this);
			}
			return writer.Serialize();
		}
	}
}
