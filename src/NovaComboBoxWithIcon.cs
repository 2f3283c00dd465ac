using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using System.Windows;
using System.Windows.Media;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Collections;
using System.Reflection;
using System.Windows.Controls.Primitives;

namespace Common.Controls
{
    /// <summary>
    /// A drop-down with a title, tip, icon and unit. When search is enabled, typing filters the
    /// bound list in place.
    /// </summary>
    public class NovaComboBoxWithIcon : ComboBox
    {
        public static readonly DependencyProperty IsSearchEnableProperty;

        /// <summary>
        /// 标题
        /// </summary>
        public static readonly DependencyProperty TitleProperty;

        /// <summary>
        /// 标题的宽度
        /// </summary>
        public static readonly DependencyProperty TitleWidthProperty;

        /// <summary>
        /// 标题的Tip提示
        /// </summary>
        public static readonly DependencyProperty TitleTipProperty;

        /// <summary>
        /// 标题的Tip是否显示
        /// </summary>
        public static readonly DependencyProperty TitleTipVisibilityProperty;

        /// <summary>
        /// 图标图片
        /// </summary>
        public static readonly DependencyProperty IconProperty;

        public static readonly DependencyProperty IconColWidthProperty;

        public static readonly DependencyProperty IconWidthProperty;

        public static readonly DependencyProperty UnitProperty;

        static NovaComboBoxWithIcon()
        {
            IsSearchEnableProperty = DependencyProperty.Register(
                "IsSearchEnable", typeof(bool), typeof(NovaComboBoxWithIcon),
                new PropertyMetadata(false, (d, e) => ((NovaComboBoxWithIcon)d).OnIsSearchEnableChanged((bool)e.NewValue)));

            TitleProperty = DependencyProperty.Register(
                "Title", typeof(string), typeof(NovaComboBoxWithIcon));

            // The title column is 100 wide unless set. Icon sizes default to 0.
            TitleWidthProperty = DependencyProperty.Register(
                "TitleWidth", typeof(double), typeof(NovaComboBoxWithIcon), new PropertyMetadata(100.0));

            TitleTipProperty = DependencyProperty.Register(
                "TitleTip", typeof(string), typeof(NovaComboBoxWithIcon));

            TitleTipVisibilityProperty = DependencyProperty.Register(
                "TitleTipVisibility", typeof(Visibility), typeof(NovaComboBoxWithIcon));

            IconProperty = DependencyProperty.Register(
                "Icon", typeof(ImageSource), typeof(NovaComboBoxWithIcon));

            IconColWidthProperty = DependencyProperty.Register(
                "IconColWidth", typeof(int), typeof(NovaComboBoxWithIcon), new PropertyMetadata(0));

            IconWidthProperty = DependencyProperty.Register(
                "IconWidth", typeof(int), typeof(NovaComboBoxWithIcon), new PropertyMetadata(0));

            UnitProperty = DependencyProperty.Register(
                "Unit", typeof(string), typeof(NovaComboBoxWithIcon));

            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(
                typeof(NovaComboBoxWithIcon), new FrameworkPropertyMetadata(typeof(NovaComboBoxWithIcon)));
        }

        public NovaComboBoxWithIcon()
        {
            // Opening on button release lets a click anywhere on the control show the list, not
            // just a click on the arrow.
            MouseLeftButtonUp+= NovaComboBoxWithIcon_MouseLeftButtonUp;

            // Removes the keyboard focus rectangle.
            FocusVisualStyle = null;
        }

        private void NovaComboBoxWithIcon_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (IsEnabled)
            {
                if (!IsDropDownOpen)
                {
                    IsDropDownOpen = true;
                    
                }

               
            }
        }

        /// <summary>
        /// Unfiltered copy of the items. It is the source every search runs against.
        /// </summary>
        private ObservableCollection<object> DataSource=new ObservableCollection<object>();

        /// <summary>
        /// True while the search refills the bound list, so that only other changes to the items
        /// clear the copy.
        /// </summary>
        private bool isFiltering;

        /// <summary>
        /// The key handler that runs the search while it is enabled.
        /// </summary>
        private KeyEventHandler searchKeyUp;

        /// <summary>
        /// The view model replaced or changed the items, so the next search copies them again.
        /// </summary>
        protected override void OnItemsChanged(System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (!isFiltering) DataSource.Clear();
        }

        /// <summary>
        /// 是否搜索
        /// </summary>
        public bool IsSearchEnable
        {
            get { return (bool)GetValue(IsSearchEnableProperty); }
            set { SetValue(IsSearchEnableProperty, value); }
        }

