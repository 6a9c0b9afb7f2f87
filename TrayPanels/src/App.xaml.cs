#pragma warning disable SA1633
#pragma warning disable SA1649
using Awesomium.Windows.Controls;
using H.NotifyIcon;
using ZenviVia.Crypto;
using ZenviVia.Json.JsonNETConfig;
using ZenviVia.Wpf;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Runtime;
using System.Security.Cryptography.X509Certificates;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Xaml;
using TrayPanels.PluginContracts;

namespace TrayPanels
{
    /// <summary>
    /// Defines the application.
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Allocates the system tray so its notification can be accessed by all panels.
        /// </summary>
#pragma warning disable SA1401
        private TaskbarIcon notifyIcon;

        /// <summary>
        /// Gets the configuration of this app.
        /// </summary>
        /// <value>The configuration of this app.</value>
        public Config ConfigTrayPanels { get; private set; }

        /// <summary>
        /// The minimum resolution required to be able to show the app.
        /// </summary>
        private double minPanelHeight;

        /// <summary>
        /// Value used to compute whether a panel will be shown or not.
        /// </summary>
        private double minPanelWidth;

        /// <summary>
        /// Version of the TrayPanels linked library core.
        /// </summary>
        private string coreVersion;

        /// <summary>
        /// Copyright of the TrayPanels linked library core.
        /// </summary>
        private string coreCopyright;

        /// <summary>
        /// Email of the contact for authoring of the TrayPanels linked library core.
        /// </summary>
        private string coreEmail;

        /// <summary>
        /// License of the TrayPanels linked library core.
        /// </summary>
        private string coreLicense;

        /// <summary>
        /// Credits of the of the TrayPanels linked library core.
        /// </summary>
        private string coreCredits;

        /// <summary>
        /// The primary screen's resolution.
        /// </summary>
        private System.Drawing.Rectangle primaryScreen;

        /// <summary>
        /// The main screen's resolution
        /// defined by the shown amount for the working area of each
        /// resolutions diferenced by the taskbars vertical addition.
        /// </summary>
        private System.Drawing.Rectangle workingScreen;

        /// <summary>
        /// All the available screens for at the time of the startup sequence.
        /// </summary>
        private System.Windows.Forms.Screen[] screens;

        /// <summary>
        /// The list of plugin's with direct access to the tray. It starts empty, since the proxy
        /// updates walk it even when no plugins folder exists.
        /// </summary>
        private Dictionary<string, IPluginNotifier> dicPluginsNotifier = new Dictionary<string, IPluginNotifier>();

        /// <summary>
        /// Path for the file with the requested security.
        /// </summary>
        private string securityFilePath;

        /// <summary>
        /// The cypher phrase used to encrypt and decrypt data during program's run.
        /// </summary>
        private string cipherPhrase;

        /// <summary>
        /// Object used for cryptography requests, such as encryption and decryption.
        /// </summary>
        private CryptoSma cryptoSma;

        /// <summary>
        /// TrayPanels' plugins configuration object. Manages where plugins stores private info.
        /// </summary>
        private Config configPlugins;

        /// <summary>
        /// Gets the application's configuration.
        /// </summary>
        public Config ConfigApp { get; private set; }

        /// <summary>
        /// Gets the application's cryptography.
        /// </summary>
        /// <value>The parameters to use in cryptography.</value>
        public CryptoParameters AppCryptoParameters { get; private set; }

        /// <summary>
        /// Gets or sets the available panels instances.
        /// </summary>
        public Panels ColPanels { get; set; }

        /// <summary>
        /// Gets or sets the list of displayed panels.
        /// </summary>
        public List<PanelWindow> ListPanelsWindows { get; set; }

        /// <summary>
        /// Gets or sets the web session containing cors objects and cache functionality.
        /// </summary>
        public Awesomium.Core.WebSession AppWebSession { get; set; }

        /// <summary>
        /// Gets or sets the app's proxy object when it is given in the command line arguments.
        /// </summary>
        public IWebProxy WebProxyObject { get; set; }

        /// <summary>
        /// Gets the name of the application.
        /// </summary>
        /// <value>The name of the application.</value>
        public string AppName
        {
            // Has no setter; the name can only change through the loaded configuration.
            get
            {
                // Throws NullReferenceException if read before ConfigTrayPanels or its Global
                // section has been assigned, since there is no null check.
                return ConfigTrayPanels.Global.ApplicationName;
            }
        }

        /// <summary>
        /// Gets or sets the application icon.
        /// </summary>
        public BitmapImage AppBitmapIcon { get; set; }

        /// <summary>
        /// Gets the title of the application.
        /// </summary>
        public string CoreTitle { get; private set; }

