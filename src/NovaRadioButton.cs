/*
 * Extends RadioButton with a brush, a geometry, a text and a drawing image, exposed as dependency
 * properties so its default style can bind to them. The constructor gives SvgColor a dark brush
 * and removes the keyboard focus visual.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    public class NovaRadioButton : RadioButton
    {
        public static readonly DependencyProperty SvgColorProperty = DependencyProperty.Register("SvgColor", typeof(Brush), typeof(NovaRadioButton));
        public static readonly DependencyProperty DataPathProperty = DependencyProperty.Register("DataPath", typeof(Geometry), typeof(NovaRadioButton));
        public static readonly DependencyProperty TextProperty= DependencyProperty.Register("Text", typeof(string), typeof(NovaRadioButton));
        public static readonly DependencyProperty IcIConProperty = DependencyProperty.Register("IcICon", typeof(DrawingImage), typeof(NovaRadioButton));
        static NovaRadioButton()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaRadioButton), new FrameworkPropertyMetadata(typeof(NovaRadioButton)));
        }
        public NovaRadioButton()
        {
            // Set as a local value, which outranks style setters, so a style cannot change
            // SvgColor; only a local set or binding can replace it.
            SvgColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#202D40"));
            // No dashed focus rectangle is drawn when the button gets keyboard focus.
            this.FocusVisualStyle = null;
        }
        public Brush SvgColor
        {
            get { return (Brush)GetValue(SvgColorProperty); }
            set
            {
                SetValue(SvgColorProperty, value);
            }
        }
        public Geometry DataPath
        {
            get { return (Geometry)GetValue(DataPathProperty); }
            set
            {
                SetValue(DataPathProperty, value);
            }
        }
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set
            {
                SetValue(TextProperty, value);
            }
        }
        public DrawingImage IcICon
        {
            get { return (DrawingImage)GetValue(IcIConProperty); }
            set
            {
                SetValue(IcIConProperty, value);
            }
        }
    }
}
