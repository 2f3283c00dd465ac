/*
 * Pages a full collection inside a DataGrid: items given through ItemsSourceAll are copied into a
 * private list, and only one page-sized slice of them is assigned to ItemsSource. Changes to
 * SplitPagesVisibilty, Pages, CountOfPage and CurrentPage all funnel into UpdateControlAll, which
 * recomputes the page count and slice and then refreshes one of two pagers taken from the control
 * template. Grids of more than five pages use a full pager with ellipsis and first/last buttons,
 * and smaller ones use a simple row of up to five numbered buttons. Nothing is refreshed until
 * OnApplyTemplate has looked up the template parts, so the template must be applied before paging
 * takes effect.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    /// <summary>
    /// DataGrid的功能补充类,补充分页功能.
    /// </summary>
    public class NovaDataGrid : DataGrid
    {
        #region 属性
        /// <summary>
        /// 显示分页按钮的属性
        /// </summary>
        public static readonly DependencyProperty SplitPagesVisibiltyProperty;

        /// <summary>
        /// 允许显示分页按钮的属性的Get set方法
        /// </summary>
        public Visibility SplitPagesVisibilty
        {
            get { return (Visibility)GetValue(SplitPagesVisibiltyProperty); }
            set { SetValue(SplitPagesVisibiltyProperty, value); }
        }

        /// <summary>
        /// 未分页情况下的ItemSource
        /// </summary>
        public static readonly DependencyProperty ItemsSourceAllProperty;

        /// <summary>
        /// 总页数属性
        /// </summary>
        public static readonly DependencyProperty PagesProperty;

        /// <summary>
        /// 每页行数属性
        /// </summary>
        public static readonly DependencyProperty CountOfPageProperty;

        /// <summary>
        /// 分页按钮简化属性
        /// </summary>
        public static readonly DependencyProperty IsSimpleProperty;

        /// <summary>
        /// 当前页属性
        /// </summary>
        public static readonly DependencyProperty CurrentPageProperty;
        //Property绑定
        static NovaDataGrid()
        {
            // When this is not Visible, Update assigns the whole list to ItemsSource instead of
            // one page, but the page count is still computed.
            SplitPagesVisibiltyProperty = DependencyProperty.Register(
                        "SplitPagesVisibilty",          //名称
                        typeof(Visibility),     //属性类型
                        typeof(NovaDataGrid),    // 属性所有者类型
                        new PropertyMetadata(Visibility.Visible, SplitPagesVisibiltyPropertyChangedCallback)); //默认值和值变更回调方放（可选）    

            // Each new ItemsSourceAll value is copied into the private list through
            // Update(IEnumerable), which also resets paging to page 1.
            ItemsSourceAllProperty = DependencyProperty.Register(
                        "ItemsSourceAll",
                        typeof(IEnumerable),
                        typeof(NovaDataGrid),
                        new PropertyMetadata(null, (d, e) =>
                        {
                            if (d is NovaDataGrid dg)
                            {
                                dg.Update(dg.ItemsSourceAll);
                            }
                        }));

            // The callback runs only when the value actually changes, so the nested
            // UpdateControlAll call made from inside Update stops after one extra pass. IsSimple
            // is true below six pages, the same threshold UpdateControlAll uses to choose the
            // pager.
            PagesProperty = DependencyProperty.Register(
                        "Pages",
                        typeof(int),
                        typeof(NovaDataGrid),
                        new PropertyMetadata(1, (d, e) =>
                        {
                            if (!(d is NovaDataGrid dg)) return;
                            int newPage = (int)e.NewValue;
                            dg.IsSimple = newPage < 6;
                            dg.UpdateControlAll();
                        }));

            // The default of 0 means unset: both Update overloads replace 0 with 15 before
            // dividing by it.
            CountOfPageProperty = DependencyProperty.Register(
                        "CountOfPage",
                        typeof(int),
                        typeof(NovaDataGrid),
                        new PropertyMetadata(0, (d, e) =>
                        {
                            if (!(d is NovaDataGrid dg)) return;
                            dg.UpdateControlAll();
                        }));

            IsSimpleProperty = DependencyProperty.Register(
                        "IsSimple",//属性名
                        typeof(bool),//值类型
                        typeof(NovaDataGrid),//所有者类型
                        new PropertyMetadata(false));//默认值

            // The guard means page changes made before the template supplies btnCenterOne do not
            // trigger a refresh.
            CurrentPageProperty = DependencyProperty.Register(
                        "CurrentPage",
                        typeof(int),
                        typeof(NovaDataGrid),
                        new PropertyMetadata(1, (d, e) =>
                        {
                            if (!(d is NovaDataGrid dg)) return;
                            if (dg._btnCenterOne == null) return;
                            dg.UpdateControlAll();
                        }));

            // Makes the control look up a style keyed by its own type, and that style's template
            // must supply the named pager parts.
            DefaultStyleKeyProperty.OverrideMetadata(//默认样式
                        typeof(NovaDataGrid),
                        new FrameworkPropertyMetadata(typeof(NovaDataGrid)));
        }
        //属性变更方法
        private static void SplitPagesVisibiltyPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            if(sender is NovaDataGrid dataGrid)
            {
                dataGrid.UpdateControlAll();
            }
        }
        #endregion

        //存储所有数据的集合
        private List<object> _list = new List<object>();
        //按钮选中时的画刷
        private Brush brush = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#FF176FBF"), (Color)ColorConverter.ConvertFromString("#2B176FBF"),new Point(0.5,1),new Point(0.5,0));

        /// <summary>
        /// Paired with brush: defaultbrush paints unselected simple-pager buttons, and brush marks
        /// the current page.
        /// </summary>
        private Brush defaultbrush = new LinearGradientBrush((Color)ColorConverter.ConvertFromString("#FFB9B9B9"), (Color)ColorConverter.ConvertFromString("#FFF2F2F2"), new Point(0.5, 1), new Point(0.5, 0));

        //分页按钮以及分页下拉菜单
        private Button _btnPrev = null;
        /// <summary>
        /// Parts of the full pager, filled from the template by InitControls.
        /// </summary>
        private Button _btnOne = null;
        private Button _btnDotPrev = null;
        private Button _btnCenterOne = null;
        private Button _btnCenterTwo = null;
        private Button _btnCenterThree = null;
        private Button _btnCenterFour = null;
        private Button _btnCenterFive = null;
        private Button _btnDotNext = null;
        private Button _btnLast = null;
        private Button _btnNext = null;
        /// <summary>
        /// Parts of the simple pager (suffix S), filled by InitControlsSimple.
        /// </summary>
        private Button _btnPrevS = null;
        private Button _btnCenterOneS = null;
        private Button _btnCenterTwoS = null;
        private Button _btnCenterThreeS = null;
        private Button _btnCenterFourS = null;
        private Button _btnCenterFiveS = null;
        private Button _btnNextS = null;
        /// <summary>
        /// The page-size ComboBox is shared by both pagers and is looked up in both Init methods,
        /// and its non-null value is what lets UpdateControlAll run.
        /// </summary>
        private ComboBox _cmbBox = null;
        //分页按钮列表,提供给切换方法.
        private List<Button> _simpleButtons = new List<Button>();
        //初始化默认值
        public NovaDataGrid()
        {
            // Assigning the default value raises no change callback, so no refresh happens here.
            CurrentPage = 1;
        }

        /// <summary>
        /// 重写选择单元格事件
        /// </summary>
        protected override void OnSelectedCellsChanged(SelectedCellsChangedEventArgs e)
        {
            //取消选择所有单元格
            this.UnselectAllCells();
        } 
        

        #region ItemsSourceAll属性 源属性的get set方法
        /// <summary>
        /// 未分页数据源属性
        /// </summary>
        public IEnumerable ItemsSourceAll
        {
            get { return (IEnumerable)GetValue(ItemsSourceAllProperty); }
            set { SetValue(ItemsSourceAllProperty, value); }
        }
        #endregion
        /// <summary>
        /// 更新方法
        /// 更新ItemsSourceAll集合
        /// </summary>
        /// <param name="itemsSourceAll"></param>
        public void Update(IEnumerable itemsSourceAll)
        {
            // The list is a snapshot, so later changes to the source collection are not shown
            // until ItemsSourceAll is set again.
            _list.Clear();
            // If the page was not already 1, the CurrentPage callback may refresh here against the
            // just-cleared list, and the UpdateControlAll call below then refreshes with the
            // copied items.
            this.CurrentPage = 1;
            if (itemsSourceAll != null)
            {
                foreach (object data in itemsSourceAll)
                {
                    _list.Add(data);
                }
            }
            // Zero means no page size was chosen yet, so 15 is used.
            if(this.CountOfPage == 0)
            {
                this.CountOfPage = 15;
            }
            // Recomputes pages and the slice and redraws the pager. It does nothing before the
            // template has been applied.
            UpdateControlAll();
        }
        /// <summary>
        /// 更新数据的集合的方法
        /// </summary>
        public void Update()
        {
            // Same zero guard as the other overload, so the division below never uses a page size
            // of 0.
            if (this.CountOfPage == 0)
            {
                this.CountOfPage = 15;
            }
            // This is ceiling division. For example, 31 items at 15 per page give 31 % 15 = 1 > 0,
            // so 2 + 1 = 3 pages, while 30 items give exactly 2 and an empty list gives 0.
            Pages = _list.Count % CountOfPage > 0 ? _list.Count / CountOfPage + 1 : _list.Count / CountOfPage;

            // Also set here so IsSimple follows Pages even when Pages did not change and its
            // callback did not run.
            IsSimple = Pages < 6;
            if (SplitPagesVisibilty == Visibility.Visible)
            {
                // For example, page 3 at 15 per page skips 30 items and takes indices 30–44. A new
                // List is built on every refresh, and the last page may be shorter.
                ItemsSource = _list.Skip((CurrentPage - 1) * CountOfPage).Take(CountOfPage).ToList();
            }
            else
            {
                ItemsSource = _list;
            }
        }

        /// <summary>
        /// 全选 取消全选
        /// </summary>
        private void OnSelectAllHeaderChecked(object sender, RoutedEventArgs e)
        {
            // IsChecked is nullable, so an indeterminate (null) state counts as unchecked and
            // clears the selection.
            if ((sender as CheckBox).IsChecked == true)
            {
                this.SelectAll();
            }
            else
            {
                this.UnselectAll();
            }
        }

        #region Pages CountOfPage IsSimple
        /// <summary>
        /// 总页码属性
        /// </summary>
        public int Pages
        {
            get { return (int)GetValue(PagesProperty); }
            set { SetValue(PagesProperty, value); }
        }
        /// <summary>
        /// 每页条数属性
        /// </summary>
        public int CountOfPage
        {
            get { return (int)GetValue(CountOfPageProperty); }
            set { SetValue(CountOfPageProperty, value); }
        }

        /// <summary>
        /// 分页简单切换属性
        /// </summary>
        public bool IsSimple
        {
            get { return (bool)GetValue(IsSimpleProperty); }
            set { SetValue(IsSimpleProperty, value); }
        }
        /// <summary>
        /// 当前页的属性
        /// </summary>
        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }
        #endregion

        /// <summary>
        /// 重载方法,应用模板时自动执行
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Both Init methods must run before UpdateControlAll, because that method returns
            // early until _cmbBox has been set.
            InitControls();
            InitControlsSimple();
            UpdateControlAll();
        }

        /// <summary>
        /// 更新分页按钮状态,页码状态
        /// </summary>
        public void UpdateControlAll()
        {
            // A null ComboBox means the template has not been applied, so there are no buttons to
            // update yet.
            if (_cmbBox == null) return;
            Update();
            // More than five pages need the full pager with ellipses, and five or fewer fit on the
            // simple numbered row.
            if(Pages > 5)
            {
                UpdateControl();
            }
            else
            {
                UpdateControlSimple();
            }
            
        }

        #region 简化版分页切换

        /// <summary>
        /// 初始化简化版分页控件
        /// </summary>
        private void InitControlsSimple()
        {
            // GetTemplateChild with "as Button" yields null for a missing part. Because the
            // methods below use these fields directly, the template must provide every named part.
            this._btnPrevS = GetTemplateChild("btnPrevS") as Button;
            this._btnCenterOneS = GetTemplateChild("btnCenterOneS") as Button;
            this._btnCenterTwoS = GetTemplateChild("btnCenterTwoS") as Button;
            this._btnCenterThreeS = GetTemplateChild("btnCenterThreeS") as Button;
            this._btnCenterFourS = GetTemplateChild("btnCenterFourS") as Button;
            this._btnCenterFiveS = GetTemplateChild("btnCenterFiveS") as Button;
            this._btnNextS = GetTemplateChild("btnNextS") as Button;
            this._cmbBox = GetTemplateChild("cmbCountOfPage") as ComboBox;
            //将分页按钮加入到列表中
            _simpleButtons.Clear();
            // List index i stands for page i + 1, which is how UpdateControlSimple finds the
            // current page's button.
            _simpleButtons.Add(_btnCenterOneS);
            _simpleButtons.Add(_btnCenterTwoS);
            _simpleButtons.Add(_btnCenterThreeS);
            _simpleButtons.Add(_btnCenterFourS);
            _simpleButtons.Add(_btnCenterFiveS);
            BindClickSimple();
            UpdateControlSimple();
        }

        /// <summary>
        /// 简化版分页按钮状态检测
        /// </summary>
        private void UpdateControlSimple()
        {
            // One numbered button is shown per existing page. For example, Pages = 3 shows the
            // first three buttons and collapses the fourth and fifth.
            _btnCenterOneS.Visibility = Pages >= 1 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterTwoS.Visibility = Pages >= 2 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterThreeS.Visibility = Pages >= 3 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterFourS.Visibility = Pages >= 4 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterFiveS.Visibility = Pages >= 5 ? Visibility.Visible : Visibility.Collapsed;

            // Enabling Prev and Next only inside 1..Pages keeps their ±1 clicks from leaving that
            // range.
            _btnPrevS.IsEnabled = CurrentPage > 1;
            _btnNextS.IsEnabled = CurrentPage < Pages;
            //将所有按钮的背景颜色设为初始值
            _btnCenterOneS.Background = _btnCenterTwoS.Background = _btnCenterThreeS.Background = _btnCenterFourS.Background = _btnCenterFiveS.Background = defaultbrush;
            _btnCenterOneS.Foreground = _btnCenterTwoS.Foreground = _btnCenterThreeS.Foreground = _btnCenterFourS.Foreground = _btnCenterFiveS.Foreground = Brushes.Black;
            // Page 0 is raised to 1 before it is used as an index. The index CurrentPage - 1 needs
            // CurrentPage from 1 to 5, matching the five buttons.
            if (CurrentPage == 0) CurrentPage = 1;
            _simpleButtons[CurrentPage - 1].Background = brush;
            _simpleButtons[CurrentPage - 1].Foreground = Brushes.White;
        }
        /// <summary>
        /// 简化版分页按钮绑定方法
        /// </summary>
        private void BindClickSimple()
        {
            // Each click only sets CurrentPage, and its change callback then re-slices the data
            // and redraws the buttons.
            _btnPrevS.Click += (s, e) => CurrentPage -= 1;
            _btnCenterOneS.Click += (s, e) => CurrentPage = 1;
            _btnCenterTwoS.Click += (s, e) => CurrentPage = 2;
            _btnCenterThreeS.Click += (s, e) => CurrentPage = 3;
            _btnCenterFourS.Click += (s, e) => CurrentPage = 4;
            _btnCenterFiveS.Click += (s, e) => CurrentPage = 5;
            _btnNextS.Click += (s, e) => CurrentPage += 1;
            // CurrentPage is reset first, so the CountOfPage callback already slices from page 1.
            _cmbBox.SelectionChanged += (s, e) =>
            {
                CurrentPage = 1;
                // Page size grows by 5 per item: index 0 gives 15, 1 gives 20, and 2 gives 25. An
                // index of -1 (no selection) gives 10.
                CountOfPage = _cmbBox.SelectedIndex * 5 + 15;
                // Re-slices even when the size did not change, in which case the CountOfPage
                // callback does not fire.
                Update();
            };
        }
        #endregion




        /// <summary>
        /// 初始化控件方法
        /// </summary>
        private void InitControls()
        {
            // Looks up the full pager's parts, and BindClick then dereferences each of them, so
            // all must exist in the template.
            this._btnPrev = GetTemplateChild("btnPrev") as Button;
            this._btnOne = GetTemplateChild("btnOne") as Button;
            this._btnDotPrev = GetTemplateChild("btnDotPrev") as Button;
            this._btnCenterOne = GetTemplateChild("btnCenterOne") as Button;
            this._btnCenterTwo = GetTemplateChild("btnCenterTwo") as Button;
            this._btnCenterThree = GetTemplateChild("btnCenterThree") as Button;
            this._btnCenterFour = GetTemplateChild("btnCenterFour") as Button;
            this._btnCenterFive = GetTemplateChild("btnCenterFive") as Button;
            this._btnDotNext = GetTemplateChild("btnDotNext") as Button;
            this._btnLast = GetTemplateChild("btnLast") as Button;
            this._btnNext = GetTemplateChild("btnNext") as Button;
            this._cmbBox = GetTemplateChild("cmbCountOfPage") as ComboBox;
            BindClick();
            UpdateControl();
        }

        /// <summary>
        /// 分页按钮的绑定
        /// </summary>
        private void BindClick()
        {
            // The offsets match the labels UpdateControl sets: centre buttons show CurrentPage−2
            // to CurrentPage+2, so clicking one moves by its distance from the middle. The middle
            // button is the current page and gets no handler.
            _btnPrev.Click += (s, e) => SetIndex(-1);
            // 1 − CurrentPage always lands on page 1, and Pages − CurrentPage lands on the last
            // page.
            _btnOne.Click += (s, e) => SetIndex(1 - CurrentPage);
            // The ellipsis buttons jump three pages. SetIndex ignores the jump if it would leave
            // the range.
            _btnDotPrev.Click += (s, e) => SetIndex(-3);
            _btnCenterOne.Click += (s, e) => SetIndex(-2);
            _btnCenterTwo.Click += (s, e) => SetIndex(-1);
            _btnCenterFour.Click += (s, e) => SetIndex(1);
            _btnCenterFive.Click += (s, e) => SetIndex(2);
            _btnDotNext.Click += (s, e) => SetIndex(3);
            _btnLast.Click += (s, e) => SetIndex(Pages - CurrentPage);
            _btnNext.Click += (s, e) => SetIndex(1);
            _cmbBox.SelectionChanged += (s, e) =>
            {
                CurrentPage = 1;
                CountOfPage = _cmbBox.SelectedIndex * 5 + 15;
                Update();
            };
        }
        /// <summary>
        /// 设置偏移值并切换页数
        /// </summary>
        public void SetIndex(int offset)
        {
            // Out-of-range moves are ignored, not clamped, and an offset of 0 does nothing. For
            // example, from page 2 an offset of −3 would give −1, so the page stays 2.
            if (offset < 0)
            {
                if (CurrentPage + offset > 0)
                {
                    CurrentPage += offset;
                }
            }
            else if (offset > 0)
            {
                // With Pages = 10 and CurrentPage = 8, an offset of 3 gives 11 > 10, so nothing
                // changes.
                if (CurrentPage + offset <= Pages)
                {
                    CurrentPage += offset;
                }
            }
        }

        /// <summary>
        /// 分页按钮状态更新
        /// 中间5个按钮显示插入省略号按钮的判断,以及值显示.
        /// </summary>
        private void UpdateControl()
        {
            // Returns until InitControls has found the template parts.
            if(_btnPrev == null) return;
            if (Pages > 5)
            {
                // For example, with Pages = 10: page 1 shows 1 2 3 … 10, page 5 shows 1 … 4 5 6 …
                // 10, and page 10 shows 1 … 8 9 10.
                _btnPrev.IsEnabled = CurrentPage > 1;
                _btnOne.Visibility = (CurrentPage < 4) ? Visibility.Collapsed : Visibility.Visible;
                _btnDotPrev.Visibility = (CurrentPage < 4) ? Visibility.Collapsed : Visibility.Visible;
                // The outer centre buttons switch in at the edges so three numbers stay visible.
                // At page 3, CenterOne (1) appears while CenterFour hides, giving 1 2 3 … 10.
                _btnCenterOne.Visibility =
                  (CurrentPage == 3 || CurrentPage == Pages) ?
                    Visibility.Visible : Visibility.Collapsed;
                _btnCenterTwo.Visibility =
                  (CurrentPage == 1 || Pages - CurrentPage == 2) ?
                    Visibility.Collapsed : Visibility.Visible;
                _btnCenterFour.Visibility =
                  (CurrentPage == 3 || CurrentPage == Pages) ?
                    Visibility.Collapsed : Visibility.Visible;
                _btnCenterFive.Visibility =
                  (CurrentPage == 1 || Pages - CurrentPage == 2) ?
                    Visibility.Visible : Visibility.Collapsed;
                // Within two pages of the end, the remaining pages are already shown as centre
                // buttons, so the ellipsis and last button are hidden.
                _btnDotNext.Visibility =
                    (Pages - CurrentPage < 3) ?
                      Visibility.Collapsed : Visibility.Visible;
                _btnLast.Visibility =
                    (Pages - CurrentPage < 3) ?
                      Visibility.Collapsed : Visibility.Visible;
                _btnNext.IsEnabled = (CurrentPage != Pages);
                // Labels are set even on collapsed buttons, so a hidden button can hold a value
                // such as −1 or Pages + 2.
                _btnOne.Content = 1;
                _btnCenterOne.Content = CurrentPage - 2;
                _btnCenterTwo.Content = CurrentPage - 1;
                _btnCenterThree.Content = CurrentPage;
                _btnCenterFour.Content = CurrentPage + 1;
                _btnCenterFive.Content = CurrentPage + 2;
                _btnLast.Content = Pages;
            }
        }
    }
}
