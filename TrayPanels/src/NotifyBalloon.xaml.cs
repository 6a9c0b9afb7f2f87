/*
 * Custom balloon content for a tray icon: it exposes a title, an image and text as dependency
 * properties for its XAML to bind, and sends user actions back to the owning TaskbarIcon. A
 * right-click or the close button asks the parent TaskbarIcon to close the balloon. When the icon
 * raises its balloon-closing event, the control marks the event handled and sets isClosing, so
 * hovering no longer restarts the close timer. When the fade-out completes, the hosting Popup is
 * closed, which requires the control to sit directly inside a Popup.
 */
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows;

using H.NotifyIcon;

namespace TrayPanels
{
    public partial class NotifyIconBalloon : UserControl
    {

        /// <summary>
        /// Both string properties default to an empty string rather than null.
        /// </summary>
        public static readonly DependencyProperty BalloonTitleProperty = DependencyProperty.Register("BalloonTitle", typeof(string), typeof(NotifyIconBalloon),
                                                                            new FrameworkPropertyMetadata(""));


        public static readonly DependencyProperty BalloonImageProperty = DependencyProperty.Register("BalloonImage", typeof(ImageSource), typeof(NotifyIconBalloon),
                                                                            new PropertyMetadata(null));

        public static readonly DependencyProperty BalloonTextProperty = DependencyProperty.Register("BalloonText", typeof(string), typeof(NotifyIconBalloon),
                                                                            new FrameworkPropertyMetadata(""));


        public string BalloonTitle
        {
            get { return (string)GetValue(BalloonTitleProperty); }
            set { SetValue(BalloonTitleProperty, value); }
        }
        public ImageSource BalloonImage
        {
            get { return (ImageSource)GetValue(BalloonImageProperty); }
            // Assigning a non-null source makes the image element visible and stores the source;
            // assigning null changes nothing, so an earlier image stays.
            set { if (value != null) { imgNotifyBalloon.Visibility = System.Windows.Visibility.Visible; SetValue(BalloonImageProperty, value); } }
        }
        public string BalloonText
        {
            get { return (string)GetValue(BalloonTextProperty); }
            set { SetValue(BalloonTextProperty, value); }
        }

        /// <summary>
        /// Set only by OnBalloonClosing and never cleared here, so once closing has begun, hovering
        /// cannot keep the balloon alive.
        /// </summary>
        private bool isClosing = false;

        public NotifyIconBalloon()
        {
            InitializeComponent();
            // Registering in the constructor lets the icon's balloon-closing event reach
            // OnBalloonClosing for this instance.
            TaskbarIcon.AddBalloonClosingHandler(this, this.OnBalloonClosing);
        }

        private void NotifyBalloon_PreviewMouseRightButtonDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            NotifyBalloon_Close();
        }
        
        private void OnBalloonClosing(object sender, RoutedEventArgs e)
        {
            e.Handled = true; //suppresses system close animation
            isClosing = true; //flags control as about to close
        }

        private void grid_MouseEnter(object sender, MouseEventArgs e)
        {
            if (isClosing) return;

            //if the tooltip is finally closing, it should not be revived
            //by sliding the mouse over it. isClosing is set in OnBalloonClosing.

            //prevent the tooltip from closing
            //because the mouse moved over it
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.ResetBalloonCloseTimer();
        }

        private void OnFadeOutCompleted(object sender, EventArgs e)
        {
            // The cast assumes the direct parent is a Popup; setting IsOpen to false takes the
            // balloon off screen.
            Popup pp = (Popup)this.Parent;
            pp.IsOpen = false;
        }


        private void BtnClose_Click(object sender, RoutedEventArgs e)
        {
            NotifyBalloon_Close();
        }


        #region NotifyBalloon_Close

        /// <summary>
        /// Shared by the close button and right-click; it looks up the owning TaskbarIcon on each
        /// call instead of keeping a reference.
        /// </summary>
        private void NotifyBalloon_Close()
        {
            TaskbarIcon tb = TaskbarIcon.GetParentTaskbarIcon(this);
            tb.CloseBalloon();
        }

        #endregion
    }
}
