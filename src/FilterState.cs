/*
 * Registers an attached bool IsFiltered, false by default, that marks any DependencyObject as
 * filtered; the static getter and setter read and write it on the given object.
 */
using System.Windows;

namespace Common.Controls
{
    /// <summary>
    /// 使用附加属性IsFiltered标识数据元素是否已被过滤
    /// </summary>
    public class FilterState : DependencyObject
    {
        public static readonly DependencyProperty IsFilteredProperty =
            DependencyProperty.RegisterAttached("IsFiltered", typeof(bool), typeof(FilterState),
            new UIPropertyMetadata(false));

        public static bool GetIsFiltered(DependencyObject obj)
        {
            // The registered bool type and default keep this cast valid.
            return (bool)obj.GetValue(IsFilteredProperty);
        }

        public static void SetIsFiltered(DependencyObject obj, bool value)
        {
            obj.SetValue(IsFilteredProperty, value);
        }
    }
}
