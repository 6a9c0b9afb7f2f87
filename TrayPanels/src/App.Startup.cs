/*
 * Runs the tray application's startup. It refuses to run a second instance, then reads the
 * security file, asking for a passphrase when the file is protected. Next it loads the application
 * and plugin settings, starts the embedded web engine, shows the tray icon, and finally builds the
 * panels and plugins. Each failure before the web engine starts shows a message box and shuts
 * down. The order matters: security settings are read before cookies are decrypted, and the app
 * config is loaded before WebCore reads its log level and user agent from it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Automation;
using System.Windows.Media.Animation;
using System.Net.NetworkInformation;
using System.Windows.Forms;
using Awesomium.Core;
using ZenviVia;
using ZenviVia.Crypto;
using ZenviVia.Wpf;
using ZenviVia.Json.JsonNETConfig;
using System.Windows.Controls.Primitives;
using Rectangle = System.Windows.Shapes.Rectangle;
using Application = System.Windows.Application;
using Newtonsoft.Json;

namespace TrayPanels
{
        public partial class App : Application
    {
        #region Start Up
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            // Keeps the process alive until Shutdown is called, so closing the password dialog or
            // any other window does not end this tray app.
            this.ShutdownMode = ShutdownMode.OnExplicitShutdown;

            ConfigTrayPanels = new ZenviVia.Json.JsonNETConfig.Config();
            // The default path must be set before Global is read on the next line, so that the
            // icon shown by the dialogs below comes from this file.
            ConfigTrayPanels.DefaultConfFilePath = AppDomain.CurrentDomain.BaseDirectory + "default\\settings\\traypanels.conf.json";
            this.AppBitmapIcon = Utils.GetIconFile(ConfigTrayPanels.Global.ApplicationIcon);
            // When SingleInstance.Start reports false, the user is told that another instance is
            // running. The else branch keeps the rest of startup from running.
            if (!SingleInstance.Start(AppDomain.CurrentDomain.BaseDirectory, true))
            {
                WPFMessageBox.Show
                (
                    "Another instance of this program is running.\n\nAborting...",
                    this.AppName,
                    MessageBoxButton.OK,
                    MessageBoxImage.Information
                );
                // Shutdown does not leave this method. The rest of startup is skipped only because
                // it sits in the else branch.
                Application.Current.Shutdown();
            }
            else
            {
                this.securityFilePath = AppDomain.CurrentDomain.BaseDirectory + "default\\settings\\security.dat";
                if (!File.Exists(this.securityFilePath))
                {
                    WPFMessageBox.Show
                    (
                        "Couldn't find the file 'security.dat'.\n\nAborting...",
                        this.AppName,
                        this.securityFilePath,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );
                    Application.Current.Shutdown();
                    // The return is needed because Shutdown does not stop execution. Without it,
                    // startup would go on without security settings.
                    return;
                }

                // Created before either ReadSecuritySettings call below.
                this.cryptoSma = new CryptoSma(SymmetricAlg.Aes, AesKeySize.Bit128, AesBlockSize.Bit128);

                if (CryptoHelper.IsPhraseProtected(this.securityFilePath))
                {
                    // Repeats until a passphrase is accepted. A wrong passphrase shows an error
                    // and opens a fresh dialog. Cancelling, where ShowDialog returns false or
                    // null, shuts the app down.
                    while (true)
                    {
                        SimpleAuthWindow simpleAuthWindow = new SimpleAuthWindow();
                        simpleAuthWindow.Icon = this.AppBitmapIcon;
                        simpleAuthWindow.Title = this.AppName;
                        if (simpleAuthWindow.ShowDialog() == true)
                        {
                            if (ReadSecuritySettings(simpleAuthWindow.Password))
                            {
                                break;
                            }
                            else
                            {
                                WPFMessageBox.Show
                                (
                                    "Wrong password or file 'security.dat' corrupted.",
                                    this.AppName,
                                    this.securityFilePath,
                                    MessageBoxButton.OK,
                                    MessageBoxImage.Error
                                );
                            }
                        }
                        else
                        {
                            Application.Current.Shutdown();
                            return;
                        }
                    }
                }
                else if (!ReadSecuritySettings(null))
                {
                    WPFMessageBox.Show
                    (
                        "The file 'security.dat' corrupted.\n\nAborting...",
                        this.AppName,
                        this.securityFilePath,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );
                    Application.Current.Shutdown();
                    return;
                }
#region ConfigApp
                // Runs only after the security settings have been read successfully.
                DecryptCookies();

                ConfigApp = new ZenviVia.Json.JsonNETConfig.Config();
                ConfigApp.DefaultConfFilePath = AppDomain.CurrentDomain.BaseDirectory + "default\\settings\\default.conf.json";
                // An empty Default collection is taken to mean that the default file is missing or
                // unreadable.
                if (ConfigApp.Default.Count == 0)
                {
                    WPFMessageBox.Show
                    (
                        "Couldn't find the default config file.\n\nAborting...",
                        this.AppName,
                        ConfigApp.DefaultConfFilePath,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error
                    );
                    Application.Current.Shutdown();
                    return;
                }
                else
                {
                    ConfigApp.UserConfFilePath = AppDomain.CurrentDomain.BaseDirectory + "userdata\\settings\\settings.conf.json";

                    // On first run the user settings file is created from the defaults, so later
                    // reads and the change watcher have a file to work on.
                    if (!File.Exists(ConfigApp.UserConfFilePath))
                    {
                        ConfigApp.CreateUserConfigFromDefault();
                        ConfigApp.UpdateAllConfigs();
                    }
                    // Subscribed only after the user file is known to exist.
                    ConfigApp.OnUserConfigFileChanged += new UserConfigFileChangedHandler(ConfigApp_OnUserConfigFileChanged);
                }
#endregion

#region ConfigPlugins
                this.configPlugins = new ZenviVia.Json.JsonNETConfig.Config();
                this.configPlugins.CombineLists = true;
                this.configPlugins.DistinctLists = true;
                // Unlike the app config, the plugin defaults are named by a resource name rather
                // than a file path.
                this.configPlugins.DefaultConfFileResourceName = "plugins.conf.json";
                this.configPlugins.UserConfFilePath = PluginsUserConfFilePath;
                if (!File.Exists(this.configPlugins.UserConfFilePath))
                {
                    this.configPlugins.CreateUserConfigFromDefault();
                    this.configPlugins.UpdateAllConfigs();
                }
                this.configPlugins.OnUserConfigFileChanged += new UserConfigFileChangedHandler(ConfigPlugins_OnUserConfigFileChanged);
#endregion

                this.minPanelHeight = 300;
                this.minPanelWidth = 300;
                this.ColPanels = new Panels();
                this.ListPanelsWindows = new List<PanelWindow>();

                // The primary working area and the screen list are captured once here, so screens
                // added or changed later are not seen by this code.
                this.primaryScreen = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
                this.screens = Screen.AllScreens;

                FillCoreInfo();
                // When the tray config has no defaults, they are filled from the values collected
                // by FillCoreInfo.
                if (ConfigTrayPanels.Default.Count == 0)
                {
                    ConfigTrayPanels.Default.ApplicationName = this.CoreTitle;
                    ConfigTrayPanels.Default.ApplicationVersion = this.coreVersion;
                    ConfigTrayPanels.Default.ApplicationAuthor = this.coreCopyright;
                    ConfigTrayPanels.Default.AuthorEmail = this.coreEmail;
                }

                // The guard keeps WebCore from being initialized twice.
                if (!WebCore.IsInitialized)
                {
                    string awesomiumLogLevel = ConfigApp.Global.AwesomiumLogLevel;
                    string awesomiumUserAgent = ConfigApp.Global.AwesomiumUserAgent;
                    if (string.IsNullOrEmpty(awesomiumUserAgent))
                    {
                        // Used when the setting is null or empty.
                        awesomiumUserAgent = "Mozilla/5.0 (Windows NT 6.1; WOW64) AppleWebKit/535.19 (KHTML, like Gecko) Chrome/18.0.1003.1 Safari/535.19 Awesomium/1.7.4.2";
                    }
                    // The log level maps "normal" to Normal and "verbose" to Verbose. Any other
                    // value, null included, turns logging off. For example, "Verbose" with a
                    // capital V gives None, because the comparison is case-sensitive.
                    WebCore.Initialize(new WebConfig
                    {
                        LogPath = this.awesomiumDir + "\\webcore.log",
                        ReduceMemoryUsageOnNavigation = true,
                        LogLevel = (awesomiumLogLevel == "normal") ? (Awesomium.Core.LogLevel.Normal) : ((awesomiumLogLevel == "verbose") ? (Awesomium.Core.LogLevel.Verbose) : (Awesomium.Core.LogLevel.None)),
                        UserAgent = awesomiumUserAgent
                    });
                }
                // The session and proxy object are set up after the WebCore initialization block
                // above.
                InitializeWebSession();
                InitializeWebProxyObject();

                notifyIcon = (H.NotifyIcon.TaskbarIcon)FindResource("NotifyIcon");
                // The icon comes from resources and is never placed in a window, so it has to be
                // created explicitly before its properties are set.
                notifyIcon.ForceCreate(false);
                notifyIcon.Icon = Utils.GetNotifyIcon(ConfigTrayPanels.Global.ApplicationIcon);
                notifyIcon.ToolTipText = this.AppName;
                notifyIcon.Visibility = Visibility.Visible;

                // Panels are created before plugins.
                InitializePanels();
                InitializePlugins();
            }
        }
        #endregion
    }
}
