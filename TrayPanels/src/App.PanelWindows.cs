/*
 * Closes the app's panel windows and works out a panel's height from its config, both by panel
 * index.
 */
using System.Windows;
using H.NotifyIcon;
using ZenviVia;
using TrayPanels.PluginContracts;

namespace TrayPanels
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public bool CloseAllPanels()
        {
            var anyPanelClosed = false;
            if (ListPanelsWindows.Count > 0)
            {
                for (var i = 0; i < ListPanelsWindows.Count; i++)
                {
                    if (ListPanelsWindows[i] != null)
                    {
                        ListPanelsWindows[i].Close();
                        // The slot is set to null rather than removed, so the list keeps its
                        // length and later indices still match their panels.
                        ListPanelsWindows[i] = null;
                        anyPanelClosed = true;
                    }
                }
            }

            // Returns false when the list is empty or every slot was already null.
            return anyPanelClosed;
        }

        double GetPanelHeight(int panelIndex, System.Drawing.Rectangle screen)
        {
            // Any height type other than "px" or "%" keeps the full screen height.
            double height = screen.Height;
            if (ConfigApp.Global.Panels[panelIndex].HeightType == "px")
                height = ConfigApp.Global.Panels[panelIndex].Height;

            if (ConfigApp.Global.Panels[panelIndex].HeightType == "%")
                height = (screen.Height * ConfigApp.Global.Panels[panelIndex].Height) / 100;

            if (height < minPanelHeight)
                height = minPanelHeight;

            // This cap runs after the minimum, so the screen height wins if the minimum exceeds
            // it.
            if (height > screen.Height)
                height = screen.Height;

            return height;
        }
    }
}
