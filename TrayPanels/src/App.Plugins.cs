/*
 * Loads notifier plugins from the plugins directory, matches them against the user's per-plugin
 * enable flags, and starts the enabled ones. User config entries are turned into a name-to-flag
 * map. Each discovered plugin is added to the default config, and unknown plugins are enabled.
 * Enabled plugins are stored in dicPluginsNotifier, given the app's web proxy, initialized and
 * subscribed to for property changes. The user config is replaced and saved when it is empty or
 * differs from the rebuilt default.
 */
using System.IO;
using System.Collections.Generic;
using System.Net;
using System.Windows;
using System.Windows.Threading;

using ZenviVia.Json.JsonNETConfig;

using TrayPanels.PluginContracts;
using System.Collections;

namespace TrayPanels
{
    public partial class App : Application
    {
        private void InitializePlugins()
        {
            // With no plugins directory, or with plugins disabled globally, nothing loads and
            // dicPluginsNotifier keeps its earlier contents.
            if ( !Directory.Exists ( this.pluginsDir ) )
                return;

            if ( configPlugins.Global.EnablePlugins == false )
                return;

            if ( this.dicPluginsNotifier != null )
                this.dicPluginsNotifier.Clear ( );
            else
                this.dicPluginsNotifier = new Dictionary<string, IPluginNotifier> ( );

            Dictionary<string, bool> dicPlugin = new Dictionary<string, bool> ( );
            if ( configPlugins.User.Plugins.Count > 0 ) {
                foreach ( dynamic item in configPlugins.User.Plugins ) {
                    List<string> strKey = new List<string> ( item.Keys );
                    // Only the first key of each entry is read, and for a repeated name the first
                    // entry's flag wins.
                    if ( strKey.Count > 0 && !dicPlugin.ContainsKey ( strKey [ 0 ] ) )
                        dicPlugin [ strKey [ 0 ] ] = item [ strKey [ 0 ] ];
                }
            }

            using ( var plugins = new GenericMEFPluginLoader<IPluginNotifier> ( this.pluginsDir ) ) {

                IEnumerable<IPluginNotifier> notifiers = plugins.Plugins;

                configPlugins.SetDefaultConfig ( null );

                foreach ( IPluginNotifier item in notifiers ) {
                    if ( dicPlugin.ContainsKey ( item.Name ) )
                        configPlugins.Default.Plugins.Add ( new ConfigObject ( item.Name, dicPlugin [ item.Name ] ) );
                    else {
                        // A plugin with no user entry is enabled and added to dicPlugin, so the
                        // lookup in the next loop finds it.
                        configPlugins.Default.Plugins.Add ( new ConfigObject ( item.Name, true ) );
                        dicPlugin.Add ( item.Name, true );
                    }
                }

                foreach ( IPluginNotifier item in notifiers ) {
                    if ( dicPlugin [ item.Name ] ) {
                        this.dicPluginsNotifier.Add ( item.Name, item );

                        // The proxy is set before Initialize, so the plugin already has it while
                        // it initializes.
                        item.WebProxyObject = this.WebProxyObject;

                        item.Initialize ( );

                        item.PropertyChanged += PluginNotifier_PropertyChanged;
                    }
                }

                // Because the check compares serialized JSON, any difference from the rebuilt
                // default, such as a newly found plugin, saves the default as the user config.
                if ( configPlugins.User.Count == 0 || configPlugins.User.ToJsonString ( ) != configPlugins.Default.ToJsonString ( ) ) {
                    configPlugins.SetUserConfig ( configPlugins.Default );
                    configPlugins.SaveUserConfig ( );
                }
            }
        }
    }
}
