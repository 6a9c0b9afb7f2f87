/*
 * A borderless WPF dialog for getting an OAuth2 access code by hand. The user opens
 * AccessCodeRequestUri in a browser, pastes the code, and Finish closes the dialog with
 * DialogResult true. The caller sets the URI before showing the window and reads AccessCode after
 * ShowDialog returns.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Input;
using System.Diagnostics;

namespace OAuth2
{
    /// <summary>
    /// OAuth2RequestWindow
    /// </summary>
    public partial class OAuth2RequestWindow : Window
    {
        /// <summary>
        /// The metadata gives no default, so AccessCode is null until something sets it.
        /// </summary>
        public static readonly DependencyProperty AccessCodeProperty = DependencyProperty.Register("AccessCode", typeof(string), typeof(OAuth2RequestWindow), new FrameworkPropertyMetadata());

        public string AccessCode
        {
            get { return (string)GetValue(AccessCodeProperty); }
            set { SetValue(AccessCodeProperty, value); }
        }

        /// <summary>
        /// A plain property. BtnGetCode_Click calls ToString on it, so it must be set first.
        /// </summary>
        public Uri AccessCodeRequestUri { get; set; }

        public OAuth2RequestWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The window has no system title bar, so this bar is the only way to drag it. DragMove
        /// needs the left button down, so other buttons do nothing.
        /// </summary>
        private void GrdTitleBar_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }

        private void TxtAccessCode_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Whitespace counts as text here, so a single space still enables Finish.
            if (string.IsNullOrEmpty(txtAccessCode.Text))
            {
                btnFinish.IsEnabled = false;
                return;
            }
            btnFinish.IsEnabled = true;
        }

        private void BtnGetCode_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(AccessCodeRequestUri.ToString());
        }

        private void BtnPermissions_Click(object sender , RoutedEventArgs e)
        {
            Process.Start("https://security.google.com/settings/security/permissions");
        }

        private void BtnFinish_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult closes a window shown with ShowDialog, and ShowDialog then
            // returns this value.
            this.DialogResult = true;
        }

        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }
    }
}
