// Plain stand-in for the Awesomium web engine (Awesomium.Core), which cannot be had: only the
// members TrayPanels calls. It renders nothing; setting a view's Source raises the main-frame
// loading events as a finished load would, and QueueWork runs its action.
using System;

namespace Awesomium.Core
{
    public enum LogLevel
    {
        None,
        Normal,
        Verbose
    }

    public enum EventHandling
    {
        Default,
        Handled
    }

    [Flags]
    public enum JSDialogFlags
    {
        None = 0,
        HasCancelButton = 2,
        HasPromptField = 4
    }

    public class WebConfig
    {
        public string LogPath { get; set; }
        public bool ReduceMemoryUsageOnNavigation { get; set; }
        public LogLevel LogLevel { get; set; }
        public string UserAgent { get; set; }
    }

    public class WebPreferences
    {
        public string ProxyConfig { get; set; }
    }

    /// <summary>
    /// The stand-in's session keeps no cookies or cache.
    /// </summary>
    public class WebSession : IDisposable
    {
        public void ClearCookies()
        {
        }

        public void ClearCache()
        {
        }

        public void Dispose()
        {
        }
    }

    public static class WebCore
    {
        public static bool IsInitialized { get; private set; }

        public static void Initialize(WebConfig config)
        {
            IsInitialized = true;
        }

        public static void Shutdown()
        {
            IsInitialized = false;
        }

        public static WebSession CreateWebSession(string dataPath, WebPreferences preferences)
        {
            return new WebSession();
        }

        public static WebView CreateWebView(int width, int height, WebSession session)
        {
            return new WebView(session);
        }

        public static void QueueWork(Action work)
        {
            work();
        }

        /// <summary>
        /// Nothing is pending in the stand-in.
        /// </summary>
        public static void Update()
        {
        }
    }

    /// <summary>
    /// An off-screen view; setting Source completes the main-frame load at once.
    /// </summary>
    public class WebView : IDisposable
    {
        private Uri source;

        internal WebView(WebSession session)
        {
            WebSession = session;
        }

        public event EventHandler<ShowCreatedWebViewEventArgs> ShowCreatedWebView;
        public event EventHandler<FrameEventArgs> LoadingFrameComplete;

        public WebSession WebSession { get; private set; }

        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                if (LoadingFrameComplete != null)
                    LoadingFrameComplete(this, new FrameEventArgs { IsMainFrame = true });
            }
        }

        public void Dispose()
        {
        }
    }

    public class FrameEventArgs : EventArgs
    {
        public bool IsMainFrame { get; internal set; }
    }

    public class LoadingFrameEventArgs : FrameEventArgs
    {
    }

    public class LoadingFrameFailedEventArgs : FrameEventArgs
    {
    }

    public class JavascriptDialogEventArgs : EventArgs
    {
        public JSDialogFlags DialogFlags { get; internal set; }
        public string Message { get; internal set; }
        public bool Handled { get; set; }
        public bool Cancel { get; set; }
    }

    public class LoginRequestEventArgs : EventArgs
    {
        public string Username { get; set; }
        public string Password { get; set; }
        public EventHandling Handled { get; set; }
        public bool Cancel { get; set; }
    }

    public class ShowCreatedWebViewEventArgs : EventArgs
    {
        public Uri TargetURL { get; internal set; }
        public bool Cancel { get; set; }
    }
}
