/*
 * Extends Slider with two brush properties for its default style's template to bind to.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Common.Controls
{
    public class NovaSlider : Slider
    {
        /// <summary>
        /// Registered without metadata, so both brushes are null until set.
        /// </summary>
        public static readonly DependencyProperty CircleColorProperty =
            DependencyProperty.Register("CircleColor", typeof(Brush), typeof(NovaSlider));

        public static readonly DependencyProperty LineColorProperty =
            DependencyProperty.Register("LineColor", typeof(Brush), typeof(NovaSlider));

        static NovaSlider()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaSlider), new FrameworkPropertyMetadata(typeof(NovaSlider)));
        }

        public Brush CircleColor
        {
            get { return (Brush)GetValue(CircleColorProperty); }
            set { SetValue(CircleColorProperty, value); }
        }
        public Brush LineColor
        {
            get { return (Brush)GetValue(LineColorProperty); }
            set { SetValue(LineColorProperty, value); }
        }
    }
}
