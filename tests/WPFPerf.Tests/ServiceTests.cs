/*
 * Starts the web application once for the whole test class, by running bash stubs/iis/start on a
 * spare port. It waits until Default.aspx answers and stops the application with SIGTERM at the
 * end. The tests call the service through the same proxy that ClientTests builds, and compare its
 * memory figures with /proc/meminfo read at test time.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using WPFPerfDisp.RefPerfSvc;
using Xunit;

namespace WPFPerf.Tests
{
    /// <summary>
    /// The web application served by stubs/iis/start on a spare port, stopped as a user would.
    /// </summary>
    public class ServiceFixture : IDisposable
    {
        public readonly int Port = ClientTests.SparePort();
        private readonly Process m_server;

        public ServiceFixture()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            // Climbs from the folder of the test binaries until it finds the folder holding
            // stubs/iis/start, so the script runs from the folder it expects.
            while (!File.Exists(Path.Combine(root, "stubs/iis/start")))
                root = Path.GetDirectoryName(root);
            m_server = Process.Start(new ProcessStartInfo("bash", "stubs/iis/start " + Port) { WorkingDirectory = root, UseShellExecute = false });

            // The first request compiles the page and takes some seconds.
            for (int attempt = 0; attempt < 120 && !m_server.HasExited; attempt++)
            {
                // Makes up to 120 tries, one second apart, and stops early if the server process
                // exits. A WebException means the page isn't being served yet.
                try
                {
                    DefaultPage();
                    return;
                }
                catch (WebException)
                {
                    Thread.Sleep(1000);
                }
            }
            // A fixture whose constructor throws is never handed back, so nothing else would stop
            // the process. The fixture therefore stops it here before reporting the failure.
            Dispose();
            throw new Exception("stubs/iis/start did not serve Default.aspx");
        }

        public string DefaultPage()
        {
            using (WebClient client = new WebClient())
                return client.DownloadString("http://localhost:" + Port + "/Default.aspx");
        }

        public void Dispose()
        {
            // Sends SIGTERM to the bash process, as a user stopping it would. The second wait
            // makes sure the process has ended before Dispose returns.
            Process.Start("kill", "-TERM " + m_server.Id).WaitForExit();
            m_server.WaitForExit();
        }
    }

    public class ServiceTests : IClassFixture<ServiceFixture>
    {
        private readonly ServiceFixture m_service;

        public ServiceTests(ServiceFixture service)
        {
            m_service = service;
        }

        private static long MeminfoKB(string name)
        {
            string line = File.ReadLines("/proc/meminfo").First(l => l.StartsWith(name + ":"));
            // Takes the first run of digits on the line, which is the figure in kB; for example,
            // 16318800 from "MemTotal:       16318800 kB".
            return long.Parse(Regex.Match(line, @"\d+").Value);
        }

        [Fact]
        public async Task GetPerfInfoAnswersThisMachinesFigures()
        {
            var done = new TaskCompletionSource<GetPerfInfoCompletedEventArgs>();
            PerfSvcClient client = ClientTests.Client(m_service.Port);
            client.GetPerfInfoCompleted += (s, e) => done.TrySetResult(e);
            client.GetPerfInfoAsync();
            var info = (await done.Task).Result;

            Assert.Equal("OK", info.ErrMess);
            // RamTotal is expected to be the last kilobyte address divided by 1024 in integer
            // arithmetic. For example, a MemTotal of 16318800 gives 16318799 / 1024 = 15936.
            Assert.Equal((int)((MeminfoKB("MemTotal") - 1) / 1024), info.RamTotal);
            long availableMB = MeminfoKB("MemAvailable") / 1024;
            // The server's counter is refreshed once a second and memory shifts between the two
            // reads, so free RAM is only required to be within 512 MB of MemAvailable in
            // megabytes.
            Assert.InRange(info.RamFree, availableMB - 512, availableMB + 512);
            Assert.Equal(info.RamTotal - info.RamFree, info.RamUsed);
            // Both values are rounded to six decimal places before being compared. For example, a
            // RamUsed of 4000 with a RamTotal of 15936 must give about 25.100402.
            Assert.Equal(100.0 * info.RamUsed / info.RamTotal, info.RamUsedPercent, 6);
            // Mono's own CPU counter, sampled on an idle machine, now and then comes out a hair
            // below 0 (seen: -0.07), so a point of slack is left at each end.
            Assert.InRange(info.CPUPercent, -1.0, 101.0);
        }

        [Fact]
        public async Task GetPerfStringAnswersTheFiguresAsText()
        {
            var done = new TaskCompletionSource<GetPerfStringCompletedEventArgs>();
            PerfSvcClient client = ClientTests.Client(m_service.Port);
            client.GetPerfStringCompleted += (s, e) => done.TrySetResult(e);
            client.GetPerfStringAsync();
            string text = (await done.Task).Result;

            // CPU may be slightly negative, as noted above, and both percentages carry two
            // decimals. The group captures Total so it can be compared with /proc/meminfo.
            Match match = Regex.Match(text, @"^CPU: -?\d+\.\d\d% RAM - Total: (\d+), Free: \d+, Used: \d+ / \d+\.\d\d%$");
            Assert.True(match.Success, text);
            Assert.Equal(((MeminfoKB("MemTotal") - 1) / 1024).ToString(), match.Groups[1].Value);
        }

        [Fact]
        public void DefaultPageAnswersWithItsForm()
        {
            // Finding the form's id in the answer shows that Default.aspx itself was rendered.
            Assert.Contains("id=\"form1\"", m_service.DefaultPage());
        }
    }
}
