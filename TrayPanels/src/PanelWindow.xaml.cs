/*
 * Hosts a web page in a borderless tray panel whose toolbar toggles the pinned, topmost, taskbar,
 * locked and maximized states, with each setter swapping the button's style or image and applying
 * the window property. Maximizing saves the size, position and lock state, fills WorkingScreen and
 * forces the lock; restoring puts them back. The load events of the web control keep
 * webControlIsLoading current, and a background FlushMemory thread waits on that flag before
 * calling Utils.FlushMemory. On close the control is stopped and disposed, and the App's entries
 * at PanelIndex are marked closed and cleared.
 */
using Awesomium.Core;
using Awesomium.Windows.Controls;
using H.NotifyIcon;
using ZenviVia;
using ZenviVia.Crypto;
using ZenviVia.Wpf;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Interop;
using System.Diagnostics;
using System.Threading;
using System.Net.NetworkInformation;

namespace TrayPanels
{
	/// <summary>
	/// Interaction logic for PanelWindow.xaml
	/// </summary>
	public partial class PanelWindow : Window
	{
		/// <summary>
		/// Registered as dependency properties so XAML can bind to them; both default to null.
		/// </summary>
		public static readonly DependencyProperty UserButtonToolTipProperty = DependencyProperty.Register("UserButtonToolTip", typeof(string), typeof(PanelWindow), new FrameworkPropertyMetadata(null));
		public static readonly DependencyProperty PanelURLProperty = DependencyProperty.Register("PanelURL", typeof(Uri), typeof(PanelWindow), new FrameworkPropertyMetadata(null));

		/// <summary>
		/// Geometry captured when the panel maximizes and written back when it restores.
		/// </summary>
		private Size prevPanelSize = new Size();
		private Point prevPanelPosition = new Point();

		private bool panelIsLocked;
		public int PanelIndex { get; set; }
		/// <summary>
		/// Working area of the monitor holding the panel, refreshed after each drag, and used as
		/// the bounds when the panel maximizes.
		/// </summary>
		public System.Drawing.Rectangle WorkingScreen { get; set; }
		/// <summary>
		/// Like the other toggles, the setter shows the button pressed while the state is on.
		/// </summary>
		public bool PanelShowInTaskbar
		{
			get { return this.ShowInTaskbar; }
			set
			{
				if (value)
				{
					btnShowInTaskbar.Style = FindResource("IconButtonPressedStyle") as Style;
				}
				else
				{
					btnShowInTaskbar.Style = FindResource("IconButtonStyle") as Style;
				}
				this.ShowInTaskbar = value;
			}
		}
		public bool PanelIsTopmost
		{
			get { return this.Topmost; }
			set
			{
				if (value)
				{
					btnTopmost.Style = FindResource("IconButtonPressedStyle") as Style;
				}
				else
				{
					btnTopmost.Style = FindResource("IconButtonStyle") as Style;
				}
				this.Topmost = value;
			}
		}
		private bool panelIsPinned;
		public bool PanelIsPinned
		{
			get { return panelIsPinned; }
			set
			{
				if (value)
				{
					btnPin.Style = FindResource("IconButtonPressedStyle") as Style;
				}
				else
				{
					btnPin.Style = FindResource("IconButtonStyle") as Style;
				}
				panelIsPinned = value;
			}
		}
		private bool panelIsMaximized;
		/// <summary>
		/// Setting false while not maximized does nothing, so restoring only applies saved values
		/// that a maximize stored.
		/// </summary>
		public bool PanelIsMaximized
		{
			get { return panelIsMaximized; }
			set
			{
				if (value)
				{
					prevPanelSize.Width = this.Width;
					prevPanelSize.Height = this.Height;
					prevPanelPosition.X = this.Left;
					prevPanelPosition.Y = this.Top;
					// The lock state is saved before it is forced on below, so restoring returns
					// to it: an unlocked panel maximizes locked and restores unlocked.
					prevPanelIsLocked = PanelIsLocked;
					this.Width = WorkingScreen.Width;
					this.Height = WorkingScreen.Height;
					this.Left = WorkingScreen.Left;
					this.Top = WorkingScreen.Top;
					btnFullscreenImage.Source = new BitmapImage(new Uri("/default/images/toolbar/fullscreen_exit.png", UriKind.Relative));
					btnFullscreen.ToolTip = "Restore to normal";
					// Disabled so the user cannot unlock, and thus resize or drag, a maximized
					// panel.
					btnLock.IsEnabled = false;
					panelIsMaximized = true;
					PanelIsLocked = true;
				}
				else
				{
					if (panelIsMaximized)
					{
						this.Width = prevPanelSize.Width;
						this.Height = prevPanelSize.Height;
						this.Left = prevPanelPosition.X;
						this.Top = prevPanelPosition.Y;
						btnFullscreenImage.Source = new BitmapImage(new Uri("/default/images/toolbar/fullscreen.png", UriKind.Relative));
						btnFullscreen.ToolTip = "Maximize";
						btnLock.IsEnabled = true;
						panelIsMaximized = false;
						PanelIsLocked = prevPanelIsLocked;
						prevPanelIsLocked = PanelIsLocked;
					}
				}
			}
		}
		private bool prevPanelIsLocked;
		/// <summary>
		/// Locking blocks resizing here, and blocks dragging through the check in move_Window.
		/// </summary>
		public bool PanelIsLocked
		{
			get { return panelIsLocked; }
			set
			{
				if (value)
				{
					ResizeMode = System.Windows.ResizeMode.NoResize;
					btnLock.Style = FindResource("IconButtonPressedStyle") as Style;
					btnLockImage.Source = new BitmapImage(new Uri("/default/images/toolbar/lock.png", UriKind.Relative));
				}
				else
				{
					ResizeMode = System.Windows.ResizeMode.CanResize;
					btnLock.Style = FindResource("IconButtonStyle") as Style;
					btnLockImage.Source = new BitmapImage(new Uri("/default/images/toolbar/unlock.png", UriKind.Relative));
				}
				panelIsLocked = value;
			}
		}

