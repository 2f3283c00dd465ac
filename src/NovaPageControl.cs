/*
 * Hosts one UI element under a heading inside a templated control, with a back element that raises
 * BackButtonClicked. Set stores the element and heading and places them if the template parts are
 * already known. OnApplyTemplate finds those parts by Name once, then places whatever Set stored,
 * so Set works before or after the template is applied. Only one element is hosted at a time.
 */
using Commom.Helper;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Common.Controls
{
    public class NovaPageControl : Control
    {
        static NovaPageControl()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaPageControl), new FrameworkPropertyMetadata(typeof(NovaPageControl)));
        }

        private string _category = string.Empty;
        private Grid controlGrid = null;
        private TextBlock catelogyText = null;
        private TextBlock tb_Back = null;
        private UIElement innerElement = null;
        /// <summary>
        /// Guards the one-time part lookup and back-handler wiring in OnApplyTemplate.
        /// </summary>
        private bool _IsInited = false;

        public NovaPageControl(string catelogy = "Category")
        {
            this.Category = catelogy;
        }

        [Category("NovaAttributes")]
        [DisplayName("目录名称")]
        [Bindable(true)]
        public string Category
        {
            get { return this._category; }
            // Before the template is applied only the field changes; SetControl copies it to the
            // heading later.
            set
            {
                this._category = value;
                if (catelogyText != null) catelogyText.Text = value;
            }
        }
        public Visibility ReturnButtonVisibility
        {
            get { return tb_Back.Visibility; }
            set { tb_Back.Visibility = value; }
        }
        public bool IsPageEmpty
        {
            get
            {
                return this.controlGrid.Children.Count == 0;
            }
        }
        public void Set(UIElement element,string catelogy)
        {
            // The back element is shown only after a page has been set, since OnApplyTemplate
            // collapses it.
            this.Category = catelogy;          
            this.innerElement = element;
            this.SetControl();
            if(tb_Back != null) tb_Back.Visibility = Visibility.Visible;
        }
        public UIElement Content
        {
            get { return this.innerElement; }
        }

        public event MouseButtonEventHandler BackButtonClicked;
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // Later template applications return here, so the back handler is added once and the
            // parts found first stay in use.
            if (this._IsInited) return;
            this._IsInited = true;
            catelogyText = this.GetVisualChilds<TextBlock>().FirstOrDefault(x => x.Name == "catelogyText");
            catelogyText.FontSize = 18;
            controlGrid = this.GetVisualChilds<Grid>().FirstOrDefault(x => x.Name == "controlGrid");
            this.tb_Back = this.GetVisualChilds<TextBlock>().FirstOrDefault(x => x.Name == "tb_Back");
            tb_Back.Visibility = Visibility.Collapsed;
            // A preview event is used, so listeners are told as the button goes down, before
            // bubbling handlers on the element run.
            if (tb_Back != null) tb_Back.PreviewMouseLeftButtonDown += (s, e) =>
              {
                  this.BackButtonClicked?.Invoke(this, e);
              };           
            SetControl();        
        }

        private void SetControl()
        {
            if(controlGrid != null && innerElement != null)
            {
                // Clearing first leaves the latest element as the grid's only child, matching
                // Content.
                controlGrid.Children.Clear();
                controlGrid.Children.Add(innerElement);
            }
            if(catelogyText != null)
            {
                catelogyText.Text = Category;
            }
        }
    }
}
