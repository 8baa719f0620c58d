/*
 * Names the four sides a range can border, plus a Default choice.
 */
namespace Prism.Core.GridServices
{
	public enum AdjacentRange 
	{ 
		Left,
		Top, 
		Right, 
		Bottom,
		Default 
	}
}
