/*
 * Bundles the values a labelled field shows (label text, main text, tip, unit, colours and label
 * column width) as dependency properties on a Control that draws nothing itself, leaving layout to
 * its default style's template.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Common.Controls
{
    public class NovaTextBlock : Control
    {
        public static readonly DependencyProperty DescProperty = DependencyProperty.Register("Desc", typeof(string), typeof(NovaTextBlock));
        /// <summary>
        /// The registered name MajorVisibility is what XAML and bindings use; the visibility starts
        /// Collapsed.
        /// </summary>
        public static readonly DependencyProperty MajorVisbilityProperty = DependencyProperty.Register("MajorVisibility", typeof(Visibility), typeof(NovaTextBlock), new PropertyMetadata(Visibility.Collapsed));
        /// <summary>
        /// Brushes.Black is a frozen shared brush, so one default instance serves every control.
        /// </summary>
        public static readonly DependencyProperty DescForegroundProperty = DependencyProperty.Register("DescForeground", typeof(Brush), typeof(NovaTextBlock), new PropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty TextForegroundProperty = DependencyProperty.Register("TextForeground", typeof(Brush), typeof(NovaTextBlock), new PropertyMetadata(Brushes.Black));
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(NovaTextBlock));
        public static readonly DependencyProperty TipProperty = DependencyProperty.Register("Tip", typeof(string), typeof(NovaTextBlock));
        /// <summary>
        /// Auto sizes the label column to its content until a fixed or star width is set.
        /// </summary>
        public static readonly DependencyProperty DescWidthProperty = DependencyProperty.Register("DescWidth", typeof(GridLength), typeof(NovaTextBlock), new PropertyMetadata(GridLength.Auto));
        public static readonly DependencyProperty UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(NovaTextBlock));

        static NovaTextBlock()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaTextBlock), new FrameworkPropertyMetadata(typeof(NovaTextBlock)));
        }

        public GridLength DescWidth
        {
            get { return (GridLength)GetValue(DescWidthProperty); }
            set { SetValue(DescWidthProperty, value); }
        }

        /// <summary>
        /// Text, Tip, Desc and Unit have no default metadata, so each starts null.
        /// </summary>
        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }
        public string Tip
        {
            get { return (string)GetValue(TipProperty); }
            set { SetValue(TipProperty, value); }
        }




        public string Desc
        {
            get { return (string)GetValue(DescProperty); }
            set { SetValue(DescProperty, value); }
        }

        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        public Visibility MajorVisibility
        {
            get { return (Visibility)GetValue(MajorVisbilityProperty); }
            set { SetValue(MajorVisbilityProperty, value); }
        }

        public Brush DescForeground
        {
            get { return (Brush)GetValue(DescForegroundProperty); }
            set { SetValue(DescForegroundProperty, value); }
        }

        public Brush TextForeground
        {
            get { return (Brush)GetValue(TextForegroundProperty); }
            set { SetValue(TextForegroundProperty, value); }
        }
    }
}
