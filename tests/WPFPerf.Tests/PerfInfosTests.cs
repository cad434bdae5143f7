/*
 * Builds PerfInfos directly, or through PerfSvc, and checks its life in the ASP.NET cache under
 * the key "PerfInf". The tests cover repeated reads, a Dispose that is held off until the cache's
 * removal callback runs, removal while a read holds the instance's lock, and the text that
 * ToString gives.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Web;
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

            // The second read comes right after construction, well inside two seconds. It must
            // return true and leave both CPUPercent and the text unchanged.
            Assert.True(info.ReadCurValues());
            Assert.Equal(cpu, info.CPUPercent);
            Assert.Equal(text, info.ToString());
        }

        [Fact]
        public void ACachedInstanceIgnoresDisposeUntilTheCacheRemovesIt()
        {
            PerfInfos info = new PerfInfos(true, true);
            // For an instance built with both arguments true, this Dispose has no effect, so the
            // read after it still succeeds.
            info.Dispose();
            Assert.True(info.ReadCurValues());

            // Only the cache's removal callback frees the instance. After that, ReadCurValues
            // throws a plain Exception with this exact message.
            PerfSvc.RemovedCallback("PerfInf", info, CacheItemRemovedReason.Expired);
            Exception error = Assert.Throws<Exception>(() => info.ReadCurValues());
            Assert.Equal("Object is disposed and no longer usable", error.Message);
        }

        [Fact]
        public void TheCacheFreesAnInstanceOnlyAfterTheReadInProgress()
        {
            PerfInfos info = new PerfInfos(true, true);
            Thread removal = new Thread(() => PerfSvc.RemovedCallback("PerfInf", info, CacheItemRemovedReason.Expired));
            // Holds the lock that a request's LockedReadCurValues holds while it reads.
            lock (info)
            {
                removal.Start();
                // The 200 ms wait lets the removal thread start and block on the lock. The read
                // inside the lock must still succeed, which shows the removal hasn't freed the
                // instance yet.
                removal.Join(200);
                Assert.True(info.ReadCurValues());
            }
            // Once the lock is released, the removal finishes and the instance becomes unusable.
            removal.Join();
            Assert.Throws<Exception>(() => info.ReadCurValues());
        }

        [Fact]
        public void ConcurrentFirstCallsShareOneCachedInstance()
        {
            // With the key removed, both calls find the cache empty and race to create the
            // instance. Assert.Same then shows that only one instance was stored and returned to
            // both.
            HttpRuntime.Cache.Remove("PerfInf");
            Task<PerfInfos> first = Task.Run(() => new PerfSvc().GetPerfInfo());
            Task<PerfInfos> second = Task.Run(() => new PerfSvc().GetPerfInfo());

            Assert.Same(first.Result, second.Result);
            Assert.Same(first.Result, HttpRuntime.Cache["PerfInf"]);
        }

        [Fact]
        public void AnErrorMessageReplacesTheFigures()
        {
            PerfInfos info = new PerfInfos { ErrMess = "No Cache" };
            Assert.Equal("No Cache", info.ToString());
        }
    }
}
