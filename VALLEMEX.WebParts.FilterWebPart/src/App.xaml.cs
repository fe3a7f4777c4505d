/*
 * Builds the Filter plug-in at startup by passing the host's init parameters to a new LayoutRoot,
 * which becomes the root visual.
 */
using System;
using System.Windows;

namespace VALLEMEX.WebParts.FilterWebPart
{
    public partial class App : Application
    {
        public App()
        {
            this.Startup += this.Application_Startup;
            this.InitializeComponent();
        }

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            this.RootVisual = new LayoutRoot(e.InitParams);
        }
    }
}
