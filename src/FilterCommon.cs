/*
 * Holds one field's filter state: its name, type and reflected property, plus a set of values to
 * hide. AddFilter stores a predicate under the field name that reads the field from an item by
 * reflection and keeps the item unless that value is in PreviouslyFilteredItems. The set is read
 * each time the predicate runs, so later changes to it take effect without adding the filter
 * again.
 */
using Common.Public;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace Common.Controls
{
    /// <summary>
    /// 通用表格筛选类
    /// </summary>
    public sealed class FilterCommon : NotifyProperty
    {
        /// <summary>
        /// 是否筛选过
        /// </summary>
        private bool isFiltered;

        /// <summary>
        /// 初始化<see cref="FilterCommon"/>类的新实例
        /// </summary>
        public FilterCommon()
        {
            // Starting with an empty set lets Contains run safely before any values are hidden.
            this.PreviouslyFilteredItems = new HashSet<object>();
        }

        /// <summary>
        /// 获取或设置字段名称
        /// </summary>
        public string FieldName { get; set; }

        /// <summary>
        /// 获取或设置字段类型
        /// </summary>
        public Type FieldType { get; set; }

        /// <summary>
        /// 获取或设置字段属性
        /// </summary>
        public PropertyInfo FieldProperty { get; set; }

        /// <summary>
        /// 是否筛选过
        /// </summary>
        public bool IsFiltered
        {
            get => this.isFiltered;
            set
            {
                this.isFiltered = value;
                this.OnPropertyChanged("IsFiltered");
            }
        }

        /// <summary>
        /// 获取或设置屏蔽数据
        /// </summary>
        public HashSet<object> PreviouslyFilteredItems { get; set; }

        /// <summary>
        /// 获取或设置翻译
        /// </summary>
        public Loc Translate { get; set; }

        /// <summary>
        /// 添加筛选数据
        /// </summary>
        /// <param name="criteria">筛选数据</param>
        public void AddFilter(Dictionary<string, Predicate<object>> criteria)
        {
            // After the first add, IsFiltered stays true and later calls return early, which also
            // keeps Dictionary.Add from throwing on a duplicate FieldName key.
            if (this.IsFiltered)
                return;
            criteria.Add(this.FieldName, o => {
                object item;
                // DateTime values are cut to their date, so a value at 14:30 matches a stored
                // midnight of the same day; hidden dates must be stored date-only.
                if (this.FieldType == typeof(DateTime))
                    item = ((DateTime?)this.FieldProperty?.GetValue(o, null))?.Date;
                else
                    item = this.FieldProperty?.GetValue(o, null);
                // If FieldProperty is null, item is null and is hidden only when the set holds
                // null.
                return !this.PreviouslyFilteredItems.Contains(item);
            });
            this.IsFiltered = true;
        }
    }
}
