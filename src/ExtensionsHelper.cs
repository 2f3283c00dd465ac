using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;

namespace Commom.Helper
{
    /// <summary>
    /// 可视化树的拓展方法
    /// </summary>
    public static class ExtensionsHelper
    {
        /// <summary>
        /// 获取可视化树中所有T类型的子元素
        /// </summary>
        /// <typeparam name="T">子元素类型</typeparam>
        /// <param name="parent">父元素</param>
        /// <returns>所有T类型的后代元素，按深度优先顺序</returns>
        public static List<T> GetVisualChilds<T>(this DependencyObject parent) where T : DependencyObject
        {
            var childs = new List<T>();
            // Walks the whole subtree, so parts nested inside panels or borders are found too.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                var child = VisualTreeHelper.GetChild(parent, i);
                if (child is T item)
                {
                    childs.Add(item);
                }
                childs.AddRange(child.GetVisualChilds<T>());
            }
            return childs;
        }
    }
}
