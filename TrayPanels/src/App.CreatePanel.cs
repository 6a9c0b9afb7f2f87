/*
 * Builds a Panel for one configured panel entry, copying its name and description, resolving its
 * icon through Utils.GetIconFile and starting it in the IconClosed status.
 */
using System;
using System.Windows;
using ZenviVia;
using System.Windows.Threading;
using System.Windows.Controls;
using TrayPanels.PluginContracts;
using H.NotifyIcon;
using Awesomium.Core;
using Awesomium.Windows.Controls;
using ZenviVia.Crypto;
using System.ComponentModel;
using System.ComponentModel.Composition;

namespace TrayPanels {
    public partial class App : Application {
        /// <summary>
        /// panelIndex must be a valid index into ConfigApp.Global.Panels, and it is also stored on
        /// the panel.
        /// </summary>
        private Panel CreatePanel(int panelIndex) {
            Panel panel = new Panel() { Index = panelIndex };
            panel.Icon = Utils.GetIconFile(ConfigApp.Global.Panels[panelIndex].Icon);
            panel.Name = ConfigApp.Global.Panels[panelIndex].Name;
            // Every new panel starts as IconClosed, whatever its settings.
            panel.Status = IconClosed;
            panel.Description = ConfigApp.Global.Panels[panelIndex].Description;
            return panel;
        }
    }
}
