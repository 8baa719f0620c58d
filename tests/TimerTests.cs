using System.Threading;
using Prism.Runtime.Common.Win32;
using Xunit;

namespace Prism.Tests
{
	public class TimerTests
	{
		/// <summary>
		/// The report's timer measures a short sleep, and a keyed duration adds up over two runs
		/// (under Mono through the Kernel32 stand-in).
		/// </summary>
		[Fact]
		public void TimerMeasuresAndAccumulatesKeyedDurations()
		{
			HiPerfTimer timer = new HiPerfTimer();

			timer.Start();
			Thread.Sleep(20);
			timer.Stop();
			Assert.InRange(timer.Duration, 0.015, 5.0);

			timer.Start("refresh");
			Thread.Sleep(10);
			timer.Stop("first refresh", "refresh");
			double first = timer.Duration;
			timer.Start("refresh");
			Thread.Sleep(10);
			timer.Stop("second refresh", "refresh");

			Assert.True(first > 0);
			Assert.Equal(first + timer.Duration, (double)timer.DurationTable["refresh"], 9);
		}
	}
}
