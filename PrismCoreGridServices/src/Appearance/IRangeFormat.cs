/*
 * Defines the contract for a format tied to a span of the grid. It extends IFormat with ordering
 * and cloning, and exposes the range's start and end, kind, participating ranges, style and
 * modification flags.
 */
namespace Prism.Core.GridServices.Appearance
{
	using System;
	
	using Prism.Core.GridServices;
	using Prism.Core.GridServices.Appearance.Styles;
	using Prism.Core.GridServices.Matrix;

	public interface IRangeFormat: IFormat , IComparable
	{
		MatrixRangeCollection ParticipatingRanges { get; set;}

		bool IsSpanned {get;}
		bool IsGeneratedBySmartFormat {get;set;}
		string Start {get;}
		string End {get;}
		RangeTypes Type {get;}
		bool IsDefaultFormat {get;}

		string PartialKey{get;}
		object Clone();
		Style Style {get;set;}
		RangeFormatModification Modifications{get; set;}
		RangeSelectionMode AppliedRangeSelectionMode{get; set;}
	}
}
