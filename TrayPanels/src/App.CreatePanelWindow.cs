/*
 * Builds a PanelWindow for one ColPanels slot from its configuration record: title, icon, page and
 * user-button URLs, target screen, size, position and window flags. The window is returned without
 * being shown.
 */
using System;
using System.Media;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Runtime.ExceptionServices;
using H.NotifyIcon;
using ZenviVia;
using TrayPanels.PluginContracts;
using IO = System.IO;
using WPF = System.Windows;

namespace TrayPanels
{
	public partial class App : System.Windows.Application
	{
		public PanelWindow CreatePanelWindow(int panelIndex)
		{
			// panelIndex picks the slot in ColPanels and is stored on the window, while that
			// slot's Index picks the record in ConfigApp.Global.Panels.
			int indexValue = ColPanels[panelIndex].Index;

			PanelWindow panel = new PanelWindow();

			panel.PanelIndex = panelIndex;

			panel.Title = ConfigApp.Global.Panels[indexValue].Name;
			panel.Icon = Utils.GetIconFile(ConfigApp.Global.Panels[indexValue].Icon);

			// new Uri throws if the configured URL is null, empty or not absolute.
			panel.PanelURL = new Uri(ConfigApp.Global.Panels[indexValue].URL);
			// The panel loads its page in the app's shared session, which NavigateURL also uses.
			panel.webControl.WebSession = AppWebSession;
			panel.webControl.Source = panel.PanelURL;
			panel.UserButtonToolTip = ConfigApp.Global.Panels[indexValue].UserButtonName;
			panel.UserButtonURL = new Uri(ConfigApp.Global.Panels[indexValue].UserButtonURL);
			panel.UserButtonURLBackground = ConfigApp.Global.Panels[indexValue].NavigateBackground;

			int screenIndex = ConfigApp.Global.Panels[indexValue].Screen;
			// A screen index of -1, or 2 with two screens, falls back to the primary working area;
			// workingScreen is a shared field overwritten on each call.
			if (screenIndex >= 0 && screenIndex < screens.Length)
				workingScreen = screens[screenIndex].WorkingArea;
			else
				workingScreen = primaryScreen;
			panel.WorkingScreen = workingScreen;

			// Size and position depend on the working area resolved above.
			panel.Height = GetPanelHeight(indexValue, workingScreen);
			panel.Width = GetPanelWidth(indexValue, workingScreen);
			var panelPosition = GetPanelPosition(indexValue, workingScreen);
			panel.Left = panelPosition.X;
			panel.Top = panelPosition.Y;

			panel.PanelIsPinned = ConfigApp.Global.Panels[indexValue].Pinned;
			panel.PanelIsTopmost = ConfigApp.Global.Panels[indexValue].Topmost;
			panel.PanelIsLocked = ConfigApp.Global.Panels[indexValue].Locked;
			panel.PanelIsMaximized = ConfigApp.Global.Panels[indexValue].Maximized;
			panel.PanelShowInTaskbar = ConfigApp.Global.Panels[indexValue].ShowInTaskbar;

			return panel;
		}
	}
}
