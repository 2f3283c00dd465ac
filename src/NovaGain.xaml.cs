/*
 * Presents a gain setting as a slider over integer steps and also exposes the same setting as a
 * percentage. GainStepInfo maps step numbers to gain fractions. When it changes, the step and
 * percentage ranges are recomputed from the mapping's keys and values. CurrentGain and
 * CurrentGainP keep each other in sync through their change callbacks. A step sets the percentage
 * from the mapping, and a percentage snaps to the nearest step, whose own callback then rewrites
 * the percentage to that step's exact value. Slider drags raise and clear a shared editing flag on
 * ConstValue.Instance around the final step assignment.
 */
using Common.Params;
using Nova.DMLayer.Object.ChipCommonData;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Common.Controls
{
    /// <summary>
    /// NovaGain.xaml 的交互逻辑
    /// </summary>
    public partial class NovaGain : UserControl
    {
        #region Constructor

        /// <summary>
        /// 构造函数
        /// </summary>
        public NovaGain()
        {
            InitializeComponent();
            // A local value outranks style setters, so a style cannot hide the percentage display
            // unless this value is cleared or overwritten.
            IsShowBFB = Visibility.Visible;
        }

        #endregion

        #region 依赖属性

        /// <summary>
        /// 通道颜色标题
        /// </summary>
        public static readonly DependencyProperty ColorTitleProperty =
            DependencyProperty.Register(
                "ColorTitle",
                typeof(string),
                typeof(NovaGain),
                new PropertyMetadata("R"));

        /// <summary>
        /// 通道颜色标题
        /// </summary>
        public string ColorTitle
        {
            get { return (string)GetValue(ColorTitleProperty); }
            set { SetValue(ColorTitleProperty, value); }
        }

        /// <summary>
        /// 通道颜色样式
        /// </summary>
        public static readonly DependencyProperty ColorStyleProperty =
            DependencyProperty.Register(
                "ColorStyle",
                typeof(Style),
                typeof(NovaGain),
                new PropertyMetadata(ColorStylePropertyChangedCallback));

        /// <summary>
        /// 通道颜色样式
        /// </summary>
        public Style ColorStyle
        {
            get { return (Style)GetValue(ColorStyleProperty); }
            set { SetValue(ColorStyleProperty, value); }
        }

        /// <summary>
        /// Applies the new style directly to the inner slider. A null or non-Style value clears the
        /// slider's local Style.
        /// </summary>
        private static void ColorStylePropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as NovaGain;
            if (c != null)
            {
                c.slider_Gain.Style = e.NewValue as Style;
            }
        }

        /// <summary>
        /// 最大gain步骤
        /// </summary>
        public static readonly DependencyProperty MaxCurrentGainProperty =
            DependencyProperty.Register(
                "MaxCurrentGain",
                typeof(int),
                typeof(NovaGain),
                new PropertyMetadata(999));

        /// <summary>
        /// 最大gain步骤
        /// </summary>
        public int MaxCurrentGain
        {
            // The defaults 0 to 999 apply only until a GainStepInfo arrives, whose callback
            // overwrites both with the mapping's key range.
            get { return (int)GetValue(MaxCurrentGainProperty); }
            set { SetValue(MaxCurrentGainProperty, value); }
        }

        /// <summary>
        /// 最小gain步骤
        /// </summary>
        public static readonly DependencyProperty MinCurrentGainProperty =
            DependencyProperty.Register(
                "MinCurrentGain",
                typeof(int),
                typeof(NovaGain),
                new PropertyMetadata(0));

        /// <summary>
        /// 最小gain步骤
        /// </summary>
        public int MinCurrentGain
        {
            get { return (int)GetValue(MinCurrentGainProperty); }
            set { SetValue(MinCurrentGainProperty, value); }
        }

        /// <summary>
        /// 最大gain步骤%
        /// </summary>
        public static readonly DependencyProperty MaxCurrentGainPProperty =
            DependencyProperty.Register(
                "MaxCurrentGainP",
                typeof(double),
                typeof(NovaGain));

        /// <summary>
        /// 最大gain步骤%
        /// </summary>
        public double MaxCurrentGainP
        {
            // The percentage bounds default to 0. They are set only from the mapping's smallest
            // and largest fractions times 100.
            get { return (double)GetValue(MaxCurrentGainPProperty); }
            set { SetValue(MaxCurrentGainPProperty, value); }
        }

        /// <summary>
        /// 最小gain步骤%
        /// </summary>
        public static readonly DependencyProperty MinCurrentGainPProperty =
            DependencyProperty.Register(
                "MinCurrentGainP",
                typeof(double),
                typeof(NovaGain));

        /// <summary>
        /// 最小gain步骤%
        /// </summary>
        public double MinCurrentGainP
        {
            get { return (double)GetValue(MinCurrentGainPProperty); }
            set { SetValue(MinCurrentGainPProperty, value); }
        }

        /// <summary>
        /// 单位%
        /// </summary>
        public static readonly DependencyProperty UintPProperty =
            DependencyProperty.Register(
                "UintP",
                typeof(string),
                typeof(NovaGain),
                new PropertyMetadata("%"));

        /// <summary>
        /// 单位%
        /// </summary>
        public string UintP
        {
            get { return (string)GetValue(UintPProperty); }
            set { SetValue(UintPProperty, value); }
        }

        /// <summary>
        /// 是否显示%
        /// </summary>
        public static readonly DependencyProperty IsShowBFBProperty =
            DependencyProperty.Register(
                "IsShowBFB",
                typeof(Visibility),
                typeof(NovaGain));

        /// <summary>
        /// 是否显示%
        /// </summary>
        public Visibility IsShowBFB
        {
            get { return (Visibility)GetValue(IsShowBFBProperty); }
            set { SetValue(IsShowBFBProperty, value); }
        }

        /// <summary>
        /// 当前gain步骤
        /// </summary>
        public static readonly DependencyProperty CurrentGainProperty =
            DependencyProperty.Register(
                "CurrentGain",
                typeof(int),
                typeof(NovaGain),
                new PropertyMetadata(CurrentGainPropertyChangedCallback));

        /// <summary>
        /// Converts the step to a percentage only when the mapping has that exact key. Otherwise
        /// CurrentGainP keeps its old value. For example, a step mapped to 0.5 gives 50.
        /// </summary>
        private static void CurrentGainPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as NovaGain;
            if (c != null)
            {
                var newValue = Convert.ToInt32(e.NewValue);
                if (c.GainStepInfo != null && c.GainStepInfo.GainStepMapping.ContainsKey(newValue))
                {
                    // Rounded to two decimals, so a fraction of 0.12344 becomes 12.34.
                    c.CurrentGainP = Math.Round(c.GainStepInfo.GainStepMapping[newValue].CurrentGain * 100, 2);
                }
            }
        }

        /// <summary>
        /// 当前gain步骤
        /// </summary>
        public int CurrentGain
        {
            get { return (int)GetValue(CurrentGainProperty); }
            set { SetValue(CurrentGainProperty, value); }
        }

        /// <summary>
        /// 当前gain步骤%
        /// </summary>
        public static readonly DependencyProperty CurrentGainPProperty =
            DependencyProperty.Register(
                "CurrentGainP",
                typeof(double),
                typeof(NovaGain),
                new PropertyMetadata(CurrentGainPPropertyChangedCallback));

        /// <summary>
        /// Snaps a percentage to the closest step. Indices 0 to Count-1 are looked up as keys, so
        /// the mapping's keys must be exactly that contiguous run from 0. Ties keep the lower
        /// index, because only a strictly smaller difference replaces the best. An empty mapping
        /// leaves step 0. When GainStepInfo is null, the percentage is kept and no step is set.
        /// </summary>
        private static void CurrentGainPPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as NovaGain;
            if (c != null)
            {
                double v = Convert.ToDouble(e.NewValue) / 100;
                if (c.GainStepInfo != null)
                {
                    int key = 0;
                    var dif = double.MaxValue;
                    // Example: with fractions {0: 0.5, 1: 0.75, 2: 1.0}, an input of 80 percent
                    // gives v = 0.8 and differences 0.3, 0.05 and 0.2, so step 1 wins.
                    for (int i = 0; i < c.GainStepInfo.GainStepMapping.Count; i++)
                    {
                        var temp = Math.Abs(v - c.GainStepInfo.GainStepMapping[i].CurrentGain);
                        if (dif > temp)
                        {
                            dif = temp;
                            key = i;
                        }
                    }
                    // Setting the step fires CurrentGain's callback, which rewrites the percentage
                    // to 75 in the example above. That snaps back to step 1, which is unchanged,
                    // so the round trip stops.
                    c.CurrentGain = key;
                }
            }
        }

        /// <summary>
        /// 当前gain步骤%
        /// </summary>
        public double CurrentGainP
        {
            get { return (double)GetValue(CurrentGainPProperty); }
            set { SetValue(CurrentGainPProperty, value); }
        }

        /// <summary>
        /// gain步骤信息
        /// </summary>
        public static readonly DependencyProperty GainStepInfoProperty =
            DependencyProperty.Register(
                "GainStepInfo",
                typeof(CurrentGainStepInfo),
                typeof(NovaGain),
                new PropertyMetadata(GainStepInfoPropertyChangedCallback));

        /// <summary>
        /// Min and Max are LINQ calls, which throw on an empty sequence, so a new GainStepInfo must
        /// hold at least one step.
        /// </summary>
        private static void GainStepInfoPropertyChangedCallback(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var c = sender as NovaGain;
            if (c != null)
            {
                var newValue = e.NewValue as CurrentGainStepInfo;
                if (newValue != null)
                {
                    var keys = newValue.GainStepMapping.Keys;
                    var values = newValue.GainStepMapping.Values;
                    c.MinCurrentGain = keys.Min();
                    c.MaxCurrentGain = keys.Max();
                    c.MinCurrentGainP = Math.Round((values.Select(t => t.CurrentGain).Min()) * 100, 2);
                    c.MaxCurrentGainP = Math.Round((values.Select(t => t.CurrentGain).Max()) * 100, 2);
                    // GainStepInfo already returns the new object here, so this re-derives the
                    // percentage for the current step under the new mapping. If that step is
                    // absent, the old percentage stays.
                    if (c.GainStepInfo != null && c.GainStepInfo.GainStepMapping.ContainsKey(c.CurrentGain))
                    {
                        c.CurrentGainP = Math.Round(c.GainStepInfo.GainStepMapping[c.CurrentGain].CurrentGain * 100, 2);
                    }
                }
            }
        }

        /// <summary>
        /// gain步骤信息
        /// </summary>
        public CurrentGainStepInfo GainStepInfo
        {
            get { return (CurrentGainStepInfo)GetValue(GainStepInfoProperty); }
            set { SetValue(GainStepInfoProperty, value); }
        }

        /// <summary>
        /// 控件样式
        /// </summary>
        public static readonly DependencyProperty SliderStyleProperty =
            DependencyProperty.Register(
                "SliderStyle",
                typeof(Style),
                typeof(NovaGain));

        /// <summary>
        /// 控件样式
        /// </summary>
        public Style SliderStyle
        {
            // Unlike ColorStyle, nothing in this class pushes this style to the slider.
            get { return (Style)GetValue(SliderStyleProperty); }
            set { SetValue(SliderStyleProperty, value); }
        }

        #endregion

        /// <summary>
        /// Raises the shared editing flag for the whole drag.
        /// </summary>
        private void slider_Gain_DragStarted(object sender, DragStartedEventArgs e)
        {
            ConstValue.Instance.IsEditing = true;
        }

        private void slider_Gain_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Converts the slider's double value to the nearest whole step.
            var v = Convert.ToInt32(slider_Gain.Value);
            // Setting a different step first makes the final assignment of v a real change. That
            // way CurrentGain's callback and bindings fire even when v already equals the current
            // step. The intermediate step is set while the editing flag is still raised, and the
            // final one after it is lowered.
            CurrentGain = v == MinCurrentGain ? MaxCurrentGain : MinCurrentGain;
            ConstValue.Instance.IsEditing = false;
            CurrentGain = v;
        }
    }
}
