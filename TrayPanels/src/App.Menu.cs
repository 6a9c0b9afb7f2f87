using System.Windows;
using ZenviVia.Wpf;

namespace TrayPanels
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// A panel's menu item opens its window, kept in ListPanelsWindows at the panel's index,
        /// or shows it again when the window is only hidden. Other items bubble here too and are
        /// passed over, since only a panel's item has the panel as its data.
        /// </summary>
        private void MenuPanel_Click(object sender, RoutedEventArgs e)
        {
            Panel panel = ((FrameworkElement)e.OriginalSource).DataContext as Panel;
            if (panel == null)
                return;

            int index = ColPanels.PanelsList.IndexOf(panel);
            if (ListPanelsWindows[index] == null)
            {
                ListPanelsWindows[index] = CreatePanelWindow(index);
                panel.Status = IconRunning;
            }
            ListPanelsWindows[index].Show();
            ListPanelsWindows[index].Activate();
        }

        private void MenuCloseAllPanels_Click(object sender, RoutedEventArgs e)
        {
            CloseAllPanels();
        }

        private void MenuPasswordProtect_Click(object sender, RoutedEventArgs e)
        {
            PasswordProtect();
        }

        private void MenuProxyCredentials_Click(object sender, RoutedEventArgs e)
        {
            SetProxyCredentials();
        }

        private void MenuAbout_Click(object sender, RoutedEventArgs e)
        {
            WPFMessageBox.Show(AboutText, AppName, AboutDetails, MessageBoxButton.OK, AppBitmapIcon);
        }

        /// <summary>
        /// ShutdownMode is OnExplicitShutdown, so only this ends the program.
        /// </summary>
        private void MenuExit_Click(object sender, RoutedEventArgs e)
        {
            Shutdown();
        }
    }
}
