/*
 * Extends NovaButton with device-status values: a connection flag, a direction-mode flag,
 * controller name, mode and direction name, two IP strings and a device count. Each is a
 * dependency property, so a style or binding can read and set it. None has a change callback or
 * coercion, so the class never reacts to a value and only stores it for the visual template. The
 * static constructor redirects the default style key to this type, so WPF looks up a style keyed
 * by NovaDeviceButton instead of reusing the NovaButton one.
 */
using System.Windows;

namespace Common.Controls
{
    public class NovaDeviceButton : NovaButton
    {
        /// <summary>
        /// Registered without metadata, so an unset flag reads as false. The same holds for
        /// IsDirectionMode.
        /// </summary>
        public static readonly DependencyProperty IsConnectedProperty =
            DependencyProperty.Register("IsConnected",
            typeof(bool), typeof(NovaDeviceButton));

        /// <summary>
        /// 是否连接
        /// </summary>
        public bool IsConnected
        {
            // GetValue returns object, so the getter unboxes. Registration fixes the stored type
            // to bool, so the cast matches what SetValue accepts.
            get { return (bool)GetValue(IsConnectedProperty); }
            set { SetValue(IsConnectedProperty, value); }
        }

        public static readonly DependencyProperty IsDirectionModeProperty =
            DependencyProperty.Register("IsDirectionMode",
            typeof(bool), typeof(NovaDeviceButton));

        /// <summary>
        /// 是否入射模式
        /// </summary>
        public bool IsDirectionMode
        {
            get { return (bool)GetValue(IsDirectionModeProperty); }
            set { SetValue(IsDirectionModeProperty, value); }
        }

        /// <summary>
        /// The string properties here have no default metadata, so they read as null until set.
        /// Bindings and templates that read them should allow for null.
        /// </summary>
        public static readonly DependencyProperty ControllerNameProperty =
            DependencyProperty.Register("ControllerName",
            typeof(string), typeof(NovaDeviceButton));

        /// <summary>
        /// 控制器名称
        /// </summary>
        public string ControllerName
        {
            get { return (string)GetValue(ControllerNameProperty); }
            set { SetValue(ControllerNameProperty, value); }
        }

        public static readonly DependencyProperty ControllerModeProperty =
            DependencyProperty.Register("ControllerMode",
            typeof(string), typeof(NovaDeviceButton));

        /// <summary>
        /// 控制器模式
        /// </summary>
        public string ControllerMode
        {
            get { return (string)GetValue(ControllerModeProperty); }
            set { SetValue(ControllerModeProperty, value); }
        }

        public static readonly DependencyProperty DirectionNameProperty =
            DependencyProperty.Register("DirectionName",
            typeof(string), typeof(NovaDeviceButton));

        /// <summary>
        /// 控制器方向名称
        /// </summary>
        public string DirectionName
        {
            get { return (string)GetValue(DirectionNameProperty); }
            set { SetValue(DirectionNameProperty, value); }
        }

        public static readonly DependencyProperty ControllerIpProperty =
            DependencyProperty.Register("ControllerIp",
            typeof(string), typeof(NovaDeviceButton));

        /// <summary>
        /// 控制器IP
        /// </summary>
        public string ControllerIp
        {
            get { return (string)GetValue(ControllerIpProperty); }
            set { SetValue(ControllerIpProperty, value); }
        }

        /// <summary>
        /// Registered under its own name and backing field, separate from ControllerIp, so setting
        /// one never changes the other.
        /// </summary>
        public static readonly DependencyProperty ControllerIpOnlyProperty =
            DependencyProperty.Register("ControllerIpOnly",
            typeof(string), typeof(NovaDeviceButton));

        /// <summary>
        /// 控制器IP
        /// </summary>
        public string ControllerIpOnly
        {
            get { return (string)GetValue(ControllerIpOnlyProperty); }
            set { SetValue(ControllerIpOnlyProperty, value); }
        }

        /// <summary>
        /// Defaults to 0 when unset. Nothing here checks the range, so any int, including a
        /// negative one, is stored as given.
        /// </summary>
        public static readonly DependencyProperty DeviceCountProperty =
            DependencyProperty.Register("DeviceCount",
            typeof(int), typeof(NovaDeviceButton));

        /// <summary>
        /// 设备数量
        /// </summary>
        public int DeviceCount
        {
            get { return (int)GetValue(DeviceCountProperty); }
            set { SetValue(DeviceCountProperty, value); }
        }


        /// <summary>
        /// Without this override the control keeps its base class's default style key and renders
        /// with that style.
        /// </summary>
        static NovaDeviceButton() 
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaDeviceButton),
                       new FrameworkPropertyMetadata(typeof(NovaDeviceButton)));
        }
    }
}
