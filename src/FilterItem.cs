using System;

namespace Common.Controls
{
    /// <summary>
    /// 过滤菜单元素
    /// </summary>
    public class FilterItem : NotifyProperty, IFilter
    {
        /// <summary>
        /// 标识复选框的初始状态
        /// </summary>
        bool initialState;

        /// <summary>
        /// 标识当前复选框是否被选中
        /// </summary>
        bool isChecked;

        /// <summary>
        /// 过滤项的显示文本
        /// </summary>
        public object Content { get; set; }

        /// <summary>
        /// 过滤项文本的长度
        /// </summary>
        public int ContentLength { get; set; }

        /// <summary>
        /// 过滤项的数据类型
        /// </summary>
        public Type FieldType { get; set; }

        /// <summary>
        /// 初始化复选框的状态
        /// </summary>
        public bool Initialize
        {
            // Sets the baseline and the current state together. It raises no notification and
            // leaves IsChanged as it was.
            set
            {
                initialState = value;
                isChecked = value;
            }
        }

        /// <summary>
        /// 标识复选框的状态是否已被改变
        /// </summary>
        public bool IsChanged { get; set; }

        /// <summary>
        /// 检验过滤元素是否被选中
        /// </summary>
        public bool IsChecked
        {
            set
            {
                isChecked = value;

                // The value is compared only to the baseline, so toggling back clears the flag.
                // E.g. initial true, then set false, then set true gives IsChanged false.
                IsChanged = value != initialState;

                this.OnPropertyChanged("IsChecked");
            }
            get
            {
                return isChecked;
            }
        }

        /// <summary>
        /// 过滤表达式标签，用来生成过滤表达式
        /// </summary>
        public object Label { get; set; }

        /// <summary>
        /// 过滤菜单的等级
        /// </summary>
        public int Level { get; set; }
    }
}
