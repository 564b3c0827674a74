/*
 * Lets the user pick a screen point and saves it as Settings.Instance.CursorPoint. A parent
 * window, when given, is hidden while this window is open and shown again when it closes. The
 * saved point is marked on load, a mouse-up anywhere opens a confirm box, and confirming stores
 * the point where the mouse was released. The back button closes on a short press, while a press
 * held 500 ms highlights it and only cancels that mouse-up.
 */
using CommunityToolkit.Mvvm.Messaging;
using WinApp.Class;
using WinApp.Common.Tools;
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace WinApp.View {
    /// <summary>
    /// SettingFocusWindow.xaml 的交互逻辑
    /// </summary>
    public partial class SettingFocusWindow : Window {
        private Window? _ParentWindow;
        private Point _SelectedPoint;
        private Point _MouseDownPoint;
        /// <summary>
        /// Set by the hold timer; the next window mouse-up clears it and does not open the confirm
        /// box.
        /// </summary>
        private bool _IsCenterButtonLongClick;
        /// <summary>
        /// Non-null only while a press on the back button is being timed.
        /// </summary>
        private DispatcherTimer? MouseDownTimer;

        public SettingFocusWindow() : this(null) { }

        public SettingFocusWindow(Window? parentWindow) {
            InitializeComponent();
            _ParentWindow = parentWindow;

            if (_ParentWindow != null) {
                _ParentWindow.Hide();
                if (Application.Current.MainWindow is MainWindow mW) {
                    mW.HideWindow(false, nameof(SettingFocusWindow));
                }
            }

            this.Loaded += SettingFocusWindow_Loaded;
        }

        private void SettingFocusWindow_Loaded(object sender, RoutedEventArgs e) {
            AdjustViewport();
            IntiView();
        }

        private void AdjustViewport() {
            const int maxHeight = 1080;

            double screenHeight = SystemParameters.PrimaryScreenHeight;
            double screenWidth = SystemParameters.PrimaryScreenWidth;

            // At 1080 pixels or more the window keeps its XAML size; on smaller screens it takes
            // the screen size and the viewbox scales its content uniformly.
            if (screenHeight < maxHeight) {
                this.Width = screenWidth;
                this.Height = screenHeight;
                viewBox.Stretch = Stretch.Uniform;
            }
        }

        private void IntiView() {
            this.focus.Height = this.focus.Width = 60;
            // Shifting by half the 60-pixel size centres the marker on the saved point: a point of
            // (500, 300) draws it from (470, 270) to (530, 330), with the tip at (460, 320).
            focusTransform.X = focusTransform.Y = -30;

            Point curPoint = Settings.Instance.CursorPoint;
            this.focus.Margin = new Thickness(curPoint.X, curPoint.Y, 0, 0);

            this.focusTip.Visibility = Visibility.Visible;
            this.focusTip.Margin = new Thickness(curPoint.X - 40, curPoint.Y + 20, 0, 0);
        }

        private void Window_MouseMove(object sender, MouseEventArgs e) {
        }

        private void Window_MouseUp(object sender, MouseButtonEventArgs e) {
            // After a hold on the back button, this mouse-up only restores the button's normal
            // background.
            if (_IsCenterButtonLongClick) {
                _IsCenterButtonLongClick = false;
                this.BtnBack.Background = (Brush)new BrushConverter().ConvertFromString("#01FFFFFF")!;
                return;
            }

            // While the confirm box is open, further mouse-ups do not replace the chosen point.
            if (this.MsgBox.Visibility != Visibility.Visible) {
                _MouseDownPoint = e.GetPosition(null);
                this.MsgBox.Visibility = Visibility.Visible;
            }
        }

        private void btnSure_Click(object sender, RoutedEventArgs e) {
            Settings.Instance.CursorPoint = _MouseDownPoint;
            CloseWindow();
            //保存鼠标位置
            Serilog.Log.Information($"保存鼠标位置:{_MouseDownPoint}");
        }

        private void btnClose_Click(object sender, RoutedEventArgs e) {
            this.MsgBox.Visibility = Visibility.Hidden;
        }

        private void CloseWindow() {
            if (_ParentWindow != null) {
                _ParentWindow.Show();
                Utils.SetTopCustomBar(_ParentWindow, true);
                // Clearing the parent means a second close cannot show it again.
                _ParentWindow = null;
            }

            this.Close();
        }

        private void BtnBack_MouseDown(object sender, MouseButtonEventArgs e) {
            _SelectedPoint = e.GetPosition(this);

            // Creating the timer only when none exists keeps repeated presses from starting extra
            // timers.
            if (MouseDownTimer == null) {
                MouseDownTimer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(500) };
                MouseDownTimer.Tick += MouseDownTimer_Tick;
                MouseDownTimer.Start();
            }
        }

        private void MouseDownTimer_Tick(object? sender, EventArgs e) {
            _IsCenterButtonLongClick = true;
            MouseDownTimer?.Stop();
            MouseDownTimer = null;
            //长按变色
            this.BtnBack.Background = (Brush)Application.Current.FindResource("ThemeColour");
        }

        private void BtnBack_MouseUp(object sender, MouseButtonEventArgs e) {
            MouseDownTimer?.Stop();
            MouseDownTimer = null;
            // A release before the 500 ms tick counts as a plain click and closes the window.
            if (!_IsCenterButtonLongClick) {
                CloseWindow();
            }
        }
    }
}
