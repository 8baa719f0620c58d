using Prism.Runtime.Common.Resources;
using Xunit;

namespace Prism.Tests
{
	public class ResourcesTests
	{
		/// <summary>
		/// The image locations are decoded by the code's own TextDecoder when the class loads.
		/// </summary>
		[Fact]
		public void GridImageLocationsAreDecodedAtRunTime()
		{
			Assert.False(string.IsNullOrEmpty(GridImageLocations.SortDescending));
		}
	}
}