		public Uri UserButtonURL { get; set; }
		public bool UserButtonURLBackground { get; set; }
		public string UserButtonToolTip
		{
			get { return (string)GetValue(UserButtonToolTipProperty); }
			set { SetValue(UserButtonToolTipProperty, value); }
		}
		public Uri PanelURL
		{
			get { return (Uri)GetValue(PanelURLProperty); }
			set { SetValue(PanelURLProperty, value); }
		}

		/// <summary>
		/// App holds the per-panel lists that are indexed by PanelIndex.
		/// </summary>
		private App currentApp = Application.Current as App;
		/// <summary>
		/// Written by the load handlers and read by the FlushMemory background thread, so it is
		/// volatile.
		/// </summary>
		private volatile bool webControlIsLoading = false;
		/// <summary>
		/// Stays false until the first login request; later requests refresh the credentials first.
		/// </summary>
		private bool proxyRequestFired = false;

		public PanelWindow()
		{
			// Must run before InitializeWebControl, because webControl is created by the XAML.
			InitializeComponent();
			InitializeWebControl();
			UserButtonURLBackground = true;
		}

		/// <summary>
		/// Only a real close reaches this, because the close button just hides the panel.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			base.OnClosed(e);
			
			try
			{
				if (webControl.IsLive)
				{
					// After Stop, the web core is pumped every 100 ms until loading ends, so the
					// control is disposed only once it is idle.
					webControl.Stop();
					while (webControl.IsLoading)
					{
						System.Threading.Thread.Sleep(100);
						WebCore.Update();
					}
					webControl.Dispose();
				}
			}
			catch (Exception) { }

			currentApp.ColPanels[PanelIndex].Status = currentApp.IconClosed;
			currentApp.ListPanelsWindows[PanelIndex] = null;
		}

		#region Event Handlers
		private void btnHome_Click(object sender, RoutedEventArgs e)
		{
			webControl.Source = PanelURL;
		}

		private void btnReload_Click(object sender, RoutedEventArgs e)
		{
			webControl.Reload(true);
			// Runs FlushMemory on a separate STA thread so the wait for the reload does not block
			// the UI.
			Thread thrdFlushMemory = new Thread(FlushMemory);
			thrdFlushMemory.SetApartmentState(ApartmentState.STA);
			thrdFlushMemory.Start();
		}

		/// <summary>
		/// In background mode the URL loads in a hidden view that shares the panel's session, and
		/// the panel then reloads; otherwise the panel navigates to it directly.
		/// </summary>
		private void btnUser_Click(object sender, RoutedEventArgs e)
		{
			if (UserButtonURLBackground)
			{
				WebCore.QueueWork(() => NavigateURL(UserButtonURL));
			}
			else
			{
				webControl.Source = UserButtonURL;
			}
		}

