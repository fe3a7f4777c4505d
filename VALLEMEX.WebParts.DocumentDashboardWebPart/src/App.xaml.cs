using System.Windows;

namespace VALLEMEX.WebParts.DocumentDashboardWebPart
{
	public partial class App : Application
	{
		public App()
		{
			this.Startup += this.Application_Startup;
			InitializeComponent();
		}

		private void Application_Startup(object sender, StartupEventArgs e)
		{
			// TextBlockClickBehaviour and PopupUtils reach MainPage through this RootVisual.
			this.RootVisual = new LayoutRoot(e.InitParams);
		}
	}
}
