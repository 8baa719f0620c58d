/*
 * Named report element that refers to a parent of the same type.
 */
namespace Prism.Core.GridServices
{
  public interface IReportElement
  {
    string Name {get; set;}
    IReportElement Parent { get; set;}
  }
}
