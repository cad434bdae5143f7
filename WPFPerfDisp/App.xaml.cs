/*
 * Starts the WPF application on an STA thread: Main creates the App, points its startup URI at
 * Window1.xaml so that window opens first, then runs the message loop until shutdown.
 */
namespace WPFPerfDisp
{
    using System;
    using System.Windows;

    public class App : global::System.Windows.Application
    {
        
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }
        
        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [global::System.STAThreadAttribute()]
        public static void Main() {
            App app = new App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
