/*
 * Defines a WPF button whose look rests on added dependency properties: per-state image sources, a
 * geometry with its brush and size, text, a background brush, a corner radius and a press flag.
 * The static constructor points the control at the theme style keyed by its own type, so its look
 * comes from that style; the class holds no drawing or event logic of its own. Each instance
 * starts from defaults set in the constructor, including a top-to-bottom two-stop gradient
 * background built on a static stop collection that all instances share.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    /// <summary>
    /// 按钮
    /// </summary>
    public class NovaButton : Button
    {
        /// <summary>
        /// Icon is the only registration that states its default (null); the rest pass no metadata,
        /// so WPF gives them their type's default: null for the image, brush, geometry and string
        /// properties, 0 for the doubles and the float, false for the bool and the zero value for
        /// the enum.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(NovaButton), new PropertyMetadata(null));

        /// <summary>
        /// 用于更改鼠标悬浮时 矢量图的颜色
        /// </summary>
        public static readonly DependencyProperty SvgColourfulHoverProperty = DependencyProperty.Register("SvgColourfulHover", typeof(ImageSource), typeof(NovaButton));

        /// <summary>
        /// 用于画线时使用的玫瑰图
        /// </summary>
        public static readonly DependencyProperty DataPathByDrawIamgeProperty = DependencyProperty.Register("DataPathByDrawIamge", typeof(ImageSource), typeof(NovaButton));

        /// <summary>
        /// 用于更改不可用状态时 矢量图的颜色
        /// </summary>
        public static readonly DependencyProperty SvgColourfulEnableProperty = DependencyProperty.Register("SvgColourfulEnable", typeof(ImageSource), typeof(NovaButton));

        /// <summary>
        /// 用于更改默认情况下时 矢量图的颜色
        /// </summary>
        public static readonly DependencyProperty SvgColourfulNormalProperty = DependencyProperty.Register("SvgColourfulNormal", typeof(ImageSource), typeof(NovaButton));

        /// <summary>
        /// 用于更改按下时 矢量图的颜色
        /// </summary>
        public static readonly DependencyProperty SvgColourfulPressedProperty = DependencyProperty.Register("SvgColourfulPressed", typeof(ImageSource), typeof(NovaButton));

        /// <summary>
        /// 按钮颜色 透明度
        /// </summary>
        public static readonly DependencyProperty OpacitysProperty = DependencyProperty.Register("Opacitys", typeof(double), typeof(NovaButton));

        /// <summary>
        /// svg 图宽度
        /// </summary>
        public static readonly DependencyProperty SvgWidthProperty = DependencyProperty.Register("SvgWidth", typeof(double), typeof(NovaButton));

        /// <summary>
        /// svg 图高度
        /// </summary>
        public static readonly DependencyProperty SvgHeightProperty = DependencyProperty.Register("SvgHeight", typeof(double), typeof(NovaButton));

        /// <summary>
        /// 按钮显示内容
        /// </summary>
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(NovaButton));

        /// <summary>
        /// 是否启用 按钮悬浮时系统提示
        /// </summary>
        public static readonly DependencyProperty ToolTipUsedProperty = DependencyProperty.Register("ToolTipUsed", typeof(string), typeof(NovaButton));

        /// <summary>
        /// 按钮样式选择
        /// </summary>
        public static readonly DependencyProperty IsVerProperty = DependencyProperty.Register("IsVer", typeof(ButtonStyle), typeof(NovaButton));

        /// <summary>
        /// Svg图片颜色
        /// </summary>
        public static readonly DependencyProperty SvgColorProperty = DependencyProperty.Register("SvgColor", typeof(Brush), typeof(NovaButton));

        /// <summary>
        /// Svg路径
        /// </summary>
        public static readonly DependencyProperty DataPathProperty = DependencyProperty.Register("DataPath", typeof(Geometry), typeof(NovaButton));

        /// <summary>
        /// 按钮的背景颜色
        /// </summary>
        public static readonly DependencyProperty ControlColorProperty = DependencyProperty.Register("ControlColor", typeof(Brush), typeof(NovaButton));

        /// <summary>
        /// 圆角大小
        /// </summary>
        public static readonly DependencyProperty CornerRadiusProperty = DependencyProperty.Register("CornerRadius", typeof(float), typeof(NovaButton));

        /// <summary>
        /// Static, so one stop collection backs the default background brush of every instance;
        /// changing it would change every button still using that default.
        /// </summary>
        private static GradientStopCollection DefaultColor = new GradientStopCollection()
        {
            new GradientStop((Color)ColorConverter.ConvertFromString("#FFF2F2F2"), 0.0),
            new GradientStop((Color) ColorConverter.ConvertFromString("#FFA6A6A6"),1.0)
        };

        /// <summary>
        /// Registered without metadata, so it reads false until something outside this class sets
        /// it; the class itself never assigns it.
        /// </summary>
        public static readonly DependencyProperty ControlPressProperty = DependencyProperty.Register("ControlPress", typeof(bool), typeof(NovaButton));

        static NovaButton()
        {
            // Makes WPF look up the theme style keyed by NovaButton instead of Button's; without
            // it the control renders with the plain Button template and none of the added
            // properties show.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaButton), new FrameworkPropertyMetadata(typeof(NovaButton)));
        }

        /// <summary>
        /// Field initializers run before the constructor body, so this brush exists when the
        /// constructor assigns it to ControlColor. Start (0.5, 0) and end (0.5, 1) in relative
        /// coordinates run the gradient down the horizontal centre, first stop at the top.
        /// </summary>
        private LinearGradientBrush DefaultLineColor = new LinearGradientBrush(DefaultColor, new Point(0.5, 0), new Point(0.5, 1));
        /// <summary>
        /// A plain field rather than a dependency property, so no style or binding can reach it.
        /// </summary>
        private SolidColorBrush PressColor = new SolidColorBrush(Colors.AliceBlue);

        public NovaButton()
        {
            // These are local values, which in WPF outrank style setters and style triggers, so a
            // style cannot change any value set here; attributes or bindings on the element itself
            // still replace them because XAML applies those after the constructor.
            SvgWidth = 14;
            SvgHeight = 14;
            // A six-digit hex string parses as an opaque colour (alpha FF); the cast is needed
            // because ConvertFromString returns object.
            SvgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#202D40"));
            Opacitys = 1;
            ControlColor = DefaultLineColor;
            // Null stops WPF drawing its keyboard focus rectangle around the button.
            FocusVisualStyle = null;
            // The int literal converts to float through the setter's parameter before SetValue
            // boxes it, matching the registered float type.
            CornerRadius = 2;
        }

        /// <summary>
        /// Like every wrapper below, this only forwards to GetValue/SetValue; XAML and bindings set
        /// the dependency property directly without these accessors, so logic added here would be
        /// skipped for them.
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }

        public ImageSource SvgColourfulHover
        {
            get => (ImageSource)GetValue(SvgColourfulHoverProperty);
            set => SetValue(SvgColourfulHoverProperty, value);
        }

        /// <summary>
        /// 用于画线时使用的玫瑰图
        /// </summary>
        public ImageSource DataPathByDrawIamge
        {
            get => (ImageSource)GetValue(DataPathByDrawIamgeProperty);
            set => SetValue(DataPathByDrawIamgeProperty, value);
        }

        public ImageSource SvgColourfulEnable
        {
            get => (ImageSource)GetValue(SvgColourfulEnableProperty);
            set => SetValue(SvgColourfulEnableProperty, value);
        }

        public ImageSource SvgColourfulNormal
        {
            get => (ImageSource)GetValue(SvgColourfulNormalProperty);
            set => SetValue(SvgColourfulNormalProperty, value);
        }

        public ImageSource SvgColourfulPressed
        {
            get => (ImageSource)GetValue(SvgColourfulPressedProperty);
            set => SetValue(SvgColourfulPressedProperty, value);
        }
        /// <summary>
        /// No validation callback is registered, so any double is accepted; the constructor starts
        /// it at 1.
        /// </summary>
        public double Opacitys
        {
            get => (double)GetValue(OpacitysProperty);
            set => SetValue(OpacitysProperty, value);
        }

        public double SvgWidth
        {
            get => (double)GetValue(SvgWidthProperty);
            set => SetValue(SvgWidthProperty, value);
        }

        public double SvgHeight
        {
            get => (double)GetValue(SvgHeightProperty);
            set => SetValue(SvgHeightProperty, value);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public string ToolTipUsed
        {
            get => (string)GetValue(ToolTipUsedProperty);
            set => SetValue(ToolTipUsedProperty, value);
        }

        /// <summary>
        /// With no registered default, it holds the zero value of ButtonStyle until set.
        /// </summary>
        public ButtonStyle IsVer
        {
            get => (ButtonStyle)GetValue(IsVerProperty);
            set => SetValue(IsVerProperty, value);
        }

        public Brush SvgColor
        {
            get => (Brush)GetValue(SvgColorProperty);
            set => SetValue(SvgColorProperty, value);
        }

        public Geometry DataPath
        {
            get => (Geometry)GetValue(DataPathProperty);
            set => SetValue(DataPathProperty, value);
        }

        public Brush ControlColor
        {
            get => (Brush)GetValue(ControlColorProperty);
            set => SetValue(ControlColorProperty, value);
        }

        /// <summary>
        /// WPF rejects any value not of the registered float type at SetValue, so code setting
        /// CornerRadiusProperty directly must pass a float, not an int or double.
        /// </summary>
        public float CornerRadius
        {
            get => (float)GetValue(CornerRadiusProperty);
            set => SetValue(CornerRadiusProperty, value);
        }

        public bool ControlPress
        {
            get => (bool)GetValue(ControlPressProperty);
            set => SetValue(ControlPressProperty, value);
        }
    }
}