		private void btnPin_Click(object sender, RoutedEventArgs e)
		{
			PanelIsPinned = !panelIsPinned;
		}

		private void btnShowInTaskbar_Click(object sender, RoutedEventArgs e)
		{
			PanelShowInTaskbar = !PanelShowInTaskbar;
		}

		private void btnTopmost_Click(object sender, RoutedEventArgs e)
		{
			PanelIsTopmost = !Topmost;
		}

		private void btnLock_Click(object sender, RoutedEventArgs e)
		{
			PanelIsLocked = !panelIsLocked;
		}

		private void btnFullscreen_Click(object sender, RoutedEventArgs e)
		{
			PanelIsMaximized = !panelIsMaximized;
		}

		private void btnClose_Click(object sender, RoutedEventArgs e)
		{
			Hide();
		}

		private void move_Window(object sender, MouseButtonEventArgs e)
		{
			if (e.LeftButton == MouseButtonState.Pressed)
			{
				if (!panelIsLocked)
				{
					DragMove();
					// Taken from the monitor the panel now sits on, so a later maximize fills that
					// monitor.
					WorkingScreen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(this).Handle).WorkingArea;
				}
			}
		}
		
		private void wndPanelWindow_Closing(object sender, CancelEventArgs e)
		{
			
		}

		private void wndPanelWindow_Deactivated(object sender, EventArgs e)
		{
			// Panels auto-hide on losing focus unless they are topmost or pinned.
			if (!Topmost && IsVisible && !panelIsPinned)
			{
				Hide();
			}
		}

		private void wndPanelWindow_StateChanged(object sender, EventArgs e)
		{
			// A native maximize is turned back to Normal and sent through PanelIsMaximized, so the
			// panel fills WorkingScreen instead.
			if (WindowState == WindowState.Maximized)
			{
				WindowState = System.Windows.WindowState.Normal;
				PanelIsMaximized = true;
			}
		}

		private void wndPanelWindow_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				// Escape is swallowed so it never reaches the page or the window.
				e.Handled = true;
			}

			if (e.Key == Key.F1)
			{
				System.Windows.Forms.Screen currentScreen = System.Windows.Forms.Screen.FromHandle(new WindowInteropHelper(this).Handle);
				// F1 lists the display number, then width, height and position, e.g. "Width:
				// 400px" for a panel 400 wide.
				String panelInfo = String.Format("Display:\t{0}\n", Utils.GetScreenNumber(currentScreen));
				panelInfo += String.Format("Width: {0}px\n", this.Width);
				panelInfo += String.Format("Height: {0}px\n", this.Height);
				panelInfo += String.Format("PositionX: {0}px\n", this.Left);
				panelInfo += String.Format("PositionY: {0}px", this.Top);
				WPFMessageBox.Show(this, panelInfo, this.Title + " Panel Info", MessageBoxImage.Asterisk);
			}
		}

		private void webControl_ShowJavascriptDialog(object sender, JavascriptDialogEventArgs e)
		{
			// Prompt dialogs are left unhandled, so the control deals with them itself.
			if (e.DialogFlags.HasFlag(JSDialogFlags.HasPromptField))
			{
				return;
			}

			e.Handled = true;
			e.Cancel = true;
			// OK clears Cancel so the page sees the dialog accepted; any other result leaves it
			// cancelled.
			if (WPFMessageBox.Show(this, e.Message, currentApp.AppName + ": " + this.Title, GetJSDialogButtons(e.DialogFlags), MessageBoxImage.Asterisk) == MessageBoxResult.OK)
			{
				e.Cancel = false;
			}
		}

		private void webControl_ShowCreatedWebView(object sender, ShowCreatedWebViewEventArgs e)
		{
			Uri targetURL = e.TargetURL;
			// Popups never open inside the app; only absolute http or https targets go on to the
			// default browser, so a mailto or relative target is dropped.
			if (targetURL == null || !targetURL.IsAbsoluteUri ||
				(targetURL.Scheme != Uri.UriSchemeHttp && targetURL.Scheme != Uri.UriSchemeHttps))
			{
				return;
			}
			// When redirection is set, the user must confirm with OK before the browser opens.
			if (currentApp.ConfigApp.Global.AwesomiumRedirection == true)
			{
				if (WPFMessageBox.Show(this, String.Format("You will be redirected to the URL:\n{0}", e.TargetURL.OriginalString), currentApp.AppName + ": " + this.Title, MessageBoxButton.OKCancel, MessageBoxImage.Warning) != MessageBoxResult.OK)
				{
					return;
				}
			}
			Process.Start(targetURL.AbsoluteUri);
		}

		private void webControl_LoginRequest(object sender, LoginRequestEventArgs e) {
			if (currentApp.ConfigApp.Global.ProxyUseAuth == true)
			{
				// The first request uses the stored credentials; a repeat request calls
				// SetProxyCredentials before they are read.
				if (proxyRequestFired)
				{
					currentApp.SetProxyCredentials();
				}

				e.Username = currentApp.ProxyUserFullName;
				e.Password = CryptoHelper.DecryptString(currentApp.ProxyPassword, currentApp.AppCryptoParameters);
				e.Handled = EventHandling.Handled;
				e.Cancel = false;
			}
			else
			{
				e.Cancel = true;
			}
			// Set even when the request is cancelled.
			proxyRequestFired = true;
		}
		
		private void webControl_LoadingFrameFailed(object sender, LoadingFrameFailedEventArgs e)
		{
			// Only main-frame events touch the flag, so an iframe finishing cannot mark the page
			// loaded.
			if (e.IsMainFrame)
			{
				webControlIsLoading = false;
			}
		}

		private void webControl_LoadingFrameComplete(object sender, FrameEventArgs e)
		{
			if (e.IsMainFrame)
			{
				webControlIsLoading = false;
			}
		}
		
		private void webControl_LoadingFrame(object sender, LoadingFrameEventArgs e)
		{
			if (e.IsMainFrame)
			{
				webControlIsLoading = true;
			}
		}
		#endregion

		#region My Functions
		private void InitializeWebControl()
		{
			webControl.ShowJavascriptDialog += webControl_ShowJavascriptDialog;
			webControl.LoadingFrame += webControl_LoadingFrame;
			webControl.LoadingFrameComplete += webControl_LoadingFrameComplete;
			webControl.LoadingFrameFailed += webControl_LoadingFrameFailed;
			webControl.LoginRequest += webControl_LoginRequest;
			webControl.ShowCreatedWebView += webControl_ShowCreatedWebView;
		}

		/// <summary>
		/// A confirm-style dialog with a cancel button gets OK and Cancel; an alert gets OK only.
		/// </summary>
		private MessageBoxButton GetJSDialogButtons(JSDialogFlags dialogFlags)
		{
			if (dialogFlags.HasFlag(JSDialogFlags.HasCancelButton))
			{
				return MessageBoxButton.OKCancel;
			}
			
			return MessageBoxButton.OK;
		}

		/// <summary>
		/// The view is 300 by 300 and not shown; its popups are cancelled. It shares the panel's
		/// session, so the panel reload sees its cookies, and is disposed once its page has loaded.
		/// </summary>
		private void NavigateURL(Uri url)
		{
			WebView view = WebCore.CreateWebView(300, 300, webControl.WebSession);
			view.ShowCreatedWebView += (s, e) => { e.Cancel = true; };
			view.LoadingFrameComplete += (s, e) => {
				if (!e.IsMainFrame)
				{
					return;
				}
				webControl.Reload(true);
				// Disposal is queued rather than called directly, so the view is not disposed
				// inside its own event handler.
				WebCore.QueueWork(view.Dispose);
			};
			view.Source = url;
		}

		private void FlushMemory()
		{
			bool mutexCreated;
			// With the named mutex, one flush runs at a time; a call that finds it already exists
			// returns without flushing.
			using (Mutex mutex = new Mutex(true, "FlushMemoryPanelWindow", out mutexCreated))
			{
				if (mutexCreated)
				{
					try
					{
						while (webControlIsLoading)
						{
							Thread.Sleep(100);
							// The web core may only be driven from the panel's own thread.
							Dispatcher.Invoke(WebCore.Update);
						}
						// Waits 10 seconds after the main frame stops loading, then flushes.
						Thread.Sleep(10000);
						Utils.FlushMemory();
					}
					catch (Exception) { }
				}
			}
		}
		#endregion
	}
}
