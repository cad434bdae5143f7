// Part of the stand-in for IIS (see start): runs Mono's FastCGI server in this process, after
// creating the "Memory" performance counter category that Mono lacks. Its "Available MBytes" is
// kept at MemAvailable of /proc/meminfo in megabytes, read afresh every second. Mono's custom
// categories live only in the process that made them, and all its AppDomains, ASP.NET's included,
// see them. Usage: mono IisHost.exe PATH/fastcgi-mono-server4.exe [its arguments]
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;

namespace IisHost
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            CounterCreationDataCollection counters = new CounterCreationDataCollection();
            counters.Add(new CounterCreationData("Available MBytes", "Free memory in megabytes",
                                                 PerformanceCounterType.NumberOfItems64));
            PerformanceCounterCategory.Create("Memory", "Memory of this machine",
                                              PerformanceCounterCategoryType.SingleInstance, counters);

            PerformanceCounter availableMBytes = new PerformanceCounter("Memory", "Available MBytes", false);
            using (new Timer(state => availableMBytes.RawValue = MemAvailableKB() / 1024, null, 0, 1000))
            {
                return AppDomain.CurrentDomain.ExecuteAssembly(args[0], args.Skip(1).ToArray());
            }
        }

        private static long MemAvailableKB()
        {
            // "MemAvailable:   12345678 kB"
            string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith("MemAvailable:"));
            return long.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1]);
        }
    }
}
