using Keysight.Wfe.Resources;
using Xunit;

namespace Keysight.Wfe.Tests
{
	public class ResourceLocatorTests
	{
		[Fact]
		public void GetStringWithEmptyKeyGivesNull()
		{
			// The failure is logged through ReleaseTrace under eApplication/eFailAction.
			Assert.Null(ResourceLocator.GetString(""));
			Assert.Null(ResourceLocator.GetString(null));
		}
	}
}
