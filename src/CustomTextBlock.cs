/*
 * A templated control that draws nothing itself; it only exposes the Text and Fill dependency
 * properties, and its look comes from a default style keyed by this type, whose template can bind
 * to them.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    /// <summary>
    /// 自定义文本框类
    /// </summary>
    public class CustomTextBlock : Control
    {
        /// <summary>
        /// 静态构造函数，初始化静态变量
        /// </summary>
        static CustomTextBlock()
        {
            // Overriding the default style key makes WPF look for a theme style keyed by
            // CustomTextBlock instead of Control's; if none is found, the control has no template
            // and shows nothing.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(CustomTextBlock), new FrameworkPropertyMetadata(typeof(CustomTextBlock)));
        }

        /// <summary>
        /// 文本框默认内容
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(CustomTextBlock), new PropertyMetadata(string.Empty));

        /// <summary>
        /// 获取或设置文本框内容
        /// </summary>
        public string Text
        {
            get
            {
                // Text defaults to string.Empty through its metadata, so reading it before any set
                // returns an empty string, not null.
                return (string)GetValue(TextProperty);
            }
            set
            {
                SetValue(TextProperty, value);
            }
        }

        /// <summary>
        /// 设置前景色的静态变量
        /// </summary>
        public static readonly DependencyProperty FillProperty = DependencyProperty.Register("Fill", typeof(Brush), typeof(CustomTextBlock));

        /// <summary>
        /// 获取或设置文本框前景色
        /// </summary>
        public Brush Fill
        {
            get
            {
                // Fill is registered without metadata, so it reads as null until set or styled.
                return (Brush)GetValue(FillProperty);
            }
            set
            {
                SetValue(FillProperty, value);
            }
        }
    }
}
