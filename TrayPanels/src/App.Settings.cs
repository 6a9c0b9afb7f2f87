/*
 * Manages notifier plugins, the embedded browser session, the web proxy and an encrypted settings
 * file that holds proxy credentials along with the salt and IV it was keyed with. Handlers for
 * config-file changes tear down and rebuild panels, the web session, plugins and the proxy object
 * on the UI thread. Reading or updating security settings sets AppCryptoParameters and
 * cipherPhrase, which saving, cookie encryption and proxy credential building all rely on. The
 * proxy password stays encrypted in memory and is decrypted only to build a NetworkCredential or
 * to re-encrypt it under new parameters. Two dialogs are kept to one instance each by named
 * mutexes.
 */
using System;
using System.Net;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using TrayPanels.PluginContracts;
using ZenviVia;
using Application = System.Windows.Application;

namespace TrayPanels
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App
    {
        #region Private Fields

        /// <summary>
        /// Each path is appended to BaseDirectory with no separator added, so it relies on that
        /// value ending in a backslash.
        /// </summary>
        private string pluginsDir = AppDomain.CurrentDomain.BaseDirectory + @"plugins";
        private string awesomiumDir = AppDomain.CurrentDomain.BaseDirectory + @"userdata\awesomium";
        /// <summary>
        /// Cookies is the browser's plain cookie file inside awesomiumDir; Cookies_protected is the
        /// encrypted copy that EncryptCookies writes and DecryptCookies restores from.
        /// </summary>
        private string cookiesFilePath = AppDomain.CurrentDomain.BaseDirectory + @"userdata\awesomium\Cookies";
        private string cookiesProtectedFilePath = AppDomain.CurrentDomain.BaseDirectory + @"userdata\awesomium\Cookies_protected";

        #endregion

        #region Private Methods

        /// <summary>
        /// A null or empty dictionary is left as is. Otherwise each plugin is unhooked before it is
        /// disposed, and the dictionary is cleared so it holds no disposed plugins when
        /// InitializePlugins refills it.
        /// </summary>
        private void DisposePlugins()
        {
            // Dispose plugins and unsubscribe from Property Changed event of notifier plugins
            if (dicPluginsNotifier != null && dicPluginsNotifier.Count > 0)
            {
                foreach (var item in dicPluginsNotifier)
                {
                    item.Value.PropertyChanged -= PluginNotifier_PropertyChanged;
                    item.Value.Dispose();
                }

                dicPluginsNotifier.Clear();
            }
        }

        /// <summary>
        /// Any property change on a notifier plugin shows a balloon, whichever property changed.
        /// The name, text and image are read inside the dispatched lambda, so they reflect the
        /// plugin's state when the UI thread runs it.
        /// </summary>
        private void PluginNotifier_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var plugin = (IPluginNotifier)sender;

            Utils.DispatchIfNecessaryAsync(() =>
            {
                // Show Balloon
                var balloon = new NotifyIconBalloon();
                balloon.BalloonTitle = plugin.Name;
                balloon.BalloonText = plugin.NotifyText;
                balloon.BalloonImage = plugin.NotifyImage;

                // A positive timeout is passed through unchanged, e.g. 5000 stays 5000, while 0 or
                // a negative value passes null, so no timeout is given.
                if (plugin.NotifyTimeout > 0)
                {
                    notifyIcon.ShowCustomBalloon(balloon, PopupAnimation.Slide, plugin.NotifyTimeout);
                }
                else
                {
                    notifyIcon.ShowCustomBalloon(balloon, PopupAnimation.Slide, null);
                }
            });
        }

        private void InitializeWebSession()
        {
            // First check if it isn't null
            if (AppWebSession != null)
            {
                AppWebSession.Dispose();
            }

            // Configure Awesomium engine
            var wp = new Awesomium.Core.WebPreferences
            {
                ProxyConfig = ConfigApp.Global.ProxyConfig
            };

            // The previous session is disposed above before this one is created, and the new one
            // takes the current proxy setting and keeps its data under awesomiumDir.
            AppWebSession = Awesomium.Core.WebCore.CreateWebSession(awesomiumDir, wp);
        }

        private void ConfigApp_OnUserConfigFileChanged()
        {
            // Runs synchronously on the UI thread. Panels are closed before the web session is
            // replaced, and plugin proxies are refreshed before panels are rebuilt, so rebuilt
            // panels use the new session and proxy.
            Utils.DispatchIfNecessary(() =>
            {
                // Close all panels
                CloseAllPanels();

                // Init Awesomium session
                InitializeWebSession();

                // Update Proxy Object in Plugins
                UpdateProxyObjectInPlugins(dicPluginsNotifier);

                // Re-Init Panels
                InitializePanels();

                // Re-init notify icon
                notifyIcon.Icon = Utils.GetNotifyIcon(ConfigTrayPanels.Global.ApplicationIcon);
                AppBitmapIcon = Utils.GetIconFile(ConfigTrayPanels.Global.ApplicationIcon);
                notifyIcon.ToolTipText = AppName;
            });
        }

        private void ConfigPlugins_OnUserConfigFileChanged()
        {
            // Old plugins are fully disposed and unhooked before new ones are loaded, on the UI
            // thread without blocking the caller.
            Utils.DispatchIfNecessaryAsync(() =>
            {
                DisposePlugins();
                InitializePlugins();
            });
        }

        private void FillCoreInfo()
        {
            var assem = Assembly.GetExecutingAssembly();
            var assemblyTitleAttribute = (AssemblyTitleAttribute)assem.GetCustomAttributes(typeof(AssemblyTitleAttribute), false)[0];
            var assemblyCopyrightAttribute = (AssemblyCopyrightAttribute)assem.GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false)[0];
            
            // Reading a core
            CoreTitle = assemblyTitleAttribute.Title;
            coreCopyright = assemblyCopyrightAttribute.Copyright;
            coreVersion = assem.GetName().Version.ToString();
            coreEmail = "author@mail.example";
            coreLicense = "The MIT License (MIT)";
            
            // Credits are built as tab-indented lines, one entry per block, with a blank line
            // between blocks.
            coreCredits = "\tAwesomium team for 'Awesomium'" + "\n" +
                          "\thttp://www.awesomium.com/" + "\n\n";
            
            coreCredits += "\tAlex Morgan for 'WPF NotifyIcon'" + "\n" +
                           "\thttp://notifyicon.example/wpf-notifyicon" + "\n\n";
            
            coreCredits += "\tSam Taylor for 'Json.NET'" + "\n" +
                           "\thttp://jsonnet.example/json" + "\n\n";
            
            coreCredits += "\tChris Lee for 'JsonConfig'" + "\n" +
                           "\thttps://repo.example/JsonConfig" + "\n" +
                           "\t(JsonConfig was adapted for using with Json.NET)";
        }

        /// <summary>
        /// Returns false on any exception, such as a wrong phrase, malformed JSON or a missing key.
        /// Fields assigned before the failure keep their new values.
        /// </summary>
        private bool ReadSecuritySettings(string phrase)
        {
            try
            {
                var mem = new MemoryStream();

                // Decrypts securityFilePath with the phrase into mem, which then holds the JSON
                // text.
                ZenviVia.Crypto.CryptoHelper.DecryptFile(securityFilePath, ref mem, phrase, cryptoSma, Callback);

                string strJSON;
                using (var reader = new StreamReader(mem))
                {
                    strJSON = reader.ReadToEnd();
                }
                mem.Close();

                var dic = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, object>>(strJSON);
                
                // Missing keys throw KeyNotFoundException and end in false; a JSON null becomes a
                // null string.
                var salt = (string)dic["salt"];
                var IV = (string)dic["IV"];
                
                AppCryptoParameters = new ZenviVia.Crypto.CryptoParameters(
                    phrase,
                    ZenviVia.Crypto.CryptoHelper.HexStrToBytes(salt),
                    ZenviVia.Crypto.CryptoHelper.HexStrToBytes(IV),
                    cryptoSma);
                // The phrase is stored only in encrypted form; the save and cookie methods decrypt
                // cipherPhrase with AppCryptoParameters to get it back.
                cipherPhrase = ZenviVia.Crypto.CryptoHelper.EncryptString(phrase, AppCryptoParameters);

                ProxyUsername = (string)dic["ProxyUsername"];
                // ProxyPassword is kept as read, already encrypted under these parameters.
                ProxyPassword = (string)dic["ProxyPassword"];
                ProxyDomain = (string)dic["ProxyDomain"];

                // A file without salt or IV is rewritten at once, after the proxy fields are read, so
                // the parameters just built are stored for the next start along with them.
                if (string.IsNullOrEmpty(salt) || string.IsNullOrEmpty(IV))
                { SaveSecuritySettings(); }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Writes the same five keys ReadSecuritySettings expects, with salt and IV as hex and the
        /// proxy password still encrypted. Returns false on any exception.
        /// </summary>
        private bool SaveSecuritySettings()
        {
            try
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic.Add("salt", ZenviVia.Crypto.CryptoHelper.BytesToHexStr(AppCryptoParameters.Salt));
                dic.Add("IV", ZenviVia.Crypto.CryptoHelper.BytesToHexStr(AppCryptoParameters.IV));
                dic.Add("ProxyUsername", ProxyUsername);
                dic.Add("ProxyPassword", ProxyPassword);
                dic.Add("ProxyDomain", ProxyDomain);
                
                using (var mem = new MemoryStream())
                {
                    using (var writer = new StreamWriter(mem, Encoding.UTF8))
                    {
                        writer.Write(Newtonsoft.Json.JsonConvert.SerializeObject(dic, Newtonsoft.Json.Formatting.Indented));
                        // Flushing moves the writer's buffered text into mem before the stream is
                        // rewound and encrypted.
                        writer.Flush();
                        // Rewinds so the encryption reads the JSON from its start.
                        mem.Seek(0, SeekOrigin.Begin);

                        // The file is encrypted with the phrase recovered from cipherPhrase, so
                        // cipherPhrase and AppCryptoParameters must match.
                        ZenviVia.Crypto.CryptoHelper.EncryptFile(mem, securityFilePath,
                            ZenviVia.Crypto.CryptoHelper.DecryptString(cipherPhrase,
                            AppCryptoParameters), cryptoSma, Callback);
                    }
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds fresh parameters from the phrase; PasswordProtect passes null for a blank
        /// password. Nothing is written here, so the caller saves afterwards.
        /// </summary>
        private void UpdateSecuritySettings(string phrase)
        {
            var newParams = new ZenviVia.Crypto.CryptoParameters(phrase, cryptoSma);
            
            // The password is decrypted with the old parameters before AppCryptoParameters is
            // replaced; swapping first would decrypt with the wrong key.
            ProxyPassword = ZenviVia.Crypto.CryptoHelper.EncryptString(
                ZenviVia.Crypto.CryptoHelper.DecryptString(ProxyPassword, AppCryptoParameters), newParams);
            
            cipherPhrase = ZenviVia.Crypto.CryptoHelper.EncryptString(phrase, newParams);
            
            AppCryptoParameters = newParams;
            
            // Delete Cookies encrypted file with old parameters
            if (File.Exists(cookiesProtectedFilePath) && AppCryptoParameters.IsProtected == false)
            {
                File.Delete(cookiesProtectedFilePath);
            }
        }

        private void EncryptCookies()
        {
            try
            {
                // Only when protection is on. The plain file is deleted after encryption, so if
                // encryption throws the plain file stays, and the exception is ignored.
                if (File.Exists(cookiesFilePath) && AppCryptoParameters.IsProtected)
                {
                    ZenviVia.Crypto.CryptoHelper.EncryptFile(cookiesFilePath, cookiesProtectedFilePath,
                        ZenviVia.Crypto.CryptoHelper.DecryptString(cipherPhrase, AppCryptoParameters), cryptoSma, Callback);
                    File.Delete(cookiesFilePath);
                }
            }
            catch (Exception)
            {
            }
        }

        private void DecryptCookies()
        {
            try
            {
                // The protected copy is not deleted, so it is still there for the next run. Any
                // exception is ignored.
                if (File.Exists(cookiesProtectedFilePath) && AppCryptoParameters.IsProtected)
                {
                    ZenviVia.Crypto.CryptoHelper.DecryptFile(cookiesProtectedFilePath, cookiesFilePath,
                        ZenviVia.Crypto.CryptoHelper.DecryptString(cipherPhrase, AppCryptoParameters), cryptoSma, Callback);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds one proxy object and gives that same instance to every plugin; a null dictionary
        /// throws on the foreach.
        /// </summary>
        private void UpdateProxyObjectInPlugins(Dictionary<string, IPluginNotifier> dicPlugins)
        {
            // Update Proxy Object
            InitializeWebProxyObject();

            // Set Proxy object for all plugins
            foreach (var item in dicPlugins)
            {
                item.Value.WebProxyObject = WebProxyObject;
            }
        }

        private void InitializeWebProxyObject()
        {
            // "none" gives a WebProxy with no address, "auto" uses the system proxy, and any other
            // value is used as the proxy address.
            switch ((string)ConfigApp.Global.ProxyConfig)
            {
                case "none":
                    WebProxyObject = new WebProxy();
                    break;
                case "auto":
                    WebProxyObject = WebRequest.GetSystemWebProxy();
                    break;
                default:
                    WebProxyObject = new WebProxy((string)ConfigApp.Global.ProxyConfig);

                    // Comparing to true keeps a missing or null setting from enabling credentials.
                    if (ConfigApp.Global.ProxyUseAuth == true)
                    {
                        // The password is decrypted with the current parameters only here, when
                        // the credential is built.
                        WebProxyObject.Credentials = new NetworkCredential(ProxyUsername,
                            ZenviVia.Crypto.CryptoHelper.DecryptString(ProxyPassword, AppCryptoParameters), ProxyDomain);
                    }
                    break;
            }
        }

        #endregion

        #region Internally Accessed Methods

        /// <summary>
        /// The mutex name is the SHA-256 hex of the install directory plus a suffix, so while one
        /// dialog is open a second call, even from another process of the same install, gets
        /// notDuplicate false and returns.
        /// </summary>
        internal void PasswordProtect()
        {
            bool notDuplicate;
            var ident = ZenviVia.Crypto.CryptoHelper.ComputeHashToHexStr(AppDomain.CurrentDomain.BaseDirectory +
                "\\PasswordProtect", ZenviVia.Crypto.HashAlg.SHA256);

            using (new Mutex(true, ident, out notDuplicate))
            {
                if (notDuplicate)
                {
                    var w = new ZenviVia.Wpf.SetPasswordWindow();
                    w.Icon = AppBitmapIcon;
                    w.Title = AppName;
                    w.FooterText = @"Note: Set a blank password to disable protection.";

                    if (w.ShowDialog() == true)
                    {
                        // A blank password becomes null, and saving follows the update so the file
                        // is rewritten under the new phrase.
                        UpdateSecuritySettings(string.IsNullOrEmpty(w.Password) ? null : w.Password);
                        SaveSecuritySettings();
                    }
                }
            }
        }

        /// <summary>
        /// Guarded by its own mutex name, so it cannot collide with PasswordProtect's.
        /// </summary>
        internal void SetProxyCredentials()
        {
            bool notDuplicate;
            var ident = ZenviVia.Crypto.CryptoHelper.ComputeHashToHexStr(AppDomain.CurrentDomain.BaseDirectory +
                "\\SetProxyCredentials", ZenviVia.Crypto.HashAlg.SHA256);

            using (new Mutex(true, ident, out notDuplicate))
            {
                if (notDuplicate)
                {
                    var w = new ZenviVia.Wpf.AuthWindow();
                    w.Icon = AppBitmapIcon;
                    w.Title = AppName;
                    w.InfoText = "Enter credentials for a proxy server.";
                    w.FooterText = "Note: Set the fields blank to remove proxy credentials.";
                    w.UserFullName = ProxyUserFullName;

                    if (w.ShowDialog() == true)
                    {
                        ProxyUsername = w.UserName;
                        // The entered password is encrypted with the current parameters before it
                        // is stored.
                        ProxyPassword = ZenviVia.Crypto.CryptoHelper.EncryptString(w.Password, AppCryptoParameters);
                        ProxyDomain = w.Domain;
                    }

                    // Saving and refreshing plugin proxies happen whether or not the dialog was
                    // confirmed.
                    SaveSecuritySettings();
                    UpdateProxyObjectInPlugins(dicPluginsNotifier);
                }
            }
        }

        /// <summary>
        /// Passed to every CryptoHelper file call here; its body is empty, so anything it receives
        /// is ignored.
        /// </summary>
        private void Callback(int min, Int64 max, Int64 value)
        {
        }

        #endregion
    }
}
