/*
 * A WPF TextBox for numeric entry that filters keystrokes and keeps a decimal Value dependency
 * property in step with the shown Text. Setting Value runs MetaDataValueChanged, which rewrites
 * Text and, in Normal VerifyMode, clamps the number to MinValue..MaxValue. Typed text becomes
 * Value only when the box loses focus or Enter is pressed, both through NovaNumberField_LostFocus.
 * IsOutRange is recomputed on text changes, MaxValue changes, Warning-mode Value assignments and
 * focus loss. Up/Down keys, the mouse wheel and the template's addButton and reduceButton step by
 * ValueModifyRange; the button handlers are attached in Init, which runs only after
 * OnApplyTemplate, and the buttons then raise the bubbling UpButtonClick and DownButtonClick
 * events.
 */
#region

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Common.Params;
using Commom.Helper;
using Common.Public.Enums;

#endregion

namespace Common.Controls
{
    /// <summary>
    ///     数值输入控件
    /// </summary>
    [ToolboxItem(true)]
    public class NovaNumberField : TextBox, IDisposable
    {
        #region 依赖属性
        /// <summary>
        ///     标题依赖属性
        /// </summary>
        public static readonly DependencyProperty TitleProperty
            = DependencyProperty.Register("Title", typeof(string), typeof(NovaNumberField));

        /// <summary>
        ///     标题宽度依赖属性
        /// </summary>
        public static readonly DependencyProperty TitleWidthProperty
            = DependencyProperty.Register("TitleWidth", typeof(int), typeof(NovaNumberField));

        /// <summary>
        ///     标题提示依赖属性
        /// </summary>
        public static readonly DependencyProperty TitleTipProperty
            = DependencyProperty.Register("TitleTip", typeof(string), typeof(NovaNumberField));

        /// <summary>
        ///     提示显示
        /// </summary>
        public static readonly DependencyProperty TitleTipVisibilityProperty
            = DependencyProperty.Register("TitleTipVisibility", typeof(Visibility), typeof(NovaNumberField));

        /// <summary>
        ///     范围外后是否更改
        /// </summary>
        public static readonly DependencyProperty IsChangeWhenNotInRangeProperty
            = DependencyProperty.Register("IsChangeWhenNotInRange", typeof(bool), typeof(NovaNumberField),
                new PropertyMetadata(false));

        /// <summary>
        ///     标题文字的对齐方式
        /// </summary>
        public static readonly DependencyProperty TitleHorizontalAlignmentProperty =
            DependencyProperty.Register("TitleHorizontalAlignment", typeof(HorizontalAlignment),
                typeof(NovaNumberField), new PropertyMetadata(HorizontalAlignment.Right));

        /// <summary>
        /// 提示内容 依赖属性
        /// </summary>
        public static readonly DependencyProperty ToolTipTextProperty =
            DependencyProperty.Register("ToolTipText", typeof(string), typeof(NovaNumberField));

        /// <summary>
        /// 输入框长度 依赖属性
        /// </summary>
        public static readonly DependencyProperty txtWidthProperty =
            DependencyProperty.Register("txtWidth", typeof(int), typeof(NovaNumberField));

        /// <summary>
        /// 数据类型 依赖属性
        /// </summary>
        public static readonly DependencyProperty NumTypeProperty =
            DependencyProperty.Register("NumType", typeof(EnumNumberTypes), typeof(NovaNumberField));
        /// <summary>
        /// Changes run MaxValueCheckProperty, which measures the current Text against the new
        /// bounds and sets IsOutRange; clamping happens only later, on focus loss or on a Value
        /// change.
        /// </summary>
        public static readonly DependencyProperty MaxValueProperty =
            DependencyProperty.Register("MaxValue", typeof(decimal), typeof(NovaNumberField),
                    new FrameworkPropertyMetadata(MaxValueCheckProperty));

        /// <summary>
        /// MinValueCheckProperty has an empty body, so changing MinValue by itself leaves
        /// IsOutRange as it was, unlike a MaxValue change.
        /// </summary>
        public static readonly DependencyProperty MinValueProperty =
            DependencyProperty.Register("MinValue", typeof(decimal), typeof(NovaNumberField),
                new FrameworkPropertyMetadata(MinValueCheckProperty));

        /// <summary>
        /// Backs the PointLength wrapper: the most digits allowed after the decimal point when a
        /// digit key is pressed to the right of an existing period.
        /// </summary>
        public static readonly DependencyProperty PointLenthProperty =
            DependencyProperty.Register("PointLenth", typeof(int), typeof(NovaNumberField));

