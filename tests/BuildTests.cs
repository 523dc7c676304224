using Lanravia.Models;
using Xunit;

namespace Lanravia.Analytics.Tests
{
    public class BuildTests
    {
        [Fact]
        public void ConfigCloneIsACopy()
        {
            var config = new VisitAnalyticsConfig { SaveDays = 7 };
            var copy = config.Clone();
            copy.SaveDays = 9;
            Assert.Equal(7, config.SaveDays);
        }
    }
}
