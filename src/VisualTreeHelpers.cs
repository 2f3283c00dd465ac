using Commom.Helper;
using System.Linq;
using System.Windows;

namespace Common.Controls.Dialog
{
    /// <summary>
    /// 可视化树查找帮助类
    /// </summary>
    public static class VisualTreeHelpers
    {
        /// <summary>
        /// 按名称查找可视化树中的子元素
        /// </summary>
        /// <typeparam name="T">子元素类型</typeparam>
        /// <param name="parent">父元素</param>
        /// <param name="childName">子元素名称</param>
        /// <returns>第一个类型为T且名称为childName的后代元素，找不到时为null</returns>
        public static T FindChild<T>(DependencyObject parent, string childName) where T : FrameworkElement
        {
            return parent.GetVisualChilds<T>().FirstOrDefault(x => x.Name == childName);
        }
    }
}
