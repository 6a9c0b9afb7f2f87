/*
 * Tears down the tray app on exit and builds the panel list from configuration. Exit disposes the
 * tray icon, clears web session cookies and cache when configured, shuts down the web core, then
 * calls EncryptCookies and stops the single-instance guard before the base handler.
 */
using System;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using H.NotifyIcon;
using ZenviVia;
using ZenviVia.Wpf;
using Microsoft.CSharp;
using Awesomium.Core;
using Newtonsoft.Json;
using ZenviVia.Json.JsonNETConfig;
using System.Drawing.Imaging;

namespace TrayPanels
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        protected override void OnExit(ExitEventArgs e)
        {
            if (notifyIcon != null)
            {
                notifyIcon.Dispose();
            }
            // A start-up that aborted before the session was made has no settings to clear.
            if (AppWebSession != null && (bool)ConfigApp.Global.AwesomiumClearCookiesOnExit)
            {
                AppWebSession.ClearCookies();
            }
            if (AppWebSession != null && (bool)ConfigApp.Global.AwesomiumClearCacheOnExit)
            {
                AppWebSession.ClearCache();
            }
            if (WebCore.IsInitialized)
            {
                // A shutdown failure is shown to the user rather than thrown, so the remaining
                // exit steps still run.
                try
                {
                    WebCore.Shutdown();
                }
                catch (Exception ex)
                {
                    WPFMessageBox.Show(ex.Message, AppName);
                }
            }
            EncryptCookies();
            SingleInstance.Stop();
            base.OnExit(e);
        }

        private void InitializePanels()
        {
            // Clearing both lists first lets this run again without duplicating panels.
            ColPanels.Clear();
            ListPanelsWindows.Clear();
            int count = ConfigApp.Global.Panels.Count;
            if (count > 0)
            {
                for (int i = 0; i < count; i++)
                {
                    // Skipped entries shift positions: if config panel 0 is disabled, ColPanels[0]
                    // comes from CreatePanel(1).
                    if (ConfigApp.Global.Panels[i].IsEnabled == true && !string.IsNullOrEmpty(ConfigApp.Global.Panels[i].Name))
                    {
                        ColPanels.Add(CreatePanel(i));
                        // The null placeholder keeps ListPanelsWindows index-aligned with
                        // ColPanels.
                        ListPanelsWindows.Add(null);
                    }
                }
            }
        }
    }
}
