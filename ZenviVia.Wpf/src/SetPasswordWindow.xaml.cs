using System.Windows;

namespace ZenviVia.Wpf
{
    /// <summary>
    /// Asks for a new password twice; OK is enabled while both match, blank included.
    /// </summary>
    public partial class SetPasswordWindow : Window
    {
        public SetPasswordWindow()
        {
            InitializeComponent();
        }

        public string Password
        {
            get { return pwdPassword.Password; }
        }

        public string FooterText
        {
            get { return txtFooter.Text; }
            set { txtFooter.Text = value; }
        }

        private void Password_Changed(object sender, RoutedEventArgs e)
        {
            btnOK.IsEnabled = pwdPassword.Password == pwdConfirm.Password;
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
