// Plain stand-in for Awesomium's WPF WebControl, which cannot be had: only the members TrayPanels
// calls. It renders nothing; setting Source or reloading raises the main-frame loading events as a
// finished load would.
using System;
using System.Windows.Controls;
using System.Windows.Markup;
using Awesomium.Core;

[assembly: XmlnsDefinition("http://schemas.awesomium.com/winfx", "Awesomium.Windows.Controls")]

namespace Awesomium.Windows.Controls
{
    public class WebControl : Control, IDisposable
    {
        private Uri source;

        public WebControl()
        {
            IsLive = true;
        }

        public event EventHandler<JavascriptDialogEventArgs> ShowJavascriptDialog;
        public event EventHandler<LoadingFrameEventArgs> LoadingFrame;
        public event EventHandler<FrameEventArgs> LoadingFrameComplete;
        public event EventHandler<LoadingFrameFailedEventArgs> LoadingFrameFailed;
        public event EventHandler<LoginRequestEventArgs> LoginRequest;
        public event EventHandler<ShowCreatedWebViewEventArgs> ShowCreatedWebView;

        public WebSession WebSession { get; set; }

        public bool IsLive { get; private set; }

        public bool IsLoading { get; private set; }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                // Both events fire at once and never fail here; Awesomium raises them later, as
                // the page loads.
                if (LoadingFrame != null)
                    LoadingFrame(this, new LoadingFrameEventArgs { IsMainFrame = true });
                if (LoadingFrameComplete != null)
                    LoadingFrameComplete(this, new FrameEventArgs { IsMainFrame = true });
            }
        }

        public void Reload(bool ignoreCache)
        {
            Source = source;
        }

        public void Stop()
        {
        }

        public void Dispose()
        {
            IsLive = false;
        }
    }
}
