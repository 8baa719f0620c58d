namespace Prism.Core.GridServices.Appearance
{
	/// <summary>
	/// A border with one edge of its own for each side.
	/// </summary>
	public interface IBorder
	{
		IBorderEdge LeftEdge {get;set;}
		IBorderEdge RightEdge {get;set;}
		IBorderEdge TopEdge {get;set;}
		IBorderEdge BottomEdge {get;set;}
	}
}
