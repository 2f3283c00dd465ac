/*
 * A ListBoxItem whose default style is keyed to its own type and which carries a string title.
 */
using System.Windows;
using System.Windows.Controls;
 

namespace Common.Controls
{
    public class NovaListBoxItem : ListBoxItem
    {
        /// <summary>
        /// 通道标题
        /// </summary>
        public static readonly DependencyProperty ContentProperty =
                DependencyProperty.Register("Content", typeof(string), typeof(NovaListBoxItem));

        static NovaListBoxItem()  //该静态构造函数用于重写依赖属性的元数据
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaListBoxItem),
                       new FrameworkPropertyMetadata(typeof(NovaListBoxItem)));
        }

        /// <summary>
        /// 通道标题
        /// </summary>
        public string Content
        {
            // This string-typed Content hides the inherited object-typed Content in C# code. The
            // two are separate dependency properties.
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }
    }


}
