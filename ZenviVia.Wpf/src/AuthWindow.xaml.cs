using System.Windows;

namespace ZenviVia.Wpf
{
    /// <summary>
    /// Asks for a user as "DOMAIN\user" or "user" and a password; UserName and Domain are split
    /// from the user text after OK.
    /// </summary>
    public partial class AuthWindow : Window
    {
        public AuthWindow()
        {
            InitializeComponent();
        }

        public string InfoText
        {
            get { return txtInfo.Text; }
            set { txtInfo.Text = value; }
        }

        public string FooterText
        {
            get { return txtFooter.Text; }
            set { txtFooter.Text = value; }
        }

        public string UserFullName
        {
            get { return txtUser.Text; }
            set { txtUser.Text = value; }
        }

        public string UserName
        {
            // IndexOf gives -1 when there is no backslash, so the +1 makes it 0 and the whole text
            // is the user: "DOM\bob" gives "bob", "bob" gives "bob".
            get { return UserFullName.Substring(UserFullName.IndexOf('\\') + 1); }
        }

        public string Domain
        {
            get
            {
                int separator = UserFullName.IndexOf('\\');
                // With no backslash the domain is empty, never null: "DOM\bob" gives "DOM".
                return separator < 0 ? string.Empty : UserFullName.Substring(0, separator);
            }
        }

        public string Password
        {
            get { return pwdPassword.Password; }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            // In WPF, setting DialogResult closes a window opened with ShowDialog, and throws if
            // the window was not opened that way.
            DialogResult = true;
        }
    }
}
