/*
 * Fetches one performance snapshot per button click and shows it on gauges and a text line. The
 * click starts an asynchronous GetPerfInfo on a new client bound to the address taken from
 * settings. m_bImInCall and the disabled button block a second request until
 * pC_GetPerfInfoCompleted runs. That handler releases the client, resets both, and then either
 * binds the returned PerfInfos and rescales the RAM gauge or shows the error text.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using WPFPerfDisp.RefPerfSvc;
using System.ServiceModel;

namespace WPFPerfDisp
{
    public partial class Window1 : Window
    {
        /// <summary>
        /// True from the start of a request until its completion handler runs or the start fails;
        /// StartGetPerfInfos does nothing while it is set.
        /// </summary>
        private bool m_bImInCall = false;
        private string m_strInitBKGColor;
        private string m_strLastErg;
        private string m_strWebBaseAddress;
        private EndpointAddress m_epaServiceAddress;

        public string InitBKGColor
        {
            get { return m_strInitBKGColor; }
            set { m_strInitBKGColor = value; }
        }

        public string LastErg
        {
            get { return m_strLastErg; }
            private set
            {
                m_strLastErg = value;
                // Every assignment also updates txtErg, so the status text always mirrors this
                // value.
                txtErg.Text = value;
            }
        }

        public string WebBaseAddress
        {
            get { return m_strWebBaseAddress; }
            set { m_strWebBaseAddress = value; }
        }

        public EndpointAddress ServiceAddress
        {
            get { return m_epaServiceAddress; }
            set { m_epaServiceAddress = value; }
        }

        public Window1()
        {
            InitializeComponent();
            // Read once here; later requests reuse this address unless ServiceAddress is replaced.
            m_epaServiceAddress = new EndpointAddress(WPFPerfDisp.Properties.Settings.Default.ServiceAddress);
        }

        private void btnTest_Click(object sender, RoutedEventArgs e)
        {
            StartGetPerfInfos();
        }

        private void StartGetPerfInfos()
        {
            // Call webservice
            if (!m_bImInCall)
            {
                m_bImInCall = true;
                try
                {
                    PerfSvcClient basicHttpClient = new PerfSvcClient(new BasicHttpBinding(), m_epaServiceAddress);
                    basicHttpClient.GetPerfInfoCompleted += new EventHandler<GetPerfInfoCompletedEventArgs>(pC_GetPerfInfoCompleted);
                    // Only starts the request: failures during the call surface in e.Error, while
                    // exceptions thrown here, such as when building the client, land in the catch.
                    basicHttpClient.GetPerfInfoAsync();
                    btnTest.IsEnabled = false;
                    LastErg = "Calling Service - please wait";
                }
                catch (Exception ex)
                {
                    LastErg = ex.Message;
                    btnTest.IsEnabled = true;
                    m_bImInCall = false;
                }
            }
        }

        private void pC_GetPerfInfoCompleted(object sender, GetPerfInfoCompletedEventArgs e)
        {
            // The client built for this request has answered; release its channel.
            ((PerfSvcClient)sender).Abort();
            m_bImInCall = false;
            btnTest.IsEnabled = true;
            // Reading e.Result would throw when Error is set, so the error path returns before
            // touching it.
            if (e.Error != null)
            {
                LayoutRoot.DataContext = null;
                LastErg = "Error: " + e.Error.Message;
                return;
            }
            PerfInfos oErg = e.Result;
            // Any other ErrMess, null included, is treated as a failure reported by the service,
            // and its text is shown.
            if (oErg.ErrMess == "OK")
            {
                LayoutRoot.DataContext = oErg;

                gauge_markerCPU.TooltipFormat = "CPU usage {0:F2} %";
                gauge_markerRAM.TooltipFormat = "RAM usage {0:F2} %";
                // Integer division throughout: with RamTotal 8000, ticks step 2000, red spans
                // 5334..8000, yellow 4000..5334 and green 0..4000; chained assignments run right
                // to left, so both targets in each chain get the same value.
                linearScaleRamUsed.MajorTickStep = oErg.RamTotal / 4;
                greenRange.Min = redRange.Min = yellowRange.Min = 0;
                redRange.Max = linearScaleRamUsed.Max = oErg.RamTotal;
                redRange.Min = yellowRange.Max = oErg.RamTotal - (oErg.RamTotal / 3);
                yellowRange.Min = greenRange.Max = oErg.RamTotal / 2;
                gauge_markerRAM.Value = oErg.RamUsedPercent;
                gauge_markerCPU.Value = oErg.CPUPercent;
                gauge_markerRAMUsed.Value = oErg.RamUsed;
                txtRAMUsed.Text = "RAM Used: " + oErg.RamUsed.ToString() + " MB";
                LastErg = string.Format("CPU: {0:0.00}% RAM - Total: {1}, Free: {2}, Used: {3} / {4:0.00}%", oErg.CPUPercent, oErg.RamTotal, oErg.RamFree, oErg.RamUsed, oErg.RamUsedPercent);
            }
            else
            {
                LayoutRoot.DataContext = null;
                LastErg = "Error: " + oErg.ErrMess;
            }
        }
    }
}
