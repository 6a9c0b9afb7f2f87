using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Color = System.Windows.Media.Color;

namespace ZenviVia.Wpf
{
    /// <summary>
    /// The window behind WPFMessageBox: a message, an optional icon, details in an area the user
    /// expands, and the buttons of a MessageBoxButton. Result is the button that closed it.
    /// </summary>
    public partial class WPFMessageBoxWindow : Window
    {
        /// <summary>
        /// Stays None, the enum's default, when the window is closed by anything but one of its
        /// buttons.
        /// </summary>
        public MessageBoxResult Result { get; private set; }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, MessageBoxButton button, ImageSource icon)
        {
            InitializeComponent();

            txtMessage.Text = messageBoxText;
            Title = caption;
            // Null or empty details leave the expander as the markup has it; only text makes it
            // visible.
            if (!string.IsNullOrEmpty(details))
            {
                txtDetails.Text = details;
                expDetails.Visibility = Visibility.Visible;
            }
            if (icon != null)
            {
                imgIcon.Source = icon;
                imgIcon.Visibility = Visibility.Visible;
            }

            // Every MessageBoxButton value gets its set: OK shows OK; OKCancel shows OK and
            // Cancel; YesNo shows Yes and No; YesNoCancel shows all three of those.
            bool hasOK = button == MessageBoxButton.OK || button == MessageBoxButton.OKCancel;
            bool hasYesNo = button == MessageBoxButton.YesNo || button == MessageBoxButton.YesNoCancel;
            btnOK.Visibility = hasOK ? Visibility.Visible : Visibility.Collapsed;
            btnYes.Visibility = hasYesNo ? Visibility.Visible : Visibility.Collapsed;
            // No always shows and hides together with Yes.
            btnNo.Visibility = btnYes.Visibility;
            btnCancel.Visibility = (button == MessageBoxButton.OKCancel || button == MessageBoxButton.YesNoCancel) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Image values with no case below, such as None, give no icon rather than an error.
        /// </summary>
        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, MessageBoxButton button, MessageBoxImage icon)
            : this(messageBoxText, caption, details, button, ToImageSource(icon))
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, MessageBoxButton button, Icon icon)
            : this(messageBoxText, caption, details, button, ToImageSource(icon))
        {
        }

        public WPFMessageBoxWindow(string messageBoxText)
            : this(messageBoxText, null, null, MessageBoxButton.OK, (ImageSource)null)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption)
            : this(messageBoxText, caption, null, MessageBoxButton.OK, (ImageSource)null)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details)
            : this(messageBoxText, caption, details, MessageBoxButton.OK, (ImageSource)null)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, MessageBoxButton button)
            : this(messageBoxText, caption, null, button, (ImageSource)null)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, MessageBoxButton button)
            : this(messageBoxText, caption, details, button, (ImageSource)null)
        {
        }

        /// <summary>
        /// These chain through the MessageBoxImage or Icon constructor with null details.
        /// </summary>
        public WPFMessageBoxWindow(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
            : this(messageBoxText, caption, null, button, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, MessageBoxImage icon)
            : this(messageBoxText, caption, null, MessageBoxButton.OK, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, MessageBoxImage icon)
            : this(messageBoxText, caption, details, MessageBoxButton.OK, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, MessageBoxButton button, Icon icon)
            : this(messageBoxText, caption, null, button, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, Icon icon)
            : this(messageBoxText, caption, null, MessageBoxButton.OK, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, Icon icon)
            : this(messageBoxText, caption, details, MessageBoxButton.OK, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, MessageBoxButton button, ImageSource icon)
            : this(messageBoxText, caption, null, button, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, ImageSource icon)
            : this(messageBoxText, caption, null, MessageBoxButton.OK, icon)
        {
        }

        public WPFMessageBoxWindow(string messageBoxText, string caption, string details, ImageSource icon)
            : this(messageBoxText, caption, details, MessageBoxButton.OK, icon)
        {
        }

        public void SetForegroundColor(Color color)
        {
            // A new brush on each call replaces the previous one; nothing is shared between
            // windows.
            Foreground = new SolidColorBrush(color);
        }

        public void SetBackgroundColor(Color color)
        {
            Background = new SolidColorBrush(color);
        }

        private static ImageSource ToImageSource(MessageBoxImage icon)
        {
            // Error and Stop share Hand's value, Warning shares Exclamation's and Information
            // shares Asterisk's, so those values land on these cases too.
            switch (icon)
            {
                case MessageBoxImage.Hand:
                    return ToImageSource(SystemIcons.Hand);
                case MessageBoxImage.Question:
                    return ToImageSource(SystemIcons.Question);
                case MessageBoxImage.Exclamation:
                    return ToImageSource(SystemIcons.Exclamation);
                case MessageBoxImage.Asterisk:
                    return ToImageSource(SystemIcons.Asterisk);
                default:
                    return null;
            }
        }

        private static ImageSource ToImageSource(Icon icon)
        {
            if (icon == null)
                return null;
            // Int32Rect.Empty takes the whole icon, and the empty size options keep the icon's own
            // size.
            return Imaging.CreateBitmapSourceFromHIcon(icon.Handle, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Each button's Tag must hold a MessageBoxResult; any other Tag throws
            // InvalidCastException on click, and the window stays open.
            Result = (MessageBoxResult)((Button)sender).Tag;
            Close();
        }
    }
}
