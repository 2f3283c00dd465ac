/*
 * An extension method that releases a WPF element. An IDisposable element is only disposed; any
 * other element has its bindings, clip, input captures, resources and DataContext cleared.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace Common.Controls
{
    /// <summary>
    /// FrameworkElement（WPF元素对象）的拓展静态类
    /// </summary>
    public static class FrameworkElementHelper
    {
        /// <summary>
        /// 释放WPF元素对象控件
        /// </summary>
        /// <param name="frameElement">需要释放的WPF元素对象控件</param>
        public static void ReleseElement(this FrameworkElement frameElement)
        {
            // Any exception, including one for a null element, is swallowed, and the steps after
            // the failing one are skipped.
            try
            {
                var id = frameElement as IDisposable;
                if (id != null)
                {
                    id.Dispose();
                    return;
                }

                //清除绑定
                BindingOperations.ClearAllBindings(frameElement);
                //清除剪切区域
                frameElement.Clip = null;
                //释放掉鼠标捕获
                frameElement.ReleaseMouseCapture();
                //释放掉触屏笔捕获
                frameElement.ReleaseStylusCapture();
                //释放掉触摸捕获
                frameElement.ReleaseAllTouchCaptures();
                //清除资源
                frameElement.Resources.Clear();
                // A local null DataContext is also inherited by child elements.
                frameElement.DataContext = null;
            }
            catch
            {
            }
        }
    }
}
