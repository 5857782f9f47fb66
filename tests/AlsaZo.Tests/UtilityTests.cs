/*
 * Checks the formatters behind the progress texts: byte sizes shown in the largest unit reached,
 * and remaining time extrapolated from the elapsed milliseconds and the percent done.
 */
using AlsaZo.Utility;
using Xunit;

namespace AlsaZo.Tests
{
    /// <summary>
    /// The sizes and remaining times that the progress texts show.
    /// </summary>
    public class UtilityTests
    {
        [Theory]
        [InlineData(1048575L, "1,024.00 KB")]
        [InlineData(1572864L, "1.50 MB")]
        [InlineData(3221225472L, "3.00 GB")]
        public void MemorySize_TakesTheLargestUnitReached(long size, string expected)
        {
            MemorySizeUtility.Initialize("GB", "MB", "KB");
            Assert.Equal(expected, MemorySizeUtility.ToDisplayString(size));
        }

        [Theory]
        [InlineData(0, 5000, "")]
        [InlineData(50, 10000, "About 10 seconds left")]
        [InlineData(90, 9000, "About 1 second left")]
        [InlineData(20, 30000, "About 2 minutes 0 seconds left")]
        [InlineData(25, 1260000, "About 1 hour 3 minutes left")]
        public void RemainTime_EstimatesTheRestFromThePartDone(int percent, int elapsed, string expected)
        {
            RemainTimeUtility.Intialize("About {0} left", "hour", "hours", "minute", "minutes", "second", "seconds");
            Assert.Equal(expected, RemainTimeUtility.GetRemainTime(percent, elapsed));
        }
    }
}
