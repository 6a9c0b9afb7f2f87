/*
 * Shows modal message dialogs through a static facade over WPFMessageBoxWindow and returns the
 * user's answer as a MessageBoxResult. Every Show overload runs the same sequence: build a window
 * through the constructor overload whose arguments match, assign Owner when one is passed, apply
 * the shared colors through SetColors, block on ShowDialog, then read the window's Result. The
 * overloads differ only in which of owner, caption, details, button set and icon they forward. The
 * icon may be a MessageBoxImage, a System.Drawing Icon or an ImageSource. ForegroundColor and
 * BackgroundColor are static state that every call reads, so a value set once colors all later
 * dialogs.
 */
namespace ZenviVia.Wpf
{
    using System.Windows;
    using System.Windows.Media;
    using System.Drawing;
    using Color = System.Windows.Media.Color;

    /// <summary>
    /// Keeps no per-dialog state of its own; each call creates, shows and then drops its own
    /// window, so concurrent or nested calls never share a window object.
    /// </summary>
    public static class WPFMessageBox
    {
        /// <summary>
        /// Text color for every dialog shown after it is set. Color resolves to
        /// System.Windows.Media.Color through the using alias, because the System.Drawing import
        /// needed for Icon brings in a second Color type. Leaving it at its default value means
        /// SetColors skips it and the window keeps its own foreground.
        /// </summary>
        public static Color ForegroundColor { get; set; }

        /// <summary>
        /// Background counterpart of ForegroundColor with the same rule: only a value different
        /// from default(Color) is pushed to the window. The value a dialog receives is whatever
        /// this property holds when its Show call reaches SetColors, so changing it later does not
        /// recolor a dialog already shown.
        /// </summary>
        public static Color BackgroundColor { get; set; }

