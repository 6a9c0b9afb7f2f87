/*
 * Computes the top-left point of a configured panel on a given screen rectangle. Each axis takes
 * either a keyword, which aligns the panel to an edge or the middle of that screen using the
 * panel's width or height, or a number used as an absolute coordinate. A point falling outside the
 * virtual screen on either axis has that axis set to 0.
 */
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Shell;
using H.NotifyIcon;
using ZenviVia;
using System.Collections.Concurrent;
using TrayPanels.PluginContracts;
using Awesomium.Core;
using Microsoft.Win32;

namespace TrayPanels
{
    public partial class App : Application
    {
        private Point GetPanelPosition(int panelIndex, System.Drawing.Rectangle screen)
        {
            var position = new Point();

            //horizontal
            switch (ConfigApp.Global.Panels[panelIndex].PositionX)
            {
                // Keywords are matched exactly and case-sensitively; any other text falls through
                // to the numeric default.
                case "left":
                    position.X = screen.Left;
                    break;
                case "right":
                    // Right-aligns the panel: for a screen at Left 0 with Width 1920 and a panel
                    // 300 wide, X is 1620.
                    position.X = (screen.Left + screen.Width) - this.GetPanelWidth(panelIndex, screen);
                    break;
                case "center":
                    // screen.Width is an int, so halving it truncates: a width of 1921 gives 960.
                    position.X = (screen.Left + (screen.Width / 2)) - (this.GetPanelWidth(panelIndex, screen) / 2);
                    break;
                default:
                    double positionX;
                    // The number is used as is, not offset by the screen origin, and text that
                    // fails to parse leaves 0.
                    double.TryParse(ConfigApp.Global.Panels[panelIndex].PositionX.ToString(), out positionX);
                    position.X = positionX;
                    break;
            }

            //vertical
            switch (ConfigApp.Global.Panels[panelIndex].PositionY)
            {
                case "top":
                    position.Y = screen.Top;
                    break;
                case "bottom":
                    position.Y = (screen.Top + screen.Height) - this.GetPanelHeight(panelIndex, screen);
                    break;
                case "center":
                    position.Y = (screen.Top + (screen.Height / 2)) - (this.GetPanelHeight(panelIndex, screen) / 2);
                    break;
                default:
                    double positionY;
                    double.TryParse(ConfigApp.Global.Panels[panelIndex].PositionY.ToString(), out positionY);
                    position.Y = positionY;
                    break;
            }

            // A position outside the virtual screen, which spans every monitor and starts left of or
            // above the origin when a monitor lies there, is reset to 0.
            if (position.X < SystemParameters.VirtualScreenLeft || position.X > SystemParameters.VirtualScreenLeft + SystemParameters.VirtualScreenWidth)
            {
                position.X = 0;
            }

            if (position.Y < SystemParameters.VirtualScreenTop || position.Y > SystemParameters.VirtualScreenTop + SystemParameters.VirtualScreenHeight)
            {
                position.Y = 0;
            }

            return position;
        }
    }
}
