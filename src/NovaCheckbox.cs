/*
 * CheckBox subclass that looks up its default style by its own type and declares its own string
 * Content dependency property.
 */
using System.Windows.Controls;
using System.Windows;

namespace Common.Controls
{
    public class NovaCheckbox : CheckBox
    {
        /// <summary>
        /// 内容
        /// </summary>
        public static readonly DependencyProperty ContentProperty;

        static NovaCheckbox()
        {
            // A separate dependency property from ContentControl.ContentProperty despite the
            // shared name; the Content accessor below reads and writes only this one.
            ContentProperty = DependencyProperty.Register(
                "Content", typeof(string), typeof(NovaCheckbox));

            // The template then comes from a style keyed to NovaCheckbox rather than the one for
            // CheckBox.
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NovaCheckbox), new FrameworkPropertyMetadata(typeof(NovaCheckbox)));
        }

        /// <summary>
        /// 内容
        /// </summary>
        public string Content
        {
            get
            { 
                return (string)GetValue(ContentProperty);
            }
            set
            {
                SetValue(ContentProperty, value);
            }
        }
    }
}
