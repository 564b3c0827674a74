/*
 * Lets a PasswordBox's text take part in data binding through attached properties, since the box's
 * own Password is not a dependency property. Setting Attach to true subscribes PasswordChanged,
 * which copies typed text into the Password attached property. A change arriving from a binding
 * goes through OnPasswordChanged, which writes it into the box. The private IsUpdating flag keeps
 * these two paths from feeding each other.
 */
using System.Windows;
using System.Windows.Controls;

namespace WinApp.View
{
    /// <summary>
    /// PasswordBox绑定帮助类
    /// </summary>
    public static class PasswordBoxHelper
    {
        public static void SetAttach(DependencyObject dp, bool value)
        {
            dp.SetValue(AttachProperty, value);
        }

        public static bool GetAttach(DependencyObject dp)
        {
            return (bool)dp.GetValue(AttachProperty);
        }

        public static string GetPassword(DependencyObject dp)
        {
            return (string)dp.GetValue(PasswordProperty);
        }

        public static void SetPassword(DependencyObject dp, string value)
        {
            dp.SetValue(PasswordProperty, value);
        }

        /// <summary>
        /// IsUpdating is a private per-box flag, false by default, that is true only while
        /// PasswordChanged is copying the box's text into the Password property.
        /// </summary>
        static bool GetIsUpdating(DependencyObject dp)
        {
            return (bool)dp.GetValue(IsUpdatingProperty);
        }

        static void SetIsUpdating(DependencyObject dp, bool value)
        {
            dp.SetValue(IsUpdatingProperty, value);
        }

        // 附加属性:Password
        public static readonly DependencyProperty PasswordProperty =
            DependencyProperty.RegisterAttached(
                "Password",
                typeof(string),
                typeof(PasswordBoxHelper),
                new FrameworkPropertyMetadata(string.Empty, OnPasswordChanged));

        /// <summary>
        /// 密码修改方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void OnPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //将方法贴附给密码修改事件（传进来的时候，方法就是一个值，这个方法就可以接收到这个对象和具体的对象）
            if (d is PasswordBox passwordBox)
            {
                // The handler is removed before the box is written, so setting
                // passwordBox.Password does not raise PasswordChanged and call SetPassword again
                // from inside this callback.
                passwordBox.PasswordChanged -= PasswordChanged;

                // When the change came from typing (IsUpdating true), the box already holds this
                // text, so it is not written back into itself.
                if (!GetIsUpdating(passwordBox))
                {
                    passwordBox.Password = (string)e.NewValue;
                }

                // The handler is added here even when Attach is false, so any change of the
                // Password property also starts copying typed text back. Removing it first keeps
                // repeated changes from stacking duplicate subscriptions.
                passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        // AttachProperty :一旦设置这个属性为true，passwordbox 就和指定的字段绑定
        public static readonly DependencyProperty AttachProperty =
            DependencyProperty.RegisterAttached(
                "Attach",
                typeof(bool),
                typeof(PasswordBoxHelper),
                new PropertyMetadata(false, Attach));

        /// <summary>
        /// 附加属性改变方法
        /// </summary>
        /// <param name="d"></param>
        /// <param name="e"></param>
        static void Attach(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Objects that are not a PasswordBox are ignored.
            if (d is PasswordBox passwordBox)
            {
                if (passwordBox == null) return;

                // Removal depends on the old value and adding on the new value. A switch from
                // false to true adds one subscription, and a switch from true to false removes it.
                if ((bool)e.OldValue)
                    passwordBox.PasswordChanged -= PasswordChanged;

                if ((bool)e.NewValue)
                    passwordBox.PasswordChanged += PasswordChanged;
            }
        }

        // 记录是否正在更新，false时可以更新
        static readonly DependencyProperty IsUpdatingProperty =
            DependencyProperty.RegisterAttached("IsUpdating", typeof(bool), typeof(PasswordBoxHelper));

        /// <summary>
        /// 密码修改方法2
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        static void PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is PasswordBox passwordBox)
            {
                // The flag must be set before SetPassword, because SetPassword runs
                // OnPasswordChanged synchronously. For example, typing "a" sets the flag to true
                // and calls SetPassword("a"). OnPasswordChanged then sees the flag and skips
                // writing the box, and the flag is cleared afterwards.
                SetIsUpdating(passwordBox, true);
                SetPassword(passwordBox, passwordBox.Password);
                SetIsUpdating(passwordBox, false);
            }
        }
    }
}
