/*
 * Edits four numeric thresholds through four child boxes: TxtMinFault, TxtMinAlarm, TxtMaxAlarm
 * and TxtMaxFault. The control's decimal properties supply bounds, not box values: each box's
 * allowed range runs between its neighbouring threshold properties, and the two outer ends are
 * capped by the default fault limits. Unit and PointLength reach all four boxes on change and
 * again at load. The range bounds are pushed only by the constructor and the load handler. The
 * verify mode is pushed by the load handler or by a forced SetVerifyMode call. After reapplying
 * everything, the load handler clears the error flag on each box whose value fits its range.
 */
using Common.Controls.Dialog;
using Common.Public.Enums;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Common.Controls
{
    /// <summary>
    /// NovaFiveLevelThreshold.xaml 的交互逻辑
    /// </summary>
    public partial class NovaFiveLevelThreshold : UserControl
    {
        /// <summary>
        /// The CLR wrapper below is MaxDefaultFaultValue, matching the registered name. The default
        /// of int.MaxValue leaves the high fault box effectively unbounded above.
        /// </summary>
        public static readonly DependencyProperty MaxFaultDefaultValueProperty =
                      DependencyProperty.Register("MaxDefaultFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)int.MaxValue));
        /// <summary>
        /// MaxFaultValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MaxDefaultFaultValue
        {
            get { return (decimal)GetValue(MaxFaultDefaultValueProperty); }
            set { SetValue(MaxFaultDefaultValueProperty, value); }
        }

        /// <summary>
        /// The default of int.MinValue leaves the low fault box effectively unbounded below.
        /// </summary>
        public static readonly DependencyProperty MinFaultDefaultValueProperty =
                      DependencyProperty.Register("MinDefaultFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)int.MinValue));
        /// <summary>
        /// MinFaultValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MinDefaultFaultValue
        {
            get { return (decimal)GetValue(MinFaultDefaultValueProperty); }
            set { SetValue(MinFaultDefaultValueProperty, value); }
        }

        /// <summary>
        /// The defaults -30, -20, 60 and 80 give the order min fault &lt; min alarm &lt; max alarm
        /// &lt; max fault. None of these threshold properties has a change callback, so changing
        /// one does not re-bound the boxes until SetEachMinAndMaxValues runs again.
        /// </summary>
        public static readonly DependencyProperty MinFaultValueProperty =
                      DependencyProperty.Register("MinFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)-30));
        /// <summary>
        /// MinFaultValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MinFaultValue
        {
            get { return (decimal)GetValue(MinFaultValueProperty); }
            set { SetValue(MinFaultValueProperty, value); }
        }

        public static readonly DependencyProperty MinAlarmValueProperty =
                      DependencyProperty.Register("MinAlarmValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)-20));
        /// <summary>
        /// MinAlarmValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MinAlarmValue
        {
            get { return (decimal)GetValue(MinAlarmValueProperty); }
            set { SetValue(MinAlarmValueProperty, value); }
        }

        public static readonly DependencyProperty MaxAlarmValueProperty =
                      DependencyProperty.Register("MaxAlarmValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)60));
        /// <summary>
        /// MaxAlarmValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MaxAlarmValue
        {
            get { return (decimal)GetValue(MaxAlarmValueProperty); }
            set { SetValue(MaxAlarmValueProperty, value); }
        }

        public static readonly DependencyProperty MaxFaultValueProperty =
                      DependencyProperty.Register("MaxFaultValue", typeof(decimal), typeof(NovaFiveLevelThreshold)
                          , new PropertyMetadata((decimal)80));
        /// <summary>
        /// MaxFaultValue staring值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MaxFaultValue
        {
            get { return (decimal)GetValue(MaxFaultValueProperty); }
            set { SetValue(MaxFaultValueProperty, value); }
        }

        /// <summary>
        /// Defaults to 0. Its callback forwards every change to all four boxes.
        /// </summary>
        public static readonly DependencyProperty PointLengthProperty =
                       DependencyProperty.Register("PointLength", typeof(int), typeof(NovaFiveLevelThreshold),
                           new PropertyMetadata(0, PointLengthValueChanged));
        /// <summary>
        /// 小数点长度
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public int PointLength
        {
            get { return (int)GetValue(PointLengthProperty); }
            set { SetValue(PointLengthProperty, value); }
        }

        public static readonly DependencyProperty UnitProperty =
                       DependencyProperty.Register("Unit", typeof(string), typeof(NovaFiveLevelThreshold),
                           new PropertyMetadata(UnitValueChanged));
        /// <summary>
        /// 单位
        /// </summary>

        [Bindable(true), Category("NovaAttributes")]
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// XAML attributes are applied after the constructor, so here Unit and PointLength still
        /// hold their defaults (null and 0). The load handler repeats these calls with the final
        /// values.
        /// </summary>
        public NovaFiveLevelThreshold()
        {
            InitializeComponent();
            SetUnitValue(Unit);
            SetPointLengthValue(PointLength);
            SetEachMinAndMaxValues();
        }

        private static void PointLengthValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var targetObj = sender as NovaFiveLevelThreshold;
            if (targetObj == null)
                return;
            // NewValue is the boxed int, so going through its string and int.Parse yields the same
            // number. A null value falls back to 0.
            targetObj.SetPointLengthValue(int.Parse(e.NewValue?.ToString() ?? "0"));
        }

        private static void UnitValueChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var targetObj = sender as NovaFiveLevelThreshold;
            if (targetObj == null)
                return;
            // A cleared Unit reaches the boxes as an empty string, not null.
            targetObj.SetUnitValue(e.NewValue?.ToString() ?? string.Empty);
        }

        public void SetUnitValue(string newValue)
        {
            TxtMinFault.Unit = newValue;
            TxtMaxFault.Unit = newValue;
            TxtMinAlarm.Unit = newValue;
            TxtMaxAlarm.Unit = newValue;
        }

        public void SetPointLengthValue(int newValue)
        {
            TxtMinFault.PointLength = newValue;
            TxtMaxFault.PointLength = newValue;
            TxtMinAlarm.PointLength = newValue;
            TxtMaxAlarm.PointLength = newValue;
        }

        /// <summary>
        /// Chains the four ranges so each box must sit between its neighbouring thresholds. With
        /// the defaults: MinFault lies in [int.MinValue, -20], MinAlarm in [-30, 60], MaxAlarm in
        /// [-20, 80] and MaxFault in [60, int.MaxValue]. The bounds come from this control's
        /// properties, not from what was typed into the boxes.
        /// </summary>
        public void SetEachMinAndMaxValues()
        {
            TxtMaxFault.MaxValue = MaxDefaultFaultValue;
            TxtMinFault.MinValue = MinDefaultFaultValue;

            TxtMinFault.MaxValue = MinAlarmValue;
            TxtMinAlarm.MinValue = MinFaultValue;

            TxtMinAlarm.MaxValue = MaxAlarmValue;
            TxtMaxAlarm.MinValue = MinAlarmValue;

            TxtMaxAlarm.MaxValue = MaxFaultValue;
            TxtMaxFault.MinValue = MaxAlarmValue;
        }

        /// <summary>
        /// Holds the remembered mode. It starts as Runtime and reaches the boxes at load or on a
        /// forced call.
        /// </summary>
        VerifyModeEnum _verifyMode = VerifyModeEnum.Runtime;
        /// <summary>
        /// Without force, the new mode waits for the next load. Pass force when the control is
        /// already loaded and the boxes must switch now.
        /// </summary>
        public void SetVerifyMode(VerifyModeEnum verifyMode, bool force = false)
        {
            _verifyMode = verifyMode;
            if (force)
            {
                SetVerifyModeCore(_verifyMode);
            }
        }

        private void SetVerifyModeCore(VerifyModeEnum verifyMode)
        {
            TxtMinFault.VerifyMode = verifyMode;
            TxtMinAlarm.VerifyMode = verifyMode;
            TxtMaxAlarm.VerifyMode = verifyMode;
            TxtMaxFault.VerifyMode = verifyMode;
        }

        /// <summary>
        /// Reapplies unit, precision, ranges and the stored verify mode in that order, so the range
        /// checks below compare against current bounds.
        /// </summary>
        private void Nova5Threshold_Loaded(object sender, RoutedEventArgs e)
        {
            SetUnitValue(Unit);
            SetPointLengthValue(PointLength);
            SetEachMinAndMaxValues();
            SetVerifyModeCore(_verifyMode);

            // Each check is inclusive at both ends. With the defaults, a MaxFault value of exactly
            // 60 clears its error. An out-of-range value leaves IsError as it was, because this
            // handler never sets it to true.
            if (TxtMaxFault.MinValue <= TxtMaxFault.Value && TxtMaxFault.Value <= TxtMaxFault.MaxValue)
            {
                TxtMaxFault.IsError = false;
            }
            if (TxtMaxAlarm.MinValue <= TxtMaxAlarm.Value && TxtMaxAlarm.Value <= TxtMaxAlarm.MaxValue)
            {
                TxtMaxAlarm.IsError = false;
            }
            if (TxtMinAlarm.MinValue <= TxtMinAlarm.Value && TxtMinAlarm.Value <= TxtMinAlarm.MaxValue)
            {
                TxtMinAlarm.IsError = false;
            }
            if (TxtMinFault.MinValue <= TxtMinFault.Value && TxtMinFault.Value <= TxtMinFault.MaxValue)
            {
                TxtMinFault.IsError = false;
            }
        }
    }
}
