/*
 * Pages through a page range with previous and next buttons, numbered page buttons and a page-size
 * combo box, all found in the template by name. There are two layouts. Up to five pages, each page
 * gets its own button. Above five, a sliding window of numbered buttons sits between first-page
 * and last-page buttons, with ellipsis buttons that jump three pages. Changes to Pages and
 * CurrentPage both lead to UpdateControlAll, which redraws whichever layout Pages selects; page
 * buttons only write CurrentPage and its callback redraws.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    public class NovaPagination : Control
    {
        #region 依赖属性

        public static readonly DependencyProperty PagesProperty =
            DependencyProperty.Register("Pages", typeof(int), typeof(NovaPagination), new PropertyMetadata(1, (d, e) =>
            {
                var n = d as NovaPagination;
                if (n == null) return;
                int value = (int)e.NewValue;
                // IsSimple is true for 0 to 5 pages, matching the Pages > 5 test that picks a
                // layout. The default style swaps the template when it changes.
                n.IsSimple = value < 6;
                // A current page past the new last page moves onto it, and the CurrentPage
                // callback refreshes the buttons; otherwise they are refreshed here.
                if (n.CurrentPage > value) n.CurrentPage = value;
                else n.UpdateControlAll();
            }));

        /// <summary>
        /// Page size chosen in the combo box; it has no change callback, so setting it redraws
        /// nothing.
        /// </summary>
        public static readonly DependencyProperty CountOfPageProperty =
            DependencyProperty.Register("CountOfPage", typeof(int), typeof(NovaPagination), new PropertyMetadata(0));

        /// <summary>
        /// Starts true to match the default of one page.
        /// </summary>
        public static readonly DependencyProperty IsSimpleProperty =
            DependencyProperty.Register("IsSimple", typeof(bool), typeof(NovaPagination), new PropertyMetadata(true));

        public static readonly DependencyProperty CurrentPageProperty =
            DependencyProperty.Register("CurrentPage", typeof(int), typeof(NovaPagination), new PropertyMetadata(1, (d, e) =>
            {
                var n = d as NovaPagination;
                if (n == null) return;
                n.UpdateControlAll();
            }));


        #endregion

        #region 静态构造函数

        static NovaPagination()
        {

            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaPagination), new FrameworkPropertyMetadata(typeof(NovaPagination)));
        }

        #endregion

        #region 私有字段

        private Button _btnPrev = null;         //上一页按钮
        private Button _btnOne = null;          //首页
        private Button _btnDotPrev = null;      //省略号
        private Button _btnCenterOne = null;    //中间第一个位置
        private Button _btnCenterTwo = null;    //中间第二个位置
        private Button _btnCenterThree = null;  //中间第三个位置
        private Button _btnCenterFour = null;   //中间第四个位置
        private Button _btnCenterFive = null;   //中间第五个位置
        private Button _btnDotNext = null;      //省略号
        private Button _btnLast = null;         //末页
        private Button _btnNext = null;         //下一页
        private ComboBox _cmbBox = null;        //显示数量
        /// <summary>
        /// The five numbered buttons in page order, so page n sits at index n - 1 for the highlight
        /// in UpdateControlSimple.
        /// </summary>
        private List<Button> _simpleButtons = new List<Button>();

        #endregion

        #region 公共属性

        public int Pages
        {
            get { return (int)GetValue(PagesProperty); }
            set { SetValue(PagesProperty, value); }
        }

        public int CountOfPage
        {
            get { return (int)GetValue(CountOfPageProperty); }
            set { SetValue(CountOfPageProperty, value); }
        }

        public bool IsSimple
        {
            get { return (bool)GetValue(IsSimpleProperty); }
            set { SetValue(IsSimpleProperty, value); }
        }

        public int CurrentPage
        {
            get { return (int)GetValue(CurrentPageProperty); }
            set { SetValue(CurrentPageProperty, value); }
        }

        #endregion

        #region 构造函数

        public NovaPagination()
        {
            this.CurrentPage = 1; //默认初始显示第一页

        }

        #endregion

        #region 公共方法

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The layout is chosen from Pages at template time; to get the other layout the
            // template has to be applied again, as it is when the default style swaps it on
            // IsSimple.
            if (Pages > 5)
            {
                InitControls();
            }
            else
            {
                InitControlsSimple();
            }
        }

        /// <summary>
        /// Refreshes the buttons of the layout that Pages picks.
        /// </summary>
        private void UpdateControlAll()
        {
            // Until a template has supplied the buttons, property changes skip the redraw;
            // OnApplyTemplate draws once the parts exist.
            if (_btnCenterOne == null) return;
            // Applies a template that IsSimple has swapped since, so that the parts looked up
            // and wired are those of the layout that Pages picks here.
            ApplyTemplate();
            if (Pages > 5)
            {
                UpdateControl();
            }
            else
            {
                UpdateControlSimple();
            }
        }

        private void InitControlsSimple()
        {
            // Looks up only the parts the simple layout uses, then wires absolute page clicks and
            // draws.
            _btnPrev = this.GetTemplateChild("btnPrev") as Button;
            _btnCenterOne = this.GetTemplateChild("btnCenterOne") as Button;
            _btnCenterTwo = this.GetTemplateChild("btnCenterTwo") as Button;
            _btnCenterThree = this.GetTemplateChild("btnCenterThree") as Button;
            _btnCenterFour = this.GetTemplateChild("btnCenterFour") as Button;
            _btnCenterFive = this.GetTemplateChild("btnCenterFive") as Button;
            _btnNext = this.GetTemplateChild("btnNext") as Button;
            _cmbBox = this.GetTemplateChild("cmbCountOfPage") as ComboBox;

            // Cleared first so buttons from an earlier template application do not stay in the
            // list.
            _simpleButtons.Clear();
            _simpleButtons.Add(_btnCenterOne);
            _simpleButtons.Add(_btnCenterTwo);
            _simpleButtons.Add(_btnCenterThree);
            _simpleButtons.Add(_btnCenterFour);
            _simpleButtons.Add(_btnCenterFive);

            this.BindClickSimple();
            this.UpdateControlSimple();
        }

        private void UpdateControlSimple()
        {
            // Buttons above Pages are hidden; with Pages 3 only buttons 1 to 3 show.
            _btnCenterOne.Visibility = Pages >=1? Visibility.Visible : Visibility.Collapsed;
            _btnCenterTwo.Visibility = Pages >= 2 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterThree.Visibility = Pages >= 3 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterFour.Visibility = Pages >= 4 ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterFive.Visibility = Pages >= 5 ? Visibility.Visible : Visibility.Collapsed;
            // Disabling Prev at page 1 and Next at the last page keeps their plain -1 and +1
            // handlers inside 1..Pages.
            _btnPrev.IsEnabled = CurrentPage > 1;
            _btnNext.IsEnabled = CurrentPage < Pages;

            // All five return to white before one is filled, so only the current page stands out.
            _btnCenterOne.Background = _btnCenterTwo.Background = _btnCenterThree.Background= _btnCenterFour.Background = _btnCenterFive.Background = Brushes.White;

            // Page 0 becomes 1; that set reruns this method through the CurrentPage callback
            // before the highlight below indexes with CurrentPage - 1.
            if (CurrentPage == 0) CurrentPage = 1;

            this._simpleButtons[CurrentPage - 1].Background = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0088FF"));
        }

        private void BindClickSimple()
        {
            _btnPrev.Click += (s, e) => CurrentPage -= 1;
            // In the simple layout each numbered button sets its own absolute page.
            _btnCenterOne.Click += (s, e) => CurrentPage = 1;
            _btnCenterTwo.Click += (s, e) => CurrentPage = 2;
            _btnCenterThree.Click += (s, e) => CurrentPage = 3;
            _btnCenterFour.Click += (s, e) => CurrentPage = 4;
            _btnCenterFive.Click += (s, e) => CurrentPage = 5;
            _btnNext.Click += (s, e) => CurrentPage += 1;
            // Page size grows in steps of five with the combo index: index 0 gives 15, 1 gives 20,
            // 2 gives 25, and no selection (-1) gives 10.
            _cmbBox.SelectionChanged += (s, e) => CountOfPage = _cmbBox.SelectedIndex * 5 + 15;
        }

        /// <summary>
        /// 给外界更新当前所在页使用
        /// </summary>
        /// <param name="offset"></param>
        public void SetIndex(int offset)
        {
            // CurrentPage moves only when the result stays within 1..Pages; an overshooting move
            // is dropped, not clamped. With CurrentPage 2, offset -3 would give -1, so nothing
            // changes; with Pages 10 and CurrentPage 9, offset 3 would give 12 and is ignored.
            // Offset 0 does nothing.
            if (offset < 0)
            {
                if (this.CurrentPage + offset > 0)
                {
                    this.CurrentPage += offset;
                }
            }
            else if (offset > 0)
            {
                if (!(this.CurrentPage + offset > Pages))
                {
                    this.CurrentPage += offset;
                }
            }
        }

        #endregion

        #region 私有方法

        private void InitControls()
        {
            // Looks up every part of the full layout, then wires relative clicks and draws.
            _btnPrev = this.GetTemplateChild("btnPrev") as Button;
            _btnOne = this.GetTemplateChild("btnOne") as Button;
            _btnDotPrev = this.GetTemplateChild("btnDotPrev") as Button;
            _btnCenterOne = this.GetTemplateChild("btnCenterOne") as Button;
            _btnCenterTwo = this.GetTemplateChild("btnCenterTwo") as Button;
            _btnCenterThree = this.GetTemplateChild("btnCenterThree") as Button;
            _btnCenterFour = this.GetTemplateChild("btnCenterFour") as Button;
            _btnCenterFive = this.GetTemplateChild("btnCenterFive") as Button;
            _btnDotNext = this.GetTemplateChild("btnDotNext") as Button;
            _btnLast = this.GetTemplateChild("btnLast") as Button;
            _btnNext = this.GetTemplateChild("btnNext") as Button;
            _cmbBox = this.GetTemplateChild("cmbCountOfPage") as ComboBox;

            this.BindClick();
            this.UpdateControl();
        }

        private void BindClick()
        {
            // Full-layout buttons move relative to the current page, matching the labels
            // UpdateControl gives them, CurrentPage - 2 up to CurrentPage + 2; the third centre
            // button shows the current page and gets no handler.
            _btnPrev.Click += (s, e) => this.SetIndex(-1);
            // Offset 1 - CurrentPage lands on page 1, e.g. from page 7 the offset is -6.
            _btnOne.Click += (s, e) => this.SetIndex(1 - this.CurrentPage);
            // Ellipsis buttons jump three pages and, through SetIndex, do nothing when that would
            // leave the range.
            _btnDotPrev.Click += (s, e) => this.SetIndex(-3);
            _btnCenterOne.Click += (s, e) => this.SetIndex(-2);
            _btnCenterTwo.Click += (s, e) => this.SetIndex(-1);
            _btnCenterFour.Click += (s, e) => this.SetIndex(1);
            _btnCenterFive.Click += (s, e) => this.SetIndex(2);
            _btnDotNext.Click += (s, e) => this.SetIndex(3);
            // Offset Pages - CurrentPage lands on the last page.
            _btnLast.Click += (s, e) => this.SetIndex(this.Pages - this.CurrentPage);
            _btnNext.Click += (s, e) => this.SetIndex(1);
            _cmbBox.SelectionChanged += (s, e) => CountOfPage = _cmbBox.SelectedIndex * 5 + 15;
        }

        private void UpdateControl()
        {
            // Skipped when the full layout's parts were never looked up.
            if (_btnPrev == null) return;

            // With Pages 10 the rules below show: page 1 gives 1 2 3 … 10, page 5 gives 1 … 4 5 6
            // … 10, page 8 gives 1 … 8 9 10, and page 10 gives 1 … 8 9 10. Near each end the
            // window shifts so three numbered pages stay visible. First-page and left ellipsis
            // buttons appear from page 4 on; the right ellipsis and last-page buttons appear while
            // at least 3 pages lie beyond the current one.
            _btnPrev.IsEnabled = CurrentPage > 1;
            _btnOne.Visibility = CurrentPage < 4 ? Visibility.Collapsed : Visibility.Visible;
            _btnDotPrev.Visibility = CurrentPage < 4 ? Visibility.Collapsed : Visibility.Visible;
            _btnCenterOne.Visibility = (CurrentPage == 3 || CurrentPage == Pages) ? Visibility.Visible : Visibility.Collapsed;
            _btnCenterTwo.Visibility = (CurrentPage == 1 || (Pages - CurrentPage) == 2) ? Visibility.Collapsed : Visibility.Visible;
            _btnCenterFour.Visibility = (CurrentPage == 3 || CurrentPage == Pages) ? Visibility.Collapsed : Visibility.Visible;
            _btnCenterFive.Visibility = (CurrentPage == 1 || (Pages - CurrentPage) == 2) ? Visibility.Visible : Visibility.Collapsed;
            _btnDotNext.Visibility = (Pages - this.CurrentPage) < 3 ? Visibility.Collapsed : Visibility.Visible;
            _btnLast.Visibility = (Pages - this.CurrentPage) < 3 ? Visibility.Collapsed : Visibility.Visible;
            _btnNext.IsEnabled = CurrentPage != Pages;

            // Labels are set on hidden buttons too, so each button always carries the page its
            // click offset leads to.
            _btnOne.Content = 1;
            _btnCenterOne.Content = CurrentPage - 2;
            _btnCenterTwo.Content = CurrentPage - 1;
            _btnCenterThree.Content = CurrentPage;
            _btnCenterFour.Content = CurrentPage + 1;
            _btnCenterFive.Content = CurrentPage + 2;
            _btnLast.Content = Pages;
        }

        #endregion
    }
}
