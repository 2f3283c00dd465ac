/*
 * Extends the WPF DataGridCheckBoxColumn with two dependency properties: a field name and a flag
 * for whether the column is filtered. The column only stores them. The base type is written with
 * its full namespace because, inside Common.Controls, the short name resolves to this class.
 */
using System.Windows;

namespace Common.Controls
{
    /// <summary>
    /// 自定义CheckBox列表类
    /// </summary>
    public class DataGridCheckBoxColumn : System.Windows.Controls.DataGridCheckBoxColumn
    {
        /// <summary>
        /// 字段名称
        /// </summary>
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register("FieldName", typeof(string), typeof(DataGridCheckBoxColumn), new PropertyMetadata(""));

        /// <summary>
        /// 字段名称
        /// </summary>
        public string FieldName
        {
            // FieldName defaults to an empty string, not null.
            get => (string)this.GetValue(FieldNameProperty);
            set => this.SetValue(FieldNameProperty, value);
        }

        /// <summary>
        /// 获取或设置列是否有条件筛选
        /// </summary>
        public static readonly DependencyProperty IsColumnFilteredProperty = DependencyProperty.Register("IsColumnFiltered", typeof(bool), typeof(DataGridCheckBoxColumn), new PropertyMetadata(false));

        /// <summary>
        /// 获取或设置列是否有条件筛选
        /// </summary>
        public bool IsColumnFiltered
        {
            // IsColumnFiltered defaults to false until a caller sets it.
            get => (bool)this.GetValue(IsColumnFilteredProperty);
            set => this.SetValue(IsColumnFilteredProperty, value);
        }
    }
}
