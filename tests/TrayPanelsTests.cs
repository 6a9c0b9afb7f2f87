/*
 * Checks the parts of TrayPanels that need no window: the single-instance guard and the settings
 * files copied under default/settings in the test output. The security file is decrypted into
 * memory and parsed as JSON, and the two configuration files are loaded through Config so their
 * keys and the icon path can be checked.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Xunit;
using ZenviVia.Crypto;
using ZenviVia.Json.JsonNETConfig;

namespace TrayPanels.Tests
{
    /// <summary>
    /// The parts of TrayPanels that run without WPF: the single-instance rule and the settings
    /// files the program ships and reads at start-up.
    /// </summary>
    public class TrayPanelsTests
    {
        /// <summary>
        /// Resolved against the test output directory, so the shipped settings must be copied there
        /// at build time.
        /// </summary>
        private static readonly string SettingsDir = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "default", "settings");

        [Fact]
        public void OnlyTheFirstStartOfANameRuns()
        {
            // A fresh GUID keeps this name from colliding with a running program or an earlier
            // run.
            string name = Guid.NewGuid().ToString();

            Assert.True(SingleInstance.Start(name, true));
            Assert.False(SingleInstance.Start(name, true));
            // Stop takes no name and releases what this process holds, so later runs can start
            // again.
            SingleInstance.Stop();
        }

        /// <summary>
        /// ReadSecuritySettings decrypts the shipped file without a phrase with the program's
        /// AES-128 parameters and reads these keys; empty salt and IV are made at the first start.
        /// </summary>
        [Fact]
        public void ShippedSecurityFileOpensWithoutAPhrase()
        {
            string path = Path.Combine(SettingsDir, "security.dat");
            MemoryStream mem = new MemoryStream();

            Assert.False(CryptoHelper.IsPhraseProtected(path));
            // A null phrase together with the program's AES-128 settings is how the unprotected
            // file is opened.
            CryptoHelper.DecryptFile(path, ref mem, null, new CryptoSma(SymmetricAlg.Aes, AesKeySize.Bit128, AesBlockSize.Bit128), (min, max, value) => { });
            // StreamReader reads from the current position, so this relies on DecryptFile leaving
            // mem rewound to the start.
            Dictionary<string, object> settings = JsonConvert.DeserializeObject<Dictionary<string, object>>(new StreamReader(mem).ReadToEnd());

            // Assert.Equal compares the sequences element by element, so the order of keys is
            // checked as well as the set.
            Assert.Equal(new[] { "salt", "IV", "ProxyUsername", "ProxyPassword", "ProxyDomain" }, settings.Keys);
            // The salt is stored as an empty hex string, which HexStrToBytes turns into null.
            Assert.Null(CryptoHelper.HexStrToBytes((string)settings["salt"]));
        }

        [Fact]
        public void ShippedSettingsHoldEveryKeyTheProgramReads()
        {
            Config config = new Config();
            config.DefaultConfFilePath = Path.Combine(SettingsDir, "default.conf.json");
            Config tray = new Config();
            tray.DefaultConfFilePath = Path.Combine(SettingsDir, "traypanels.conf.json");

            foreach (string key in new[] { "AwesomiumLogLevel", "AwesomiumUserAgent", "AwesomiumClearCookiesOnExit", "AwesomiumClearCacheOnExit", "AwesomiumRedirection", "ProxyConfig", "ProxyUseAuth" })
                Assert.Contains(key, config.Global.Keys);
            foreach (string key in new[] { "IsEnabled", "Name", "Icon", "Description", "URL", "UserButtonName", "UserButtonURL", "NavigateBackground", "Screen", "HeightType", "Height", "WidthType", "Width", "PositionX", "PositionY", "Pinned", "Topmost", "Locked", "Maximized", "ShowInTaskbar" })
                Assert.Contains(key, config.Global.Panels[0].Keys);
            // Screen must come back as an int, not some other numeric type.
            Assert.IsType<int>(config.Global.Panels[0].Screen);
            foreach (string key in new[] { "ApplicationName", "ApplicationVersion", "ApplicationAuthor", "AuthorEmail", "ApplicationWebSite", "ApplicationIcon" })
                Assert.Contains(key, tray.Global.Keys);
            // The icon path is stored with backslashes, which are swapped for the platform
            // separator before the existence check.
            Assert.True(File.Exists(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, tray.Global.ApplicationIcon.Replace('\\', Path.DirectorySeparatorChar))));
        }
    }
}