        /// <summary>
        /// Backs NumberLength: once Text has this many characters, OnPreviewKeyDown refuses further
        /// digit, period and minus keys unless part of the text is selected.
        /// </summary>
        public static readonly DependencyProperty NumberLengthProperty =
            DependencyProperty.Register("NumberLength", typeof(int), typeof(NovaNumberField));

        /// <summary>
        /// Every effective change runs MetaDataValueChanged, which is the only path that turns a
        /// Value change into new Text.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(decimal), typeof(NovaNumberField),
                new FrameworkPropertyMetadata(MetaDataValueChanged));

        /// <summary>
        /// Defaults to 1 and is the step used by the Up/Down keys, the mouse wheel and both
        /// template buttons.
        /// </summary>
        public static readonly DependencyProperty ValueModifyRangeProperty =
            DependencyProperty.Register("ValueModifyRange", typeof(decimal), typeof(NovaNumberField),
                new PropertyMetadata(decimal.One));

        public static readonly DependencyProperty IsErrorProperty =
            DependencyProperty.Register("IsError", typeof(bool), typeof(NovaNumberField));

        /// <summary>
        /// Written from several places: OnTextChanged, MaxValueCheckProperty, the Value setter in
        /// Warning mode and NovaNumberField_LostFocus when the text fails to parse or
        /// IsChangeWhenNotInRange is false.
        /// </summary>
        public static readonly DependencyProperty IsOutRangeProperty =
            DependencyProperty.Register("IsOutRange", typeof(bool), typeof(NovaNumberField));

        /// <summary>
        /// Normal clamps out-of-range numbers both on focus loss and in MetaDataValueChanged; any
        /// other mode keeps the typed number and leaves the range check to IsOutRange.
        /// </summary>
        public static readonly DependencyProperty VerifyModeProperty =
            DependencyProperty.Register("VerifyMode", typeof(VerifyModeEnum), typeof(NovaNumberField));

        public static readonly DependencyProperty NumberFieldDescProperty =
            DependencyProperty.Register("NumberFieldDesc", typeof(string), typeof(NovaNumberField),
                new FrameworkPropertyMetadata((s, e) =>
                {
                }));

        /// <summary>
        ///     数值单位
        /// </summary>
        public static readonly DependencyProperty UnitProperty =
            DependencyProperty.Register("Unit", typeof(string), typeof(NovaNumberField));

        /// <summary>
        ///     增加隐藏
        /// </summary>
        public static readonly DependencyProperty IsShowAddProperty =
            DependencyProperty.Register("IsShowAdd", typeof(Visibility), typeof(NovaNumberField));

        /// <summary>
        ///     Gets or sets a value indicating whether [is entered].
        /// </summary>
        /// <value>
        ///     <c>true</c> if [is entered]; otherwise, <c>false</c>.
        /// </value>
        private bool isEnter = false;

