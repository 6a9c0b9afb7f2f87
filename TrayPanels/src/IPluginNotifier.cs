using System;
using System.ComponentModel;
using System.Net;
using System.Windows.Media;

namespace TrayPanels.PluginContracts
{
    /// <summary>
    /// The contract of a MEF plug-in in a subfolder of "plugins": it is initialized with the app's
    /// proxy, and each PropertyChanged it raises shows a tray balloon with its NotifyText,
    /// NotifyImage and NotifyTimeout (milliseconds, 0 or less keeps the balloon open).
    /// </summary>
    public interface IPluginNotifier : INotifyPropertyChanged, IDisposable
    {
        string Name { get; }

        string NotifyText { get; }

        ImageSource NotifyImage { get; }

        int NotifyTimeout { get; }

        IWebProxy WebProxyObject { get; set; }

        void Initialize();
    }
}
