/*
 * Declares the enumerations shared across grid services. Members of the Flags enums
 * (CellPositions, RangeTypes, RangeFormatModification) each take a distinct bit, except the zero
 * None and the named combinations, so they combine with | and test with &. The other enums name
 * single choices, several with an explicit underlying type such as short or ulong.
 */
namespace Prism.Core.GridServices
{
	using System;

	#region    Enums
	#region    MatrixIteratorWriterMode
	public enum MatrixIteratorWriterMode
	{
		All,
		Values,
		Members
	}
	#endregion
	#region    MemberRangeChange
	public enum MemberRangeChange : int
	{
		PotentialChildren,
		IsVisible,
		IsAggregate,
		Formatting,
		/// <summary>
		/// The members before All take the implicit values 0 to 3, while All is set apart at 100.
		/// </summary>
		All=100
	}
	#endregion
	#region    ReportMergeState
	public enum ReportMergeState : short
	{
		Start, 
		Iterator,
		IteratorReader,
		Reader,
		CreateMemberRanges,
		ReaderFinished, 
		IteratorFinished,
		Finished,
	}
	#endregion
	#region    ReportMergeAction
	public enum ReportMergeAction : short
	{
		Drill,
		Insert
	}
	#endregion
	#region    RangeSelectionMode
	public enum RangeSelectionMode
	{
		Default ,
		SpannedMembersOnly,
		SpannedValuesOnly,
		MembersAndSpannedValues,
		MembersAndSpannedMember,
		MembersSpannedMembersAndValues,
		SpannedMembersSpannedValues,
		SpecificMembersOnly,
		SpecificValuesOnly,
		SpecificMembersSpecificValues,
		HeaderRanges
	}
	#endregion
	#region    CellPositions
	[Flags]
	public enum CellPositions : short
	{
		Top		= 1,
		Bottom	= 2,
		Left	= 4,
		Right	= 8,
		Middle	= 16,
		Center	= 32,
		/// <summary>
		/// None is 0, the value of an unset field. Each combined member adds one of Left, Center or
		/// Right to one of Top, Middle or Bottom. For example, RightBottom = 8 + 2 = 10, which
		/// equals Right | Bottom because the bits don't overlap.
		/// </summary>
		None=0,
		LeftMiddle	= Left+Middle,
		LeftTop	= Left+Top,
		LeftBottom 	= Left+Bottom,
		CenterMiddle	= Center+Middle,
		CenterTop	= Center+Top,
		CenterBottom	= Center+Bottom,
		RightMiddle	= Right+Middle,
		RightTop	= Right+Top,
		RightBottom	= Right+Bottom,
	}
	#endregion
	#region    CellPositionsMode
	public enum CellPositionsMode : short
	{
		/// <summary>
		/// Numbering starts at 1, so the default value 0 matches no named member.
		/// </summary>
		Default	= 1,
		Drag	= 2,
		Span	= 3
	}
	#endregion
	#region    RangeTypes
	[Flags]
	public enum RangeTypes : ulong
	{
		Members					= 1,
		Values					= 2,
		Fields					= 4,
		Levels					= 8,
		Dimension				= 16,
		Custom					= 32,
		VerticalMembers			= 64,
		HorizontalMembers		= 128,
		CalculatedMembers		= 256,
		CalculatedMeasures		= 512,
		Measures                = 1024,
		Smart					= 2048,
		Header					= 4096,
		Body					= 8192,
		None					= 0
	}
	#endregion
	#region    CellEdge
	public enum CellEdge : int
	{
		None,
		Left,
		Right,
		Top,
		Bottom
	}
	#endregion
    #region    ReportExecutionSummary
	public enum ReportExecutionSummary : short
	{
		RefreshFromCache,
		/// <summary>
		/// RefreshFromReader is set to 2, so the following members count on as ReportEmpty = 3,
		/// ReportOutOfSync = 4 and Successful = 5, and the value 1 is unnamed.
		/// </summary>
		RefreshFromReader=2,
		ReportEmpty,
		ReportOutOfSync,
		Successful,
	}
    #endregion
	#region    RangeFormatModification
	[Flags]
	public enum RangeFormatModification : short
	{
		None=0,
		FontName=0x1,
		FontSize=0x2,
		FontStyle=0x4,
		ForeColor=0x8,
		BackColor=0x10,
		Alignment=0x20,
		Borders=0x40,
		Mask=0x80,
		Grouping=0x100,
		BorderColor=0x200,
		Any=0x400
	}
	#endregion
    #region    DimensionRangeType
	public enum DimensionRangeType : short
	{
		Symetric,
		Asymetric,
	}
    #endregion
    #region    DimensionRangeStyle
	public enum DimensionRangeStyle : short
	{
		Compact,
		Outline
	}
    #endregion
    #region    AnchorModes
	public enum AnchorModes : int
	{
		/// <summary>
		/// both is implicit after horizontalOnly = 1, so it is 2.
		/// </summary>
		verticalOnly=0,
		horizontalOnly=1,
		both,
	}
	#endregion
    #region    FixedAnchor
	public enum FixedAnchor : int
	{
		horizontal=0,
		vertical=1,
	}
	#endregion
    #region    GridSelectionStrategyMode
	public enum GridSelectionStrategyMode : int
	{
		/// <summary>
		/// None is 4 rather than 0, so a default-initialized field reads as Members.
		/// </summary>
		Members = 0,
		Fields = 1,
		Values = 2,
		All = 3,
		None = 4
	}
	#endregion
    #region    GridStatusMessage
	public enum GridStatusMessage : int
	{
		None,
		Refresh,
		QueryRunningOnServer,
		ProcessingQueryResults,
		SortingResults,
		FilteringResults
	}
	#endregion
	#region    ReportLayoutStyle
	public enum ReportLayoutStyle : int
	{
		Custom=0,
		Pivot=1,
		Tabular=2,
		Section=3,
		Card=4,
		ListBox=5
	}
	#endregion
    #region    LayoutDirection
	public enum LayoutDirection : int
	{
		none=0,
		vertical=1,
		horizontal=2
	}
	#endregion
    #region    AutoTotalFormula
	public enum AutoTotalFormula : short
	{
		Sum,
		Avg,
		Count,
		Max,
		Min,
		Custom
	}
	#endregion
    #region    HeaderType
	public enum HeaderType : int
	{
		Row,
		Column
	}
	#endregion
    #region    SlicerInsertMode
	public enum SlicerInsertMode : int
	{
		None,
		Before,
		After,
		Replace,
		BeforeMember,
		AfterMember,
		ReplaceMember
	}
	#endregion
    #region    FieldRangeTypes
	public enum FieldRangeType : int
	{
		dimension,
		level,
		slicer,
		empty
	}
	#endregion
    #region    BarType
	public enum BarType : short
	{
		Normal=0,
		ProgressBar=1,
		Star=2,
		Gant=3,
		Circle=4,
		Square=5,
		Image=6
	}
	#endregion
	#region    BarStyle
	public enum BarStyle : int
	{
		Normal,
		Cylinder,
		DoubleCylinder,
		TopLeftLight,
		FrameBorder,
		Solid,
		SemiTransparent
	}
	#endregion
	#endregion
}
