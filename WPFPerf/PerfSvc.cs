/*
 * WCF service whose two operations return the same performance sample, one as text and one as the
 * object. Both share a single PerfInfos kept in the ASP.NET cache under "PerfInf" with a fixed
 * twenty-minute lifetime. When the entry leaves the cache, its callback releases the counters, and
 * the next call builds a new instance.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Activation;
using System.Web;
using System.Web.Caching;

namespace WPFPerf
{
    [ServiceContract(Namespace = "http://test.SLServer.Perf")]
    [AspNetCompatibilityRequirements(RequirementsMode=AspNetCompatibilityRequirementsMode.Allowed)]
    public class PerfSvc
    {
        private static readonly object s_oCacheLock = new object();

        [OperationContract]
        public string GetPerfString()
        {
            return GetCachedPerfInfo().ToString();
        }

        [OperationContract]
        public PerfInfos GetPerfInfo()
        {
            return GetCachedPerfInfo();
        }

        static PerfInfos GetCachedPerfInfo()
        {
            PerfInfos aPerfInfos;
            Cache     aCache;

            aCache = HttpRuntime.Cache;

            // Without a cache, an uninitialised object carries "No Cache", which its ToString then
            // returns.
            if (aCache == null)
            {
                aPerfInfos    = new PerfInfos();
                aPerfInfos.ErrMess = "No Cache";
                return aPerfInfos;
            }

            // One request at a time looks up and builds the instance, so concurrent first calls
            // share one rather than each caching its own over the other's.
            lock (s_oCacheLock)
            {
                aPerfInfos = aCache["PerfInf"] as PerfInfos;

                if (aPerfInfos == null)
                {
                    // Building the instance blocks for about half a second while the cache lock is
                    // held.
                    aPerfInfos = new PerfInfos(true, true);
                    // Absolute expiry twenty minutes from insertion; reads do not extend it.
                    aCache.Insert("PerfInf", aPerfInfos, null, DateTime.Now.AddMinutes(20), Cache.NoSlidingExpiration, CacheItemPriority.Normal, new CacheItemRemovedCallback(RemovedCallback));
                }
            }
            // Runs outside the cache lock, since the instance's own lock serialises reads. The
            // result is ignored, and failures show up through ErrMess.
            aPerfInfos.LockedReadCurValues();

            return aPerfInfos;
        }


        /// <summary>
        /// Runs for any removal reason, including expiry and replacement.
        /// </summary>
        public static void RemovedCallback(String strKey,
                                           Object oValue,
                                           CacheItemRemovedReason reason)
        {
            // we have to cleanup the resource as we created it specifically for Cache
            PerfInfos aPerfInfos = oValue as PerfInfos;
            if (aPerfInfos != null)
                aPerfInfos.CleanUp();
        }

    }
}
