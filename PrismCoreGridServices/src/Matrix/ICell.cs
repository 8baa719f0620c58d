/*
 * Cell contract with a rectangle, buffered image, int generation and key generation;
 * IFormattedCell adds a style and a displayed text position.
 */
namespace Prism.Core.GridServices.Matrix
{
    using System.Drawing;

	/// <summary>
	/// ICell interface.
	/// </summary>
	public interface ICell
	{
        Rectangle GetRectangle();
		Image BufferedBitmap {get;set;}
        int Generation {get;set;}
		string GenerateKey();
	}
	
	public interface IFormattedCell : ICell
    {
		Style Style {get;set;}
		Point DisplayedTextPosition{get; set;}
    }
}
