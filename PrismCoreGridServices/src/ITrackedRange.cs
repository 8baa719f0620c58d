/*
 * Exposes a settable System.Drawing starting point for a tracked range.
 */
namespace Prism.Core.GridServices
{
    using System.Drawing;

    public interface ITrackedRange
    {
        Point StartingPoint {get; set;}
    }
}
