/*
 * Starts the WPF application on an STA thread, naming Window1.xaml as the first window to open,
 * then runs the message loop.
 */
using System;
using System.Windows;

namespace AddNewRowToGenericListSample
{
    public class App : Application
    {
        /// <summary>
        /// InitializeComponent
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent()
        {
            this.StartupUri = new Uri("Window1.xaml", UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            App app = new App();
            // StartupUri must be set before Run, which opens that window.
            app.InitializeComponent();
            app.Run();
        }
    }
}