        /// <summary>
        /// Message-only form; caption, buttons and icon are whatever the single-argument window
        /// constructor chooses.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText)
        {
            // A fresh window is built on every call, since a WPF window that has been closed
            // cannot be shown again.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText);
            // Colors are applied before the dialog opens so its first render already uses them;
            // applying them after ShowDialog would only affect a closed window.
            SetColors(ref wpfMessageBoxWindow);
            // ShowDialog blocks this call until the window closes. Its bool? return value is
            // ignored because the answer is read from Result instead.
            wpfMessageBoxWindow.ShowDialog();
            // Read only after ShowDialog has returned, so it holds whatever the window stored
            // while the user responded.
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Same as the message-only form, but the dialog is owned by the given window.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText)
        {
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText);
            // Owner must be assigned before ShowDialog for the dialog to be owned while it is
            // modal. WPF throws InvalidOperationException if the owner window has never been
            // shown, and a null owner leaves the dialog unowned, as in the overload above.
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Adds a caption; the default button set and icon are still left to the window
        /// constructor.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Adds a details string beside the message and caption; how it is laid out is decided
        /// inside WPFMessageBoxWindow, not here.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, string details)
        {
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            // Caption form with an owner. Like every owner overload, it differs from its unowned
            // twin only by the Owner assignment before colors and display.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details)
        {
            // Details form with an owner; the argument order matches the unowned details overload
            // with owner prepended.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// The MessageBoxButton value selects which buttons the window offers, which limits the
        /// answers the user can give and so the results this call normally returns.
        /// </summary>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button)
        {
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, string details, MessageBoxButton button)
        {
            // Combines details with an explicit button set; the arguments pass to the constructor
            // in the same order they arrive.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            // Owned variant of the caption-and-button form.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, MessageBoxButton button)
        {
            // Owned variant that carries details and an explicit button set.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // MessageBoxImage names one of WPF's standard symbol kinds; turning it into a picture
            // happens in the window constructor.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, string details, MessageBoxButton button, MessageBoxImage icon)
        {
            // Full unowned form with details, buttons and a standard symbol.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Owned variant of the caption, button and standard-symbol form.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, MessageBoxButton button, MessageBoxImage icon)
        {
            // Owner, details, buttons and standard symbol together; this is the widest
            // MessageBoxImage overload.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxImage icon)
        {
            // Standard symbol without a button argument, so the button set is the window's
            // default.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, string details, MessageBoxImage icon)
        {
            // Details plus a standard symbol, again with the window's default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxImage icon)
        {
            // Owned form with a standard symbol and default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, MessageBoxImage icon)
        {
            // Owned form with details, a standard symbol and default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, Icon icon)
        {
            // The System.Drawing.Icon family lets callers pass a GDI+ icon, such as one loaded
            // from a file or resource, instead of a standard symbol. Whatever conversion WPF
            // display needs is left to the window constructor.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, string details, MessageBoxButton button, Icon icon)
        {
            // Icon variant carrying details and an explicit button set.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, Icon icon)
        {
            // Owned Icon variant with an explicit button set.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, MessageBoxButton button, Icon icon)
        {
            // Widest Icon overload: owner, caption, details, buttons and icon.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, Icon icon)
        {
            // Icon without a button argument, leaving the button set to the window.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, string details, Icon icon)
        {
            // Icon and details with the window's default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, Icon icon)
        {
            // Owned Icon form with default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, Icon icon)
        {
            // Owned Icon form with details and default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="button">The button.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, ImageSource icon)
        {
            // The ImageSource family takes an image that is already a WPF type, such as a
            // BitmapImage or a DrawingImage, so it suits images built in WPF code.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="details">The details.</param>
        /// <param name="button">The button.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(string messageBoxText, string caption, string details, MessageBoxButton button, ImageSource icon)
        {
            // ImageSource variant with details and an explicit button set.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="button">The button.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, ImageSource icon)
        {
            // Owned ImageSource variant with an explicit button set.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="details">The details.</param>
        /// <param name="button">The button.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, MessageBoxButton button, ImageSource icon)
        {
            // Widest ImageSource overload; as in the others, Owner is set before SetColors and
            // ShowDialog.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, button, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(string messageBoxText, string caption, ImageSource icon)
        {
            // ImageSource without a button argument, so the window picks the buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="details">The details.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(string messageBoxText, string caption, string details, ImageSource icon)
        {
            // ImageSource with details and the window's default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, ImageSource icon)
        {
            // Owned ImageSource form with default buttons.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Shows a WPFMessageBox with a given ImageSource.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="messageBoxText">The messagebox text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="details">The details.</param>
        /// <param name="icon">The ImageSource</param>
        /// <returns>The user's response.</returns>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, string details, ImageSource icon)
        {
            // Owned ImageSource form with details and default buttons; this is the last overload,
            // and all of them funnel into SetColors below.
            WPFMessageBoxWindow wpfMessageBoxWindow = new WPFMessageBoxWindow(messageBoxText, caption, details, icon);
            wpfMessageBoxWindow.Owner = owner;
            SetColors(ref wpfMessageBoxWindow);
            wpfMessageBoxWindow.ShowDialog();
            return wpfMessageBoxWindow.Result;
        }

        /// <summary>
        /// Copies the static colors onto one window, treating default(Color) as "not set" for each
        /// color separately. It runs before ShowDialog in every overload.
        /// </summary>
        private static void SetColors(ref WPFMessageBoxWindow wpfMessageBoxWindow)
        {
            // Example: with ForegroundColor set to Colors.White and BackgroundColor never
            // assigned, only SetForegroundColor runs and the window keeps its own background. A
            // color deliberately set equal to default(Color) cannot be applied, because it cannot
            // be told apart from an unset one.
            if (ForegroundColor != default(Color))
            {
                wpfMessageBoxWindow.SetForegroundColor(ForegroundColor);
            }

            // Checked independently of the foreground, so either color can be customized alone.
            if (BackgroundColor != default(Color))
            {
                wpfMessageBoxWindow.SetBackgroundColor(BackgroundColor);
            }
        }
    }
}
