/*
 * Works out how wide a configured tray panel is on a given screen, falling back to the full screen
 * width for any unrecognised width type.
 */
using System.Windows;
using System.Windows.Forms;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Windows.Controls.Primitives;
using H.NotifyIcon;
using ZenviVia.Json.JsonNETConfig;
using Awesomium.Core;
using System.Windows.Shell;
using System.Media;

namespace TrayPanels
{
	/// <summary>
	/// Логика взаимодействия для App.xaml
	/// </summary>
	public partial class App : System.Windows.Application
	{
		private double GetPanelWidth(int panelIndex, System.Drawing.Rectangle screen)
		{
			double w = screen.Width;
			if (ConfigApp.Global.Panels[panelIndex].WidthType == "px")
				w = ConfigApp.Global.Panels[panelIndex].Width;
			// Percent widths scale the screen width: 50 on a 1920-pixel screen gives 960.
			if (ConfigApp.Global.Panels[panelIndex].WidthType == "%")
				w = screen.Width * ConfigApp.Global.Panels[panelIndex].Width / 100;
			if (w < minPanelWidth)
				w = minPanelWidth;
			// This upper clamp runs last, so it overrides minPanelWidth when the screen is
			// narrower.
			if (w > screen.Width)
				w = screen.Width;
			return w;
		}
	}
}
