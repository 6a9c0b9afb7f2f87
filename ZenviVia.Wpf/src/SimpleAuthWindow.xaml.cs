using System.Windows;

namespace ZenviVia.Wpf
{
    /// <summary>
    /// Asks for a password; ShowDialog returns true on OK and false on cancel.
    /// </summary>
    public partial class SimpleAuthWindow : Window
    {
        public SimpleAuthWindow()
        {
            InitializeComponent();
        }

        public string Password
        {
            get { return pwdPassword.Password; }
        }

        private void BtnOK_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
