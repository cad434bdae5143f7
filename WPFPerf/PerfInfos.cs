/*
 * Samples machine-wide CPU load and free memory through Windows performance counters, and total
 * memory through a WMI query, and exposes them as plain properties. Initialisation creates the
 * counters, takes a first CPU sample, waits half a second, and then takes a reading. Later reads
 * are throttled to one every two seconds. ErrMess also serves as state: "OK" means the readings
 * are valid, and any other text is the last exception message, which ToString returns in place of
 * the values. A cache flag turns the public Dispose into a no-op so that a shared instance
 * outlives its callers, and CleanUp clears that flag before disposing.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Management;
using System.Threading;

namespace WPFPerf
{
    public class PerfInfos : IDisposable
    {
        /// <summary>
        /// While true, the public Dispose returns at once, so only CleanUp can free the counters of
        /// a cached instance.
        /// </summary>
        private bool           m_bIamInCache;
        private PerformanceCounter m_pcCPUCounter = null;
        private PerformanceCounter m_pcRAMCounter = null;
        /// <summary>
        /// MinValue lets the first ReadCurValues call pass the two-second throttle.
        /// </summary>
        private DateTime           m_dtLastRead = DateTime.MinValue;

        public PerfInfos()
        {
            m_dtLastRead = DateTime.MinValue;
            ErrMess      = "OK";
        }

        /// <summary>
        /// With bInit true, a failed counter setup leaves its exception message in ErrMess and
        /// skips the first reading.
        /// </summary>
        public PerfInfos(bool bInit)
        {
            m_dtLastRead = DateTime.MinValue;
            ErrMess      = "OK";
            if (bInit)
            {
                if (InitCountersAndTotalRAM())
                    ReadCurValues();

            }
        }

        /// <summary>
        /// The cache flag is set before initialising, so Dispose calls are ignored from the start
        /// until CleanUp clears the flag.
        /// </summary>
        public PerfInfos(bool bInit, bool bImInCache)
        {
            m_bIamInCache = bImInCache;

            m_dtLastRead = DateTime.MinValue;
            ErrMess = "OK";
            if (bInit)
            {
                if (InitCountersAndTotalRAM())
                    ReadCurValues();

            }
        }

        /// <summary>
        /// Clears the cache flag first so the Dispose that follows actually frees the counters.
        /// Waits for a read in progress, so the counters are not freed under it.
        /// </summary>
        public void CleanUp()
        { 
            lock (this)
            {
                m_bIamInCache = false;
                Dispose();
            }
        }

        private bool InitCountersAndTotalRAM()
        {
            try
            {
                // The final true opens the counter read-only, and "_Total" covers all processors
                // together.
                m_pcCPUCounter = new PerformanceCounter("Processor", "% Processor Time", "_Total", true);
                m_pcRAMCounter = new PerformanceCounter("Memory", "Available MBytes", true);

                // call NextValue to get a first result
                m_pcCPUCounter.NextValue();
                ReadTotalRAM();

                // Wait a short period to get more valid process time...
                Thread.Sleep(500);
                return true;
            }
            catch (Exception e1)
            {
                ErrMess = e1.Message;
                // Leaves both counter fields null after a failure, which is the state
                // ReadCurValues tests for.
                FreeCounters();
                return false;
            }
        }

        private void ReadTotalRAM()
        {
            SelectQuery query =
            new SelectQuery("Win32_MemoryArray");
            
            
            ManagementObjectSearcher searcher = new
            ManagementObjectSearcher(query);
            
            
            ManagementObjectCollection results = searcher.Get();
            
            // Only the first Win32_MemoryArray instance is read, and First throws if the query
            // returns none.
            ManagementObject item = results.Cast<ManagementObject>().First();
            // Integer division: an EndingAddress of 8388607 gives 8191. A value beyond Int32 range
            // makes Parse throw, and the caller's catch records the message.
            RamTotal = Int32.Parse(item["EndingAddress"].ToString()) / 1024;
        }

        private void FreeCounters()
        {
            if (m_pcCPUCounter != null)
            {
                m_pcCPUCounter.Dispose();
                m_pcCPUCounter = null;
            }
            if (m_pcRAMCounter != null)
            {
                m_pcRAMCounter.Dispose();
                m_pcRAMCounter = null;
            }
        }

        public bool LockedReadCurValues()
        {
            // The shared cached object is read by concurrent requests; the lock keeps one call's
            // fields from mixing with another's, and CleanUp from freeing the counters mid-read.
            lock (this)
            {
                return ReadCurValues();
            }
        }
        /// <summary>
        /// Within two seconds of the last successful read, returns true and leaves the previous
        /// values in place.
        /// </summary>
        public bool ReadCurValues()
        {
            // The object is disposed after CleanUp or finalisation.
            if (m_bDisposed)
                throw new Exception("Object is disposed and no longer usable");

            // To have a timing that make sense, we should not read values too quickly
            if ((DateTime.Now - m_dtLastRead).TotalSeconds < 2.0)
                return true;
            // Counters are rebuilt only when none exist and ErrMess still reads "OK".
            if (ErrMess == "OK" && m_pcCPUCounter == null)
            {
                if (InitCountersAndTotalRAM() == false)
                    return false;   // error in reading values
            }

            // We enter here when OK or when previous error was OK.
            try
            {
                // RawValue of "Available MBytes" is the current free memory in megabytes, so no
                // second sample is needed.
                RamFree        = (int)m_pcRAMCounter.RawValue;
                // The cast to double avoids integer division. With RamTotal 8191 and RamFree 2048,
                // this gives 6143 / 8191 * 100 ≈ 75.0. A RamTotal of 0 gives NaN or infinity
                // rather than an exception.
                RamUsedPercent = (double)(RamTotal - RamFree) / RamTotal * 100.0;
                RamUsed        = RamTotal - RamFree;
                // Returns the load averaged since the previous NextValue call on this counter.
                CPUPercent     = m_pcCPUCounter.NextValue();
                ErrMess        = "OK";
                // Set only on success, so a failed read is not throttled and can be retried at
                // once.
                m_dtLastRead   = DateTime.Now;
                return true;
            }
            catch(Exception e1)
            {
                // Tag the error for following calls
                ErrMess = e1.Message;
                return false;
            }
        }

        public double CPUPercent
        {
            get { return m_dCPUPercent; }
            set { m_dCPUPercent = value; }
        }
        private double m_dCPUPercent  = 0.0;

        public double RamUsedPercent
        {
            get { return m_dRamUsedPercent; }
            set { m_dRamUsedPercent = value; }
        }
        private double m_dRamUsedPercent = 0.0;

        public int RamTotal
        {
            get { return m_nRamTotal; }
            set { m_nRamTotal = value; }
        }
        private int m_nRamTotal = 0;

        public int RamFree
        {
            get { return m_nRamFree; }
            set { m_nRamFree = value; }
        }
        private int m_nRamFree = 0;

        public int RamUsed
        {
            get { return m_nRamUsed; }
            set { m_nRamUsed = value; }
        }
        private int m_nRamUsed = 0;

        public String ErrMess
        {
            get { return m_strErrMess; }
            set { m_strErrMess = value; }
        }
        private String m_strErrMess = null;


        /// <summary>
        /// While an error is recorded, the error text replaces every reading.
        /// </summary>
        public override string ToString()
        {
            if (ErrMess != "OK")
                return ErrMess;
            return string.Format("CPU: {0:0.00}% RAM - Total: {1}, Free: {2}, Used: {3} / {4:0.00}%"
                               , CPUPercent, RamTotal, RamFree, RamUsed, RamUsedPercent);
        }


        private bool m_bDisposed = false;

        /// <summary>
        /// Ignored for cached instances; otherwise frees the counters and skips the finaliser.
        /// </summary>
        public void Dispose()
        {
            if (m_bIamInCache)
                return;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Both the Dispose and finaliser paths free the counters, and m_bDisposed makes any later
        /// call do nothing.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!m_bDisposed)
            {
                if (disposing)
                {
                }
                FreeCounters();
                m_bDisposed = true;
            }
        }

        ~PerfInfos() 
        {
            Dispose(false);
        }
    }
}