        /// <summary>
        /// Runs on each change of IsSearchEnable, however it is set: true adds the search handler,
        /// and false removes it and ends editing.
        /// </summary>
        private void OnIsSearchEnableChanged(bool value)
        {
            if (value == true)
            {
                IsTextSearchEnabled = true;

                // Editable so the user can type the text that drives the filter.
                IsEditable = true;

                // Runs after each key release. Escape and the arrow keys are skipped so that
                // closing the drop-down or moving through the results leaves the list as it is.
                searchKeyUp = (s, e) =>
                {
                    //esc
                    if (e.Key == Key.Escape || e.Key == Key.Up || e.Key == Key.Down || e.Key == Key.Left || e.Key == Key.Right)
                        return;

                        
                    // The copy must exist before the bound list is cleared below. It is filled
                    // only while empty.
                    if (ItemsSource!=null && DataSource.Count == 0)
                    {
                        foreach (var item in ItemsSource)
                        {
                            DataSource.Add(item);
                        }
                    }

                    if (DataSource.Count == 0)
                        return;

                    var searchSource = new ObservableCollection<object>();

                    var memberName = DisplayMemberPath;

                    // Every item is read through the first item's type.
                    var property = DataSource[0].GetType().GetProperty(memberName);

                    if (string.IsNullOrEmpty(memberName))
                    {
                        //如果DisplayMemberPath不设置，则取控件展示值

                        foreach (var item in DataSource)
                        {
                            // Case-sensitive substring match, e.g. "ab" matches "Cab" but not
                            // "AB".
                            if (item.ToString().Contains(Text))
                            {
                                // The matching items themselves go back, so the view model
                                // keeps its objects and the selection its identity.
                                searchSource.Add(item);
                            }
                        }

                    }
                    else
                    {
                        //如果DisplayMemberPath设置，则根据成员取控件展示值

                        foreach (var item in DataSource)
                        {
                            // memberName must be a single property name on the item type. An
                            // item whose member value is null does not match.
                            var memberValue = property.GetValue(item);

                            if (memberValue != null && memberValue.ToString().Contains(Text))
                            {
                                searchSource.Add(item);
                            }
                        }
                    }

                        

                    // The list is the bound source property's value, or ItemsSource itself
                    // when the items were set in code. It must be an IList, and it is cleared
                    // and refilled in place.
                    var bindingExpression = GetBindingExpression(ItemsControl.ItemsSourceProperty);



                    var propertyInfo = bindingExpression?.ResolvedSource.GetType().GetProperty(bindingExpression.ResolvedSourcePropertyName);

                    var list = (IList)(propertyInfo == null ? ItemsSource : propertyInfo.GetValue(bindingExpression.ResolvedSource));

                    isFiltering = true;
                    list.Clear();

                    // Empty text matches every item, so all items come back.
                    foreach (var item in searchSource.Count>0 || !string.IsNullOrEmpty(Text)? searchSource : DataSource)
                    {
                        list.Add(item);
                    }
                    isFiltering = false;



                    // Enter with exactly one match selects it.
                    if (e.Key == Key.Return && list.Count == 1)
                    {
                        SetValue(SelectedItemProperty, list[0]);
                    }

                    // Keeps the list open so results show while typing.
                    IsDropDownOpen = true;
                };
                KeyUp += searchKeyUp;

            }
            else
            {
                KeyUp -= searchKeyUp;
                IsEditable = false;
            }
        }

        /// <summary>
        /// 标题
        /// </summary>
        public string Title
        {
            get
            {
                return (string)GetValue(TitleProperty);
            }
            set
            {
                SetValue(TitleProperty, value);
            }
        }

        /// <summary>
        /// 标题宽度
        /// </summary>
        public double TitleWidth
        {
            get
            {
                return (double)GetValue(TitleWidthProperty);
            }
            set
            {
                SetValue(TitleWidthProperty, value);
            }
        }

        /// <summary>
        /// 标题的TIP
        /// </summary>
        public string TitleTip
        {
            get
            {
                return (string)GetValue(TitleTipProperty);
            }
            set
            {
                SetValue(TitleTipProperty, value);
            }
        }

        /// <summary>
        /// TIP是否显示
        /// </summary>
        public Visibility TitleTipVisibility
        {
            get
            {
                return (Visibility)GetValue(TitleTipVisibilityProperty);
            }
            set
            {
                SetValue(TitleTipVisibilityProperty, value);
            }
        }

        /// <summary>
        /// 图标图片
        /// </summary>
        public ImageSource Icon
        {
            get
            {
                return (ImageSource)GetValue(IconProperty);
            }
            set
            {
                SetValue(IconProperty, value);
            }
        }

        public int IconColWidth
        {
            get
            {
                return (int)GetValue(IconColWidthProperty);
            }
            set
            {
                SetValue(IconColWidthProperty, value);
            }
        }

        public int IconWidth
        {
            get
            {
                return (int)GetValue(IconWidthProperty);
            }
            set
            {
                SetValue(IconWidthProperty, value);
            }
        }

        public string Unit
        {
            get
            {
                return (string)GetValue(UnitProperty);
            }
            set
            {
                SetValue(UnitProperty, value);
            }
        }
    }
}
