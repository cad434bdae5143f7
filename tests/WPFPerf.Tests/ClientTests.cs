/*
 * Checks how the client's service proxy behaves when nothing answers on its port, and supplies the
 * free-port and proxy helpers that ServiceTests reuses. Both asynchronous calls must finish
 * through their completed events, each carrying an EndpointNotFoundException.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using System.Threading.Tasks;
using WPFPerfDisp.RefPerfSvc;
using Xunit;

namespace WPFPerf.Tests
{
    public class ClientTests
    {
        /// <summary>
        /// A loopback port that was free a moment ago.
        /// </summary>
        internal static int SparePort()
        {
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            // Stopping the listener frees the port for the caller. Another process could take it
            // in the meantime, so the port is only known to have been free.
            listener.Stop();
            return port;
        }

        /// <summary>
        /// The client's proxy as Window1 builds it.
        /// </summary>
        internal static PerfSvcClient Client(int port)
        {
            return new PerfSvcClient(new BasicHttpBinding(), new EndpointAddress("http://localhost:" + port + "/PerfSvc.svc"));
        }

        [Fact]
        public async Task CallsToAPortWhereNothingListensCompleteWithError()
        {
            int port = SparePort();

            // Each completed event is turned into a task so that the test can await it.
            // TrySetResult ignores any later raising of the event.
            var info = new TaskCompletionSource<GetPerfInfoCompletedEventArgs>();
            PerfSvcClient infoClient = Client(port);
            infoClient.GetPerfInfoCompleted += (s, e) => info.TrySetResult(e);
            infoClient.GetPerfInfoAsync();

            var text = new TaskCompletionSource<GetPerfStringCompletedEventArgs>();
            PerfSvcClient textClient = Client(port);
            textClient.GetPerfStringCompleted += (s, e) => text.TrySetResult(e);
            textClient.GetPerfStringAsync();

            GetPerfInfoCompletedEventArgs infoArgs = await info.Task;
            GetPerfStringCompletedEventArgs textArgs = await text.Task;
            Assert.IsType<EndpointNotFoundException>(infoArgs.Error);
            Assert.IsType<EndpointNotFoundException>(textArgs.Error);
            // ThrowsAny accepts any exception type. The test only requires that Result can't be
            // read once Error is set.
            Assert.ThrowsAny<Exception>(() => infoArgs.Result);
            Assert.ThrowsAny<Exception>(() => textArgs.Result);
        }
    }
}
