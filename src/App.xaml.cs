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
            this.StartupUri = new System.Uri("Window1.xaml", System.UriKind.Relative);
        }

        /// <summary>
        /// Application Entry Point.
        /// </summary>
        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        [System.STAThreadAttribute()]
        public static void Main()
        {
            AddNewRowToGenericListSample.App app = new AddNewRowToGenericListSample.App();
            app.InitializeComponent();
            app.Run();
        }
    }
}
