using System.Collections.Generic;
using Prism.Libraries.QuestionComposition.Data;
using Prism.Libraries.QuestionComposition.Data.Slicers;

namespace Prism.Core.GridServices
{
	/// <summary>
	/// A panel of the report body: a vertical panel lays its slicers out as rows, a horizontal
	/// one as columns. Its slicers live in its section.
	/// </summary>
	public class ReportPanel : ReportLayoutElement
	{
		protected ReportBody body;
		protected List<ReportSection> sections = new List<ReportSection>();
		protected int emptyWidth = 0;
		protected int emptyHeight = 0;
		protected int maximumDimensionCount = -1;
		protected bool visible = true;

		public ReportPanel(ReportBody body) : base(body)
		{
			this.body = body;
		}

		/// <param name="size">The size of the panel in the body.</param>
		public ReportPanel(ReportBody body, int size) : this(body)
		{
			this.size = size;
		}

		public Report Report
		{
			get
			{
				return this.body.Report;
			}
		}

		public List<ReportSection> Sections
		{
			get
			{
				return this.sections;
			}
		}

		/// <summary>
		/// The section that receives the records, the last one of the panel.
		/// </summary>
		public ReportSection CurrentSection
		{
			get
			{
				return (this.sections.Count > 0) ? this.sections[this.sections.Count - 1] : null;
			}
		}

		public bool Visible
		{
			get
			{
				return this.visible;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return this.sections.Count == 0;
			}
		}

		/// <summary>
		/// The width in pixels the panel takes while it holds no slicer.
		/// </summary>
		public int EmptyWidth
		{
			get
			{
				return this.emptyWidth;
			}
			set
			{
				this.emptyWidth = value;
			}
		}

		/// <summary>
		/// The height in pixels the panel takes while it holds no slicer.
		/// </summary>
		public int EmptyHeight
		{
			get
			{
				return this.emptyHeight;
			}
			set
			{
				this.emptyHeight = value;
			}
		}

		/// <summary>
		/// The number of dimensions the panel takes; -1 for no limit.
		/// </summary>
		public int MaximumDimensionCount
		{
			get
			{
				return this.maximumDimensionCount;
			}
			set
			{
				this.maximumDimensionCount = value;
			}
		}

		/// <summary>
		/// The width in cells: the section's, or the set width while the panel is empty.
		/// </summary>
		public override int Width
		{
			get
			{
				return (this.sections.Count > 0) ? this.sections[0].Width : base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// The height in cells: the section's, or the set height while the panel is empty.
		/// </summary>
		public override int Height
		{
			get
			{
				return (this.sections.Count > 0) ? this.sections[0].Height : base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		public bool ContainsDimensionality(IDimension dimension)
		{
			for (int i = 0; i < this.sections.Count; i++)
			{
				if (this.sections[i].ContainsDimensionality(dimension))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Adds the slicer after the panel's other slicers, opening the section on the first one.
		/// </summary>
		public void Add(ISlicer slicer)
		{
			if (this.sections.Count == 0)
			{
				ReportSection section = new ReportSection(this);
				section.Name = this.name;
				section.Direction = this.direction;
				this.sections.Add(section);
			}
			this.CurrentSection.AddSlicer(slicer);
		}

		/// <summary>
		/// Adds a slicer whose calculated members the query has loaded.
		/// </summary>
		public void LoadCalculations(ISlicer slicer)
		{
			this.Add(slicer);
		}

		/// <summary>
		/// Puts the new slicer before or after the existing slicer, in the existing slicer's
		/// section; the panel's last section takes it when no section holds the existing slicer.
		/// </summary>
		public void InsertSlicerIntoExistingSection(ISlicer newSlicer, ISlicer existingSlicer, SlicerInsertMode insertMode)
		{
			for (int i = 0; i < this.sections.Count; i++)
			{
				int index = this.sections[i].Slicers.IndexOf(existingSlicer);
				if (index != -1)
				{
					if (insertMode == SlicerInsertMode.After || insertMode == SlicerInsertMode.AfterMember)
					{
						index++;
					}
					this.sections[i].InsertSlicer(newSlicer, index);
					this.sections[i].AnalyzeSlicerHierarchy();
					return;
				}
			}
			this.Add(newSlicer);
		}

		/// <summary>
		/// Takes the slicer out of its section and drops a section left without slicers.
		/// </summary>
		internal void Remove(ISlicer slicer)
		{
			for (int i = this.sections.Count - 1; i >= 0; i--)
			{
				if (this.sections[i].Slicers.IndexOf(slicer) != -1)
				{
					this.sections[i].RemoveSlicer(slicer);
					if (this.sections[i].Slicers.Count == 0)
					{
						this.sections.RemoveAt(i);
					}
				}
			}
		}

		/// <summary>
		/// Drops every section, leaving the panel empty.
		/// </summary>
		internal void Clear()
		{
			this.sections.Clear();
		}

		/// <summary>
		/// Places the panel by its anchors and restarts its sections there, with no record placed
		/// yet. A panel anchored below
		/// another starts on that panel's last row, so the captions of its fields stand beside the
		/// innermost members of the other panel.
		/// </summary>
		public override void RestartLayout()
		{
			base.RestartLayout();
			IReportLayoutElement xAnchor = this.offset.XAnchor;
			IReportLayoutElement yAnchor = this.offset.YAnchor;
			this.location.X = this.offset.X + ((xAnchor != null) ? xAnchor.Location.X + xAnchor.Width : 0);
			this.location.Y = this.offset.Y + ((yAnchor != null) ? yAnchor.Location.Y + yAnchor.Height - 1 : 0);
			for (int i = 0; i < this.sections.Count; i++)
			{
				ReportSection section = this.sections[i];
				section.Direction = this.direction;
				section.Location.X = this.location.X;
				section.Location.Y = this.location.Y;
				section.RestartLayout();
				section.RecordValues.Clear();
			}
		}
	}
}