        /// <summary>
        /// Gets the text to print on the top part of the messagebox, textbox,
        /// or whatever, when the about application option is pressed for this application.
        /// </summary>
        /// <value>The top text part of the about dialog.</value>
        public string AboutText
        {
            // Rebuilt on every read from the current configuration values, so changes to the
            // configuration show the next time the dialog is opened. Like AppName, it needs
            // ConfigTrayPanels and its Global section to be set.
            get
            {
                // Uses Environment.NewLine between fields, while AboutDetails uses a literal "\n"
                // after its headings; both line-break styles reach the same dialog. The tabs align
                // the values in a column, so labels shorter than the tab stop get two tabs
                // ("Version:\t\t") and longer ones get one.
                string retStr = "Program:\t" + this.ConfigTrayPanels.Global.ApplicationName + System.Environment.NewLine;
                retStr += "Version:\t\t" + this.ConfigTrayPanels.Global.ApplicationVersion + System.Environment.NewLine;
                retStr += "Copyright:\t" + this.ConfigTrayPanels.Global.ApplicationAuthor + System.Environment.NewLine;
                retStr += "Author Email:\t" + this.ConfigTrayPanels.Global.AuthorEmail + System.Environment.NewLine;
                retStr += "URL:\t\t" + this.ConfigTrayPanels.Global.ApplicationWebSite;
                return retStr;
            }
        }

        /// <summary>
        /// Gets the text to print on the bottom part of the messagebox, textbox,
        /// or whatever, when the about application option is pressed for this application.
        /// </summary>
        /// <value>The bottom text part of the about dialog.</value>
        public string AboutDetails
        {
            // Reads the core fields and CoreTitle each time; any that are still unset show as
            // empty values rather than failing.
            get
            {
                // The "Core:" and "Credits:" headings end in a bare "\n" rather than
                // Environment.NewLine, unlike every other line of this text. Values are indented
                // by one tab under the heading, so the label tab counts differ from AboutText to
                // keep the columns aligned.
                string retStr = "Core:\n";
                retStr += "\tName:\t\t" + this.CoreTitle + System.Environment.NewLine;
                retStr += "\tVersion:\t\t" + this.coreVersion + System.Environment.NewLine;
                retStr += "\tCopyright:\t" + this.coreCopyright + System.Environment.NewLine;
                retStr += "\tAuthor Email:\t" + this.coreEmail + System.Environment.NewLine;
                // License is followed by two line breaks so that a blank line separates the core
                // block from the credits.
                retStr += "\tLicense:\t\t" + this.coreLicense + System.Environment.NewLine + System.Environment.NewLine;
                // The credits are appended as they are, with no trailing line break; a null field
                // concatenates as an empty string rather than throwing.
                retStr += "Credits:\n" + this.coreCredits;
                return retStr;
            }
        }

        /// <summary>
        /// Gets the icon selected when the notification tray is in the running state.
        /// </summary>
        /// <value>The running state's systray's notification icon.</value>
        public string IconRunning
        {
            // A rooted pack-relative path, so it is resolved against the application's resources,
            // not the file system.
            get { return "/default/images/status/running.png"; }
        }

        /// <summary>
        /// Gets the icon selected when the notification tray is in the closed state.
        /// </summary>
        /// <value>The closed state's systray's notification icon.</value>
        public string IconClosed
        {
            // Same path layout as IconRunning; both files must exist under the same status folder
            // for the tray icon to switch state.
            get { return "/default/images/status/closed.png"; }
        }

        /// <summary>
        /// Gets the file name and path for the conf file where the plugins stores private information in TrayPanels.
        /// </summary>
        /// <value>Location of plugins file.</value>
        public string PluginsUserConfFilePath
        {
            // Built by plain concatenation, which relies on BaseDirectory ending in a path
            // separator; the relative part uses backslashes, so the path is Windows-specific. The
            // file is resolved under the install directory, not a per-user profile folder.
            get { return AppDomain.CurrentDomain.BaseDirectory + "userdata\\settings\\plugins.conf.json"; }
        }

        /// <summary>
        /// Gets or sets the proxy username.
        /// </summary>
        /// <value>The proxy username.</value>
        public string ProxyUsername { get; set; }

        /// <summary>
        /// Gets or sets the proxy password.
        /// </summary>
        /// <value>The proxy password.</value>
        public string ProxyPassword { get; set; }

        /// <summary>
        /// Gets or sets the proxy domain.
        /// </summary>
        /// <value>The proxy domain.</value>
        public string ProxyDomain { get; set; }

        /// <summary>
        /// Gets the proxy user's full name.
        /// </summary>
        /// <value>The proxy user's full name.</value>
        public string ProxyUserFullName
        {
            get
            {
                return string.IsNullOrEmpty(this.ProxyDomain) ? this.ProxyUsername : this.ProxyDomain + "\\" + this.ProxyUsername;
            }
        }
    }
}
