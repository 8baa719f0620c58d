/*
 * Declares the keyed, ranked, styled format contract and a flag set for dimension criteria.
 */
namespace Prism.Core.GridServices.Appearance.Styles
{
	using System;

	public interface IFormat
	{
		string Key {get;}
		Style Style {get;set;}
		int Rank {get;set;}
	}
	
	[Flags]
	public enum DimensionCriteriasUsage
	{
		None=1, 
		Starting=2,
		Ending=4,
		Dimensions=8,
		All=64,
	}

}