        /// <summary>
        /// A plain CLR property, not a dependency property, so changing it raises no change
        /// notification for bindings.
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public Visibility MajorVisibility { get; set; } = Visibility.Hidden;
        private bool _IsInited = false;
        static NovaNumberField()
        {
            // Tells WPF to look up a theme style keyed by this type; that style supplies the
            // template in which Init searches for the add and reduce buttons.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaNumberField),
                new FrameworkPropertyMetadata(typeof(NovaNumberField)));
        }
        #endregion

        #region Public

        #region 自处理方法

        private bool useDpFlag = true;

        #region 构造
        /// <summary>
        ///     Initializes a new instance of the <see cref="NovaNumberField" /> class.
        /// </summary>
        public NovaNumberField()
        {
            //设置为英文输入法
            InputMethod.SetIsInputMethodEnabled(this, false);
            // MinValue is set before MaxValue; the MaxValue callback then sees empty Text and sets
            // IsOutRange to true, which the later Text = "0" clears again through OnTextChanged.
            MinValue = -99999;
            MaxValue = 999999;
            PointLength = 8;
            NumberLength = ConstValue.MaxLengthControls;
            if (string.IsNullOrWhiteSpace(Text))
            {
                // Value already defaults to zero, so assigning 0 raises no change callback; Text
                // is written directly so the box shows 0 instead of staying empty.
                Value = 0;
                Text = "0";
            }
            // Removing each handler before adding it keeps at most one subscription per handler on
            // this instance.
            LostFocus -= NovaNumberField_LostFocus;
            LostFocus += NovaNumberField_LostFocus;
            PreviewKeyDown -= NovaNumberField_PreviewKeyDown;
            PreviewKeyDown += NovaNumberField_PreviewKeyDown;
            MouseEnter -= MouseEnterEvent;
            MouseEnter += MouseEnterEvent;
            Value = 0;
            Text = "0";
            MouseWheel -= NovaNumberField_MouseWheel;
            MouseWheel += NovaNumberField_MouseWheel;
            TitleTip = "";
            TitleWidth = 0;
            // Sets the IsShowAdd dependency property, which controls whether the step buttons are
            // visible.
            IsShowInching = Visibility.Visible;

            // A null focus visual style means no dashed focus rectangle is drawn around the box.
            FocusVisualStyle = null;
            PreviewTextInput -= TextBox_PreviewTextInput;
            PreviewTextInput += TextBox_PreviewTextInput;
        }
        #endregion

        #region 事件

        private void MouseEnterEvent(object sender, MouseEventArgs e)
        {
            // Entering the box with the mouse clears the Enter marker, so the next focus loss
            // validates the text again.
            isEnter = false;
        }
        private void NovaNumberField_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            NovaNumberField thisText = sender as NovaNumberField;
            decimal temp;
            // Stepping starts from the parsed Text rather than from Value, so a number typed but
            // not yet committed is the base. Unparseable text such as "-" makes the wheel do
            // nothing.
            if (thisText == null || !decimal.TryParse(thisText.Text, out temp))
                return;
            if (!this.IsFocused)
                return;
            // A step is taken only if it stays within MinValue and MaxValue, as with the buttons
            // and arrow keys: with MinValue 0, step 1 and text 0.5, scrolling down does nothing.
            // The event is marked handled only when no step is taken.
            if (e.Delta > 0 && temp <= MaxValue - ValueModifyRange)
                this.Value = temp + ValueModifyRange;
            else if (e.Delta < 0 && temp >= MinValue + ValueModifyRange)
                this.Value = temp - ValueModifyRange;
            else
                e.Handled = true;
        }
        private void NovaNumberField_LostFocus(object sender, RoutedEventArgs e)
        {
            // Set after Enter has already run this method; the focus loss that follows is then
            // skipped rather than validating the same text twice.
            if (isEnter) return;
            // Trailing periods are stripped from the shown text before parsing, so "12." becomes
            // "12".
            Text = Text.TrimEnd('.');
            NovaNumberField thisText = sender as NovaNumberField;
            if (thisText != null)
            {
                decimal temp;
                if (decimal.TryParse(Text, out temp))
                {
                    // Text is also written directly because, when Value already equals the bound,
                    // assigning it raises no change callback and the typed number would stay
                    // visible. Example: Min 0, Max 100, Normal mode, "150" typed: Value and Text
                    // both become 100.
                    if (temp < MinValue && VerifyMode == VerifyModeEnum.Normal)
                    {
                        thisText.Value = MinValue;
                        thisText.Text = MinValue.ToString();
                    }
                    else if (temp > MaxValue && VerifyMode == VerifyModeEnum.Normal)
                    {
                        thisText.Value = MaxValue;
                        thisText.Text = MaxValue.ToString();
                    }
                    else
                    {
                        // In range, or any mode other than Normal. If the parsed number equals the
                        // current Value no callback runs and Text keeps what was typed; otherwise
                        // MetaDataValueChanged rewrites it. In Warning mode "150" with Max 100
                        // stays 150 and the Value setter marks IsOutRange.
                        thisText.Value = temp;
                    }
                    // IsChangeWhenNotInRange defaults to false. In that case Normal mode clamps
                    // once more, and any other mode only reports the range through IsOutRange.
                    if (!IsChangeWhenNotInRange)
                    {

                        if (VerifyMode == VerifyModeEnum.Normal)
                        {
                            if (thisText.Value < MinValue)
                            {
                                thisText.Value = MinValue;
                            }
                            if (thisText.Value > MaxValue)
                                thisText.Value = MaxValue;
                        }
                        else
                        {
                            if (thisText.Value < MinValue || thisText.Value > MaxValue)
                            {
                                this.IsOutRange = true;
                            }
                            else
                                this.IsOutRange = false;
                        }

                    }
                    else
                    {
                        if (thisText.Value < MinValue)
                        {
                            thisText.Value = MinValue;
                        }
                        else if (thisText.Value > MaxValue)
                        {
                            thisText.Value = MaxValue;
                        }
                        else
                        {
                            //Due Timing
                            //Ex.
                            //在MinValue~MaxValue時
                            //h1 MinValue=0 , MaxValue=100
                            //h2 MinValue=50, MaxValue=60
                            //初始值全為0
                            //h1改為50 h2跳正確為更改為50
                            //h1 h2   MinValue/MaxValue值
                            // _|     MinValue值必須先確認是否正與確認MaxValue值
                            if (temp < thisText.MinValue || temp > thisText.MaxValue)
                            {
                                // Reached when the typed number was outside the bounds but Value
                                // has ended up inside them, so the box is made to show the stored
                                // number.
                                Text = thisText.Value.ToString();
                            }
                        }
                    }
                }
                else
                {
                    // Unparseable text such as "" or "-" leaves Value unchanged; it is only
                    // flagged, and only when IsChangeWhenNotInRange is false.
                    if (!IsChangeWhenNotInRange)
                    {
                        this.IsOutRange = true;
                    }
                }
            }
            isEnter = false;
            // Places the caret after the last character of the possibly rewritten text.
            SelectionStart = Text.Length;
        }

        /// <summary>
        ///     当前点击是否为Enter按键
        /// </summary>
        private void NovaNumberField_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                // Runs the focus-loss validation at once. isEnter is set only afterwards, because
                // that method returns immediately while isEnter is true and also clears the flag
                // at its end.
                NovaNumberField_LostFocus(sender, null);
                isEnter = true;
            }
        }

        private void OnEnter(object sender, KeyEventArgs e)
        {
            NovaNumberField thisText = sender as NovaNumberField;

            if (thisText != null)
            {
                decimal temp;
                if (decimal.TryParse(Text, out temp))
                {
                    if (temp < MinValue)
                    {
                        temp = MinValue;
                    }
                    if (temp > MaxValue)
                    {
                        temp = MaxValue;
                    }
                    thisText.Value = temp;
                    Text = temp.ToString();
                }
            }
        }
        #endregion
        #endregion

        #region 属性
        /// <summary>
        ///     输入框长度
        /// </summary>
        public int TxtWidth
        {
            get { return (int)GetValue(txtWidthProperty); }
            set { SetValue(txtWidthProperty, value); }
        }

        /// <summary>
        ///     标题
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        ///     标题宽度
        /// </summary>
        public int TitleWidth
        {
            get { return (int)GetValue(TitleWidthProperty); }
            set { SetValue(TitleWidthProperty, value); }
        }

        /// <summary>
        ///     标题提示
        /// </summary>
        public string TitleTip
        {
            get { return (string)GetValue(TitleTipProperty); }
            set { SetValue(TitleTipProperty, value); }
        }

        public Visibility TitleTipVisibility
        {
            get { return (Visibility)GetValue(TitleTipVisibilityProperty); }
            set { SetValue(TitleTipVisibilityProperty, value); }
        }

        /// <summary>
        ///     范围外是否更改
        /// </summary>
        public bool IsChangeWhenNotInRange
        {
            get { return (bool)GetValue(IsChangeWhenNotInRangeProperty); }
            set { SetValue(IsChangeWhenNotInRangeProperty, value); }
        }

        /// <summary>
        ///     标题文字的对齐方式
        /// </summary>
        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }

        /// <summary>
        /// 提示内容
        /// </summary>
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is out range.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is out range; otherwise, <c>false</c>.
        /// </value>
        public bool IsOutRange
        {
            get { return (bool)GetValue(IsOutRangeProperty); }
            set { SetValue(IsOutRangeProperty, value); }
        }

        /// <summary>
        ///     Gets or sets a value indicating whether this instance is error.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance is error; otherwise, <c>false</c>.
        /// </value>
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the verify mode.
        /// </summary>
        /// <value>
        ///     The verify mode.
        /// </value>
        public VerifyModeEnum VerifyMode
        {
            get { return (VerifyModeEnum)GetValue(VerifyModeProperty); }
            set { SetValue(VerifyModeProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the number field desc.
        /// </summary>
        /// <value>
        ///     The number field desc.
        /// </value>
        public string NumberFieldDesc
        {
            get { return (string)GetValue(NumberFieldDescProperty); }
            set { SetValue(NumberFieldDescProperty, value); }
        }

        /// <summary>
        ///     Gets or sets the type of the number.
        /// </summary>
        /// <value>
        ///     The type of the number.
        /// </value>
        [Bindable(true), Category("NovaAttributes")]
        public EnumNumberTypes NumType
        {
            get { return (EnumNumberTypes)GetValue(NumTypeProperty); }
            set { SetValue(NumTypeProperty, value); }
        }

        /// <summary>
        ///     数值单位
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        /// <summary>
        /// 最大值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        /// <summary>
        /// 最小值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        /// <summary>
        /// 值
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal Value
        {
            get
            {
                return (decimal)GetValue(ValueProperty);
            }

            // Bindings and SetCurrentValue write the dependency property directly and skip this
            // setter, so the Warning-mode IsOutRange update here runs only when code assigns Value
            // through the property.
            set
            {
                if (VerifyMode == VerifyModeEnum.Warning)
                {
                    if (value > MaxValue || value < MinValue)
                        IsOutRange = true;
                    else
                        IsOutRange = false;

                }

                SetValue(ValueProperty, value);
            }
        }

        /// <summary>
        /// 增加或减少 幅度
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public decimal ValueModifyRange
        {
            get { return (decimal)GetValue(ValueModifyRangeProperty); }
            set { SetValue(ValueModifyRangeProperty, value); }
        }

        /// <summary>
        /// 数值长度
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public int NumberLength
        {
            get { return (int)GetValue(NumberLengthProperty); }
            set { SetValue(NumberLengthProperty, value); }
        }

        /// <summary>
        /// 小数长度
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public int PointLength
        {
            // The wrapper name differs from the registered name "PointLenth"; code has to go
            // through PointLenthProperty to reach this value.
            get { return (int)GetValue(PointLenthProperty); }
            set { SetValue(PointLenthProperty, value); }
        }

        /// <summary>
        /// 操作按键隐藏
        /// </summary>
        public Visibility IsShowInching
        {
            // Stored in IsShowAddProperty; the wrapper name differs from the registered name
            // "IsShowAdd".
            get { return (Visibility)GetValue(IsShowAddProperty); }
            set { SetValue(IsShowAddProperty, value); }
        }

        #endregion

        #endregion

        /// <summary>
        ///     Is called before the KeyDown event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Enter bypasses every filter below so that NovaNumberField_PreviewKeyDown can commit
            // the text.
            if (e.Key != Key.Enter)
            {
                // Once the text reaches NumberLength characters, every key that types a digit,
                // period or minus is swallowed unless a selection exists, so typing over a
                // selection still works. This branch skips every filter below it, but the Up/Down
                // stepping after the chain still runs.
                if (allowedChars.Contains(ConvertKeyToChar(e.Key)) && Text.Length >= NumberLength)
                {
                    if (SelectionLength == 0)
                    {
                        e.Handled = true;
                    }
                }
                else if (!allowKeys.Contains(e.Key))
                {
                    // Any key outside allowKeys is swallowed, including letter keys, whether or
                    // not a modifier is held.
                    e.Handled = true;
                }
                else if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                {
                    // Integer types never accept a period, and an empty box refuses a leading
                    // period.
                    if (NumType == EnumNumberTypes.Integer || NumType == EnumNumberTypes.IntegerNegative)
                    {
                        e.Handled = true;
                    }
                    else if (Text.Length == 0)
                    {
                        e.Handled = true;
                    }
                    else if (Text.Count(x => x == '.') > 0)
                    {
                        if (SelectionLength > 0)
                        {
                            // With a selection, a period is refused if a period would remain after
                            // the selection is replaced. For example, in "1.5" with ".5" selected,
                            // 1 - 1 = 0, so it is accepted; with "1" selected it is refused.
                            if (Text.Count(x => x == '.') - SelectedText.Count(x => x == '.') > 0)
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            e.Handled = true;
                        }
                    }
                    else if (Text.Count(x => x == '.') == 0)
                    {
                        // No period yet, so the first one is let through.
                        e.Handled = false;
                    }
                }
                else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    // The minus key is accepted only when the caret is not at the end of the text
                    // and NumType is neither IntegerNegative nor IntegerPositive. For example,
                    // with "5" and the caret before the 5 an Integer field accepts it, giving
                    // "-5"; in an empty box the caret is at the end, so it is refused.
                    if (!(SelectionStart != Text.Length && NumType != EnumNumberTypes.IntegerNegative) || NumType == EnumNumberTypes.IntegerPositive)
                    {
                        e.Handled = true;
                    }
                }
                else if (Text.Contains('.'))
                {
                    if (allowedChars.Contains(ConvertKeyToChar(e.Key)))
                    {
                        // The caret position relative to the single period decides which part is
                        // measured: at or before the period the integer part is checked against
                        // NumberLength, after it the fractional part against PointLength. Example:
                        // "12.345", PointLength 3, caret at end: the part "345" has 3 digits, so a
                        // fourth is refused.
                        var temp = Text.Split('.');
                        var indexSplit = Text.IndexOf('.');
                        if (indexSplit >= SelectionStart)
                        {
                            if (temp.First().Count() >= NumberLength && e.Key != Key.Back)
                            {
                                e.Handled = true;
                            }
                        }
                        else
                        {
                            if (temp.Last().Count() >= PointLength && e.Key != Key.Back)
                            {
                                e.Handled = true;
                            }
                        }

                    }
                }
                else if (e.Key == Key.NumPad0 || e.Key == Key.D0)//NumPad0数字小键盘0与D0数字大键盘0
                {
                    // Only a lone "0" blocks another zero, so "00" cannot be typed; other digits
                    // after a leading zero are not blocked here.
                    if (Text.Count() == 1 && Text[0] == '0')
                    {
                        e.Handled = true;
                    }
                }

                try
                {
                    // Up and Down step from the current Text and are marked handled, so the caret
                    // does not move. Convert.ToDecimal throws on text such as "-" or "."; the
                    // empty catch then leaves the key unhandled and nothing changes.
                    if (e.Key == Key.Up && !String.IsNullOrWhiteSpace(Text))
                    {
                        var baseNum = Convert.ToDecimal(Text);
                        SetNumAdd(baseNum);
                        e.Handled = true;
                    }
                    if (e.Key == Key.Down && !String.IsNullOrWhiteSpace(Text))
                    {
                        var baseNum = Convert.ToDecimal(Text);
                        SetNumReduce(baseNum);
                        e.Handled = true;
                    }
                }
                catch
                {
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        ///     Is called before the TextChanged event occurs.
        /// </summary>
        /// <param name="e">The data for the event.</param>
        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // A lone period marks the event handled. The range check below runs in every case.
            if (Text.Length == 1 && Text[0] == '.')
            {
                e.Handled = true;
            }
            else
            {
                if (useDpFlag)
                {
                    if (!string.IsNullOrEmpty(Text))
                    {
                        if (Text.Last() == '.' && Text.Length > 1)
                        {
                            e.Handled = false;
                        }
                    }
                }
            }

            decimal temp;
            // Recomputed on every edit, independent of VerifyMode; empty or unparseable text
            // counts as out of range. Example: Min -99999, Max 999999, text "1000000" sets
            // IsOutRange.
            if (!string.IsNullOrEmpty(Text) && decimal.TryParse(Text, out temp))
            {
                if (temp < MinValue || temp > MaxValue)
                {
                    IsOutRange = true;
                }
                else
                    IsOutRange = false;
            }
            else
                IsOutRange = true;

            // Any text change clears the Enter marker, so after Enter only an unchanged text skips
            // the next focus-loss validation.
            isEnter = false;
            base.OnTextChanged(e);
        }





        /// <summary>
        ///     When overridden in a derived class, is invoked whenever application
        ///     code or internal processes (such as a rebuilding layout pass) call
        ///     <see cref="M:System.Windows.Controls.Control.ApplyTemplate" />.
        ///     In simplest terms, this means the method is called just
        ///     before a UI element displays in an application.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The named buttons exist only once the template is applied, so handler wiring has to
            // wait until this point.
            Init();
        }

        /// <summary>
        ///     验证最大
        /// </summary>
        /// <param name="d">
        ///     <see cref="T:System.Windows.DependencyObject" /> on which the property
        ///     has changed value.
        /// </param>
        /// <param name="e">
        ///     Event data that is issued by any event that
        ///     tracks changes to the effective value of this property.
        /// </param>
        private static void MaxValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // The cast to NovaNumberField relies on the property being registered only for this
            // type. The check reads MaxValue, which already holds the new value when this callback
            // runs.
            NovaNumberField thisText = d as NovaNumberField;
            decimal temp;
            if (!string.IsNullOrEmpty(thisText.Text) && decimal.TryParse(thisText.Text, out temp))
            {
                if (temp < thisText.MinValue || temp > thisText.MaxValue)
                {
                    thisText.IsOutRange = true;
                }
                else
                    thisText.IsOutRange = false;
            }
            else
                thisText.IsOutRange = true;
        }

        /// <summary>
        ///     验证最小
        /// </summary>
        /// <param name="d">
        ///     <see cref="T:System.Windows.DependencyObject" /> on which the property
        ///     has changed value.
        /// </param>
        /// <param name="e">
        ///     Event data that is issued by any event that
        ///     tracks changes to the effective value of this property.
        /// </param>
        private static void MinValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        ///     增加处理
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Steps from the committed Value, not from the Text: with Value 5 and "8" typed but
            // not committed, a click gives 6. UpButtonClick is raised even when SetNumAdd takes no
            // step because the maximum is reached.
            SetNumAdd(Value);
            OnUpButtonClick();
        }

        /// <summary>
        ///     减少处理
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs" /> instance containing the event data.</param>
        private void ReduceButton_Click(object sender, RoutedEventArgs e)
        {
            // Mirrors the add button: it steps down from Value and then raises DownButtonClick
            // whether or not a step was taken.
            SetNumReduce(Value);
            OnDownButtonClick();
        }

        /// <summary>
        ///     检查值按键
        /// </summary>
        /// <param name="args">The <see cref="KeyEventArgs" /> instance containing the event data.</param>
        private void CheckValueKeyDown(KeyEventArgs args)
        {
            var pc = ConvertKeyToChar(args.Key);
            if (allowedChars.Contains(pc) && Text.Length > 1 && SelectionLength > 0)
            {
                var buffer = Text.Insert(SelectionStart, pc.ToString());
                decimal number;
                decimal.TryParse(buffer, out number);
                Value = number;
                args.Handled = true;
                Console.WriteLine($"buffer:{buffer} value:{Value}");
            }
        }

        /// <summary>
        ///     Metas the data value changed.
        /// </summary>
        /// <param name="dependencyObject">The dependency object.</param>
        /// <param name="dependencyPropertyChangedEventArgs">The dependency property changed event arguments.</param>
        private static void MetaDataValueChanged(DependencyObject dependencyObject,
            DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
            NovaNumberField thisText = (NovaNumberField)dependencyObject;
            // The new value goes through ToString and TryParse; a failed parse leaves numberValue
            // at zero.
            string stringValue = dependencyPropertyChangedEventArgs.NewValue.ToString();
            decimal numberValue;
            decimal.TryParse(stringValue, out numberValue);
            if (thisText.NumType == EnumNumberTypes.IntegerPositive || thisText.NumType == EnumNumberTypes.IntegerNegative)
            {
                // For both IntegerPositive and IntegerNegative the shown number is the absolute
                // value: Value -5 shows "5". The Value property itself is changed only if the
                // clamp below applies.
                numberValue = Math.Abs(numberValue);
            }

            // In Normal mode an out-of-range Value is clamped, and the clamped number is stored
            // as well as shown. For example, with Min 0 and Max 100, setting Value to 150 shows
            // "100" and Value becomes 100.
            if (thisText.VerifyMode == VerifyModeEnum.Normal)
            {

                if (numberValue < thisText.MinValue)
                {
                    numberValue = thisText.MinValue;
                    // SetCurrentValue re-enters this callback with the clamped number and leaves
                    // any binding on Value in place instead of replacing it.
                    thisText.SetCurrentValue(ValueProperty, numberValue);
                }
                else if (numberValue > thisText.MaxValue)
                {
                    numberValue = thisText.MaxValue;
                    thisText.SetCurrentValue(ValueProperty, numberValue);
                }
                thisText.useDpFlag = true;
            }
            // Writing Text triggers OnTextChanged, which recomputes IsOutRange for the number now
            // shown.
            thisText.Text = numberValue.ToString();
            thisText.useDpFlag = true;
        }

        /// <summary>
        ///     初始化.
        /// </summary>
        private void Init()
        {
            // Only buttons named addButton or reduceButton get handlers; any other Button in the
            // visual tree is ignored.
            var items = ExtensionsHelper.GetVisualChilds<Button>(this);
            foreach (var item in items)
            {
                if (item.Name == "addButton")
                {
                    item.Click += AddButton_Click;
                }
                else if (item.Name == "reduceButton")
                {
                    item.Click += ReduceButton_Click;
                }
            }
        }

        /// <summary>
        ///     Converts the key to character.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns>Char.</returns>
        private static char ConvertKeyToChar(Key key)
        {
            // D0 to D9 and NumPad0 to NumPad9 run in order in the Key enum, so subtracting the
            // first of each gives the digit's index in allowedChars. For example, Key.D7 - Key.D0
            // = 7 gives '7'.
            if (key >= Key.D0 && key <= Key.D9) // number characters
            {
                return allowedChars[key - Key.D0];
            }
            if (key >= Key.NumPad0 && key <= Key.NumPad9) // number character pad
            {
                return allowedChars[key - Key.NumPad0];
            }
            if (key == Key.OemPeriod || key == Key.Decimal)
            {
                return '.';
            }
            if (key == Key.OemMinus || key == Key.Subtract)
            {
                return '-';
            }
            // '*' is not in allowedChars, so callers that test Contains treat every other key as
            // not a character key.
            return '*';
        }



        /// <summary>
        /// Makes a second Dispose call do nothing.
        /// </summary>
        private bool disposedValue; // 偵測多餘的呼叫

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    // Detaches the LostFocus, PreviewKeyDown, MouseWheel and MouseEnter handlers
                    // attached in the constructor, then drops bindings, captures, resources and
                    // DataContext so the control no longer holds on to view models.
                    this.LostFocus -= NovaNumberField_LostFocus;
                    this.PreviewKeyDown -= NovaNumberField_PreviewKeyDown;
                    this.MouseWheel -= NovaNumberField_MouseWheel;
                    this.MouseEnter-= MouseEnterEvent;
                    BindingOperations.ClearAllBindings(this);
                    this.Clip = null;
                    this.ReleaseMouseCapture();
                    this.ReleaseStylusCapture();
                    this.ReleaseAllTouchCaptures();
                    this.Resources.Clear();
                    this.DataContext=null;
                }
                disposedValue = true;
            }
        }
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #region SetValue

        /// <summary>
        /// 增加数值
        /// </summary>
        /// <param name="value"></param>
        private void SetNumAdd(decimal value)
        {
            // A step is taken only when its result stays at or below MaxValue; otherwise nothing
            // changes and the value is not clamped. Example: Max 10, step 1: 9 becomes 10, while
            // 9.5 and 10 stay as they are.
            if (value <= MaxValue - ValueModifyRange)
            {
                Value = value + ValueModifyRange;
            }
        }
        /// <summary>
        /// 减少数值
        /// </summary>
        /// <param name="value"></param>
        private void SetNumReduce(decimal value)
        {
            // The lower-bound counterpart: Min 0, step 1: 1 becomes 0, and 0.5 is left as it is.
            if (value >= MinValue + ValueModifyRange)
            {
                Value = value - ValueModifyRange;
            }
        }

        #endregion


        /// <summary>
        /// Runs after the key filter and acts on the produced text. Input containing "-" passes
        /// unchecked; anything else with a character outside digits and '.' is refused whole.
        /// Example: Shift+1 passes the key filter as Key.D1, but its text "!" is blocked here.
        /// </summary>
        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            //只允许输入数字,Decimal && "-"为负数时
            if (e.Text.Length > 0 && e.Text.Contains("-"))
            {
            }
            else
                e.Handled = new System.Text.RegularExpressions.Regex("[^0-9\\.]+").IsMatch(e.Text);
        }

        #region UpEvent
        /// <summary>
        /// 定义一個向上按鈕點擊事件.
        /// </summary>
        public static readonly RoutedEvent UpButtonClickEvent = EventManager.RegisterRoutedEvent(nameof(UpButtonClick),
            RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NovaNumberField));
        /// <summary>
        /// 當點擊向上按鈕時發生
        /// </summary>
        public event RoutedEventHandler UpButtonClick
        {
            add { AddHandler(UpButtonClickEvent, value); }
            remove { RemoveHandler(UpButtonClickEvent, value); }
        }
        /// <summary>
        /// Raised only from AddButton_Click; stepping with the Up key or the mouse wheel does not
        /// raise it.
        /// </summary>
        protected virtual void OnUpButtonClick()
        {
            RoutedEventArgs args = new RoutedEventArgs(UpButtonClickEvent);
            RaiseEvent(args);
        }
        #endregion
        #region DownEvent
        /// <summary>
        /// 定義一個向下按鈕事件.
        /// </summary>
        public static readonly RoutedEvent DownButtonClickEvent = EventManager.RegisterRoutedEvent("DownButtonClick",
        RoutingStrategy.Bubble, typeof(RoutedEventHandler), typeof(NovaNumberField));


        /// <summary>
        /// 點擊向下按鈕時發生
        /// </summary>
        public event RoutedEventHandler DownButtonClick
        {
            add { this.AddHandler(DownButtonClickEvent, value); }
            remove { this.RemoveHandler(DownButtonClickEvent, value); }

        }
        /// <summary>
        /// Raised only from ReduceButton_Click, after SetNumReduce, and never by the Down key or
        /// the wheel.
        /// </summary>
        protected virtual void OnDownButtonClick()
        {
            RoutedEventArgs args = new RoutedEventArgs(DownButtonClickEvent);
            RaiseEvent(args);
        }
        #endregion
        /// <summary>
        /// Indices 0 to 9 hold the digit of the same value, which ConvertKeyToChar relies on when
        /// it indexes by key offset.
        /// </summary>
        private static readonly char[] allowedChars = { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.' };

        /// <summary>
        /// The whitelist for OnPreviewKeyDown: digits, minus, period, navigation, editing keys, Tab
        /// and Enter. Any key not listed here is swallowed.
        /// </summary>
        private static readonly Key[] allowKeys =
        {
            Key.NumPad0, Key.NumPad1, Key.NumPad2, Key.NumPad3, Key.NumPad4, Key.Subtract, Key.OemMinus, Key.OemPeriod,
            Key.NumPad5, Key.NumPad6, Key.NumPad7, Key.NumPad8, Key.NumPad9, Key.Left, Key.Right,
            Key.Up, Key.Down, Key.Decimal, Key.Back, Key.D0, Key.D1, Key.D2, Key.D3, Key.D4,
            Key.D5, Key.D6, Key.D7, Key.D8, Key.D9,Key.Enter, Key.Tab, Key.Delete, Key.Home, Key.End
        };
    }
}
