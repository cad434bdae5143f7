using System;
using System.Web.Caching;
using Xunit;

namespace WPFPerf.Tests
{
    public class PerfInfosTests
    {
        [Fact]
        public void ASecondReadWithinTwoSecondsKeepsTheFigures()
        {
            PerfInfos info = new PerfInfos(true);
            double cpu = info.CPUPercent;
            string text = info.ToString();

            Assert.True(info.ReadCurValues());
            Assert.Equal(cpu, info.CPUPercent);
            Assert.Equal(text, info.ToString());
        }

        [Fact]
        public void ACachedInstanceIgnoresDisposeUntilTheCacheRemovesIt()
        {
            PerfInfos info = new PerfInfos(true, true);
            info.Dispose();
            Assert.True(info.ReadCurValues());

            PerfSvc.RemovedCallback("PerfInf", info, CacheItemRemovedReason.Expired);
            Exception error = Assert.Throws<Exception>(() => info.ReadCurValues());
            Assert.Equal("Object is disposed and no longer usable", error.Message);
        }

        [Fact]
        public void AnErrorMessageReplacesTheFigures()
        {
            PerfInfos info = new PerfInfos { ErrMess = "No Cache" };
            Assert.Equal("No Cache", info.ToString());
        }
    }
}
