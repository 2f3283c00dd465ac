/*
 * A WPF TextBox holds an optional decimal, Value, and keeps its text within MinValue, MaxValue and
 * digit limits. Keystrokes are filtered in OnPreviewKeyDown and TextBox_PreviewTextInput. Pressing
 * Return or leaving the field parses the text back into Value. Each change of Value runs
 * MetaDataValueChanged, which rewrites Text with PointLength decimals. The mouse wheel, the Up and
 * Down keys and the template's addButton and reduceButton step Value by ValueModifyRange.
 * IsOutRange is recomputed from the text whenever Text or MaxValue changes, and from Value when
 * Value is set in Judge mode.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using Commom.Helper;
using Common.Params;
using Common.Public;
using Common.Public.Enums;

namespace Common.Controls
{
    /// <summary>
    /// Lets a designer list the control in its toolbox.
    /// </summary>
    [ToolboxItem(true)]
    public class NovaNumberNullableField : TextBox, IDisposable
    {
        /// <summary>
        /// Identifiers for the dependency properties, all registered in the static constructor.
        /// Some wrappers have other names: txtWidthProperty backs TxtWidth, PointLenthProperty
        /// backs PointLength, and IsShowAddProperty backs IsShowInching.
        /// </summary>
        public static readonly DependencyProperty TitleProperty;
        public static readonly DependencyProperty TitleWidthProperty;
        public static readonly DependencyProperty TitleTipProperty;
        public static readonly DependencyProperty TitleTipVisibilityProperty;
        public static readonly DependencyProperty IsChangeWhenNotInRangeProperty;
        public static readonly DependencyProperty TitleHorizontalAlignmentProperty;
        public static readonly DependencyProperty ToolTipTextProperty;
        public static readonly DependencyProperty txtWidthProperty;
        public static readonly DependencyProperty NumTypeProperty;
        public static readonly DependencyProperty MaxValueProperty;
        public static readonly DependencyProperty MinValueProperty;
        public static readonly DependencyProperty PointLenthProperty;
        public static readonly DependencyProperty NumberLengthProperty;
        public static readonly DependencyProperty ValueProperty;
        public static readonly DependencyProperty ValueModifyRangeProperty;
        public static readonly DependencyProperty IsErrorProperty;
        public static readonly DependencyProperty IsOutRangeProperty;
        public static readonly DependencyProperty VerifyModeProperty;
        public static readonly DependencyProperty NumberFieldDescProperty;
        public static readonly DependencyProperty UnitProperty;
        public static readonly DependencyProperty NullableProperty;
        public static readonly DependencyProperty IsShowAddProperty;

        /// <summary>
        /// Registers every property before any instance exists. The callbacks on MaxValue and Value
        /// are what tie those properties to the text.
        /// </summary>
        static NovaNumberNullableField()
        {
            TitleProperty = DependencyProperty.Register("Title", typeof(string), typeof(NovaNumberNullableField));
            TitleWidthProperty = DependencyProperty.Register("TitleWidth", typeof(int), typeof(NovaNumberNullableField));
            TitleTipProperty = DependencyProperty.Register("TitleTip", typeof(string), typeof(NovaNumberNullableField));
            TitleTipVisibilityProperty = DependencyProperty.Register("TitleTipVisibility", typeof(Visibility), typeof(NovaNumberNullableField));
            IsChangeWhenNotInRangeProperty = DependencyProperty.Register("IsChangeWhenNotInRange", typeof(bool), typeof(NovaNumberNullableField), new PropertyMetadata(false));
            TitleHorizontalAlignmentProperty = DependencyProperty.Register("TitleHorizontalAlignment", typeof(HorizontalAlignment), typeof(NovaNumberNullableField), new PropertyMetadata(HorizontalAlignment.Right));
            ToolTipTextProperty = DependencyProperty.Register("ToolTipText", typeof(string), typeof(NovaNumberNullableField));
            txtWidthProperty = DependencyProperty.Register("txtWidth", typeof(int), typeof(NovaNumberNullableField));
            NumTypeProperty = DependencyProperty.Register("NumType", typeof(EnumNumberTypes), typeof(NovaNumberNullableField));
            // Each change of MaxValue reruns the range check on the current text. The
            // constructor's own MaxValue assignment triggers it too, while Text is still empty.
            MaxValueProperty = DependencyProperty.Register("MaxValue", typeof(decimal), typeof(NovaNumberNullableField), new FrameworkPropertyMetadata(MaxValueCheckProperty));
            MinValueProperty = DependencyProperty.Register("MinValue", typeof(decimal), typeof(NovaNumberNullableField), new FrameworkPropertyMetadata(MinValueCheckProperty));
            PointLenthProperty = DependencyProperty.Register("PointLenth", typeof(int), typeof(NovaNumberNullableField));
            NumberLengthProperty = DependencyProperty.Register("NumberLength", typeof(int), typeof(NovaNumberNullableField));
            // Registered as decimal? with no default, so a new property starts out null.
            // MetaDataValueChanged runs only when the stored value really changes.
            ValueProperty = DependencyProperty.Register("Value", typeof(decimal?), typeof(NovaNumberNullableField), new FrameworkPropertyMetadata(MetaDataValueChanged));
            // The step used by the wheel, the arrow keys and the buttons. It defaults to 1.
            ValueModifyRangeProperty = DependencyProperty.Register("ValueModifyRange", typeof(decimal), typeof(NovaNumberNullableField), new PropertyMetadata(decimal.One));
            IsErrorProperty = DependencyProperty.Register("IsError", typeof(bool), typeof(NovaNumberNullableField));
            IsOutRangeProperty = DependencyProperty.Register("IsOutRange", typeof(bool), typeof(NovaNumberNullableField));
            VerifyModeProperty = DependencyProperty.Register("VerifyMode", typeof(VerifyModeEnum), typeof(NovaNumberNullableField));
            NumberFieldDescProperty = DependencyProperty.Register("NumberFieldDesc", typeof(string), typeof(NovaNumberNullableField),
                                                                                          new FrameworkPropertyMetadata((s, e) =>
            {
            }));
            UnitProperty = DependencyProperty.Register("Unit", typeof(string), typeof(NovaNumberNullableField));
            NullableProperty = DependencyProperty.Register("Nullable", typeof(bool), typeof(NovaNumberNullableField));
            IsShowAddProperty = DependencyProperty.Register("IsShowAdd", typeof(Visibility), typeof(NovaNumberNullableField));

            // Makes the control look up a style keyed to its own type, not the TextBox style. That
            // style's template supplies the buttons Init searches for.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(NovaNumberNullableField), new FrameworkPropertyMetadata(typeof(NovaNumberNullableField)));
        }

        /// <summary>
        /// Set after Return commits the text, so the LostFocus that may follow does not commit it a
        /// second time. A text change or the mouse entering the field clears it again.
        /// </summary>
        private bool isEnter = false;

        /// <summary>
        /// A plain CLR property, not a dependency property, so it can be read through a binding but
        /// cannot be the target of one.
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public Visibility MajorVisibility { get; set; } = Visibility.Hidden;

        bool _IsInited = false;
        private bool useDpFlag = true;
        public NovaNumberNullableField()
        {


            // Turning off the input method keeps text coming from plain key presses, which the key
            // filter can see, not from composed input.
            InputMethod.SetIsInputMethodEnabled(this, false);
            MinValue = -99999;
            MaxValue = 999999;
            // Every formatted number uses "f" plus this count, so 12 is shown as "12.00000000".
            PointLength = 8;
            NumberLength = ConstValue.MaxLengthControls;
            // Text is still empty here, so Value starts at 0. Text is set first: setting Value
            // fills it through MetaDataValueChanged, and both must read the same empty text.
            Text = string.IsNullOrWhiteSpace(Text) ? "" : MinValue.ToString("f" + this.PointLength);
            // The change from null to 0 runs MetaDataValueChanged, which writes "0.00000000". That
            // text is within -99999..999999, so OnTextChanged clears the IsOutRange flag raised
            // when MaxValue was set.
            Value = string.IsNullOrWhiteSpace(Text) ? 0 : MinValue;

            // Each handler is removed before it is added, so it is attached once however often
            // this runs.
            this.LostFocus -= NovaNumberNullableField_LostFocus;
            this.LostFocus += NovaNumberNullableField_LostFocus;

            this.PreviewKeyDown -= NovaNumberNullableField_PreviewKeyDown;
            this.PreviewKeyDown += NovaNumberNullableField_PreviewKeyDown;

            this.MouseEnter -= MouseEnterEvent;
            this.MouseEnter += MouseEnterEvent;

            this.MouseWheel -= NovaNumberNullableField_MouseWheel;
            this.MouseWheel += NovaNumberNullableField_MouseWheel;
            TitleTip = "";
            TitleWidth = 0;
            // IsShowInching is stored in IsShowAddProperty.
            IsShowInching = Visibility.Visible;
            // Removes the dashed focus rectangle WPF draws around a focused control.
            this.FocusVisualStyle = null;
            this.PreviewTextInput -= TextBox_PreviewTextInput;
            this.PreviewTextInput += TextBox_PreviewTextInput;
        }

        /// <summary>
        /// 鼠标进入事件
        /// </summary>
        private void MouseEnterEvent(object sender, MouseEventArgs e)
        {
            // A fresh mouse entry re-arms the LostFocus commit that a Return had suppressed.
            isEnter = false;
        }

        private void NovaNumberNullableField_MouseWheel(object sender, MouseWheelEventArgs e)
        {
            // An unfocused field ignores the wheel and leaves the event unhandled, so a parent can
            // still scroll.
            if (!IsFocused)
                return;
            // Marking the event handled stops an enclosing scroll viewer from also scrolling.
            e.Handled = true;
            var item = sender as NovaNumberNullableField;
            var text = item.Text;
            if (string.IsNullOrEmpty(text))
            {
                // Each assignment goes through the Value setter, so Judge mode updates IsOutRange
                // and the text is rewritten through MetaDataValueChanged.
                Value = e.Delta > 0 ? ValueModifyRange : Value;

            }
            else if (decimal.TryParse(text, out decimal value))
            {
                // Text that does not parse, such as "-", is not stepped. A step is taken only if it
                // stays within the bounds: MaxValue 10, step 1 and 9.5 stay 9.5. An empty field
                // steps up to ValueModifyRange and keeps its Value when scrolled down.
                if (e.Delta > 0 && value <= MaxValue - ValueModifyRange)
                    Value = value + ValueModifyRange;
                else if (e.Delta < 0 && value >= MinValue + ValueModifyRange)
                    Value = value - ValueModifyRange;
            }
        }

        /// <summary>
        /// Commits the typed text into Value. It runs on real focus loss and, with null event args,
        /// when Return is pressed. The first pass picks a number; the second pass, chosen by
        /// IsChangeWhenNotInRange and VerifyMode, clamps or only flags it.
        /// </summary>
        private void NovaNumberNullableField_LostFocus(object sender, RoutedEventArgs e)
        {
            // Skipped once after Return has already committed the same text.
            if (isEnter)
            {
                return;
            }

            var item = sender as NovaNumberNullableField;
            if (item != null)
            {
                // Text that does not parse, such as "" or "-", goes to the final else branch, and
                // Value keeps its previous number.
                if (decimal.TryParse(Text, out decimal result))
                {
                    // Only Reset mode replaces an out-of-range entry here. Other modes store the
                    // typed number as it is.
                    if (result < MinValue && this.VerifyMode == VerifyModeEnum.Reset)
                    {
                        item.Value = MinValue;
                        item.Text = MinValue.ToString("f" + this.PointLength);

                    }
                    else if (result > MaxValue && this.VerifyMode == VerifyModeEnum.Reset)
                    {
                        item.Value = MaxValue;
                        item.Text = MaxValue.ToString("f" + this.PointLength);

                    }
                    else
                    {
                        item.Value = result;
                        // Setting Value to the number it already holds raises no change callback,
                        // so the text is normalized here as well. With Value 3.5, typed text "3.5"
                        // and PointLength 2, the field shows "3.50".
                        item.Text = result.ToString("f" + this.PointLength);
                    }



                    // When IsChangeWhenNotInRange is false, Reset mode keeps the clamped number
                    // and other modes keep the typed number. Those other modes only raise or clear
                    // IsOutRange.
                    if (!IsChangeWhenNotInRange)
                    {
                        if (this.VerifyMode == VerifyModeEnum.Reset)
                        {
                            if (item.Value < MinValue)
                            {
                                item.Value = MinValue;
                                item.Text = MinValue.ToString("f" + this.PointLength);
                            }
                            if (item.Value > MaxValue)
                            {
                                item.Value = MaxValue;
                                item.Text = MaxValue.ToString("f" + this.PointLength);
                            }
                        }
                        else
                        {
                            // With MinValue 0, MaxValue 10 and a typed 12 outside Reset mode,
                            // Value becomes 12 and IsOutRange becomes true.
                            if (item.Value < MinValue || item.Value > MaxValue)
                            {
                                IsOutRange = true;
                            }
                            else
                            {
                                IsOutRange = false;
                            }
                        }

                    }
                    else
                    {
                        // With IsChangeWhenNotInRange set, the bounds are enforced in every
                        // VerifyMode. With MinValue 0, a typed -5 becomes Value 0.
                        if (item.Value < MinValue)
                        {
                            item.Value = MinValue;
                            item.Text = MinValue.ToString("f" + this.PointLength);
                        }
                        else if (item.Value > MaxValue)
                        {
                            item.Value = MaxValue;
                            item.Text = MaxValue.ToString("f" + this.PointLength);

                        }
                        else
                        {
                            // This case is reached when the first pass already clamped in Reset
                            // mode: Value is in range but the typed result was not. The text is
                            // then rebuilt from the clamped Value.
                            if (result < item.MinValue || result > item.MaxValue)
                            {
                                Text = item.Value.Value.ToString("f" + this.PointLength);
                            }
                        }
                    }

                }
                else
                {
                    if (!IsChangeWhenNotInRange)
                    {
                        // Text that cannot be parsed counts as out of range only when the field is
                        // not set to correct itself.
                        IsOutRange = true;
                    }
                }

            }
            isEnter = false;
            // Puts the caret after the rewritten text.
            this.SelectionStart = this.Text.Length;
        }

        private void NovaNumberNullableField_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // The handler ignores its event args, so null is passed. It clears isEnter itself,
                // which is why the flag is set only afterwards.
                NovaNumberNullableField_LostFocus(sender, null);
                isEnter = true;
            }
        }

        private void OnEnter(object sender, KeyEventArgs e)
        {
            var item = sender as NovaNumberNullableField;
            if (item != null)
            {
                if (decimal.TryParse(Text, out decimal result))
                {
                    if (result < MinValue)
                    {
                        result = MinValue;
                    }
                    if (result > MaxValue)
                    {
                        result = MaxValue;
                    }
                    item.Value = result;
                    // Clamps the parsed text into MinValue..MaxValue, then stores and formats the
                    // result.
                    Text = result.ToString("f" + PointLength);
                }
            }
        }
        /// <summary>
        /// The digits sit at indices 0 to 9, so ConvertKeyToChar can index this array by a key's
        /// offset. OnPreviewKeyDown uses the array to tell character keys from control keys.
        /// </summary>
        static readonly char[] allowedChars = new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9', '-', '.' };
        public int TxtWidth
        {
            get { return (int)GetValue(txtWidthProperty); }
            set { SetValue(txtWidthProperty, value); }
        }
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }
        public int TitleWidth
        {
            get { return (int)GetValue(TitleWidthProperty); }
            set { SetValue(TitleWidthProperty, value); }
        }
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
        public bool IsChangeWhenNotInRange
        {
            get { return (bool)GetValue(IsChangeWhenNotInRangeProperty); }
            set { SetValue(IsChangeWhenNotInRangeProperty, value); }
        }
        public HorizontalAlignment TitleHorizontalAlignment
        {
            get { return (HorizontalAlignment)GetValue(TitleHorizontalAlignmentProperty); }
            set { SetValue(TitleHorizontalAlignmentProperty, value); }
        }
        public string ToolTipText
        {
            get { return (string)GetValue(ToolTipTextProperty); }
            set { SetValue(ToolTipTextProperty, value); }
        }
        public bool IsOutRange
        {
            get { return (bool)GetValue(IsOutRangeProperty); }
            set { SetValue(IsOutRangeProperty, value); }
        }
        public bool IsError
        {
            get { return (bool)GetValue(IsErrorProperty); }
            set { SetValue(IsErrorProperty, value); }
        }
        public VerifyModeEnum VerifyMode
        {
            get { return (VerifyModeEnum)GetValue(VerifyModeProperty); }
            set { SetValue(VerifyModeProperty, value); }
        }
        public string NumberFieldDesc
        {
            get { return (string)GetValue(NumberFieldDescProperty); }
            set { SetValue(NumberFieldDescProperty, value); }
        }

        [Bindable(true), Category("NovaAttributes")]
        public EnumNumberTypes NumType
        {
            get { return (EnumNumberTypes)GetValue(NumTypeProperty); }
            set { SetValue(NumTypeProperty, value); }
        }
        [Bindable(true), Category("NovaAttributes")]
        public string Unit
        {
            get { return (string)GetValue(UnitProperty); }
            set { SetValue(UnitProperty, value); }
        }

        [Bindable(true), Category("NovaAttributes")]
        public decimal MaxValue
        {
            get { return (decimal)GetValue(MaxValueProperty); }
            set { SetValue(MaxValueProperty, value); }
        }

        [Bindable(true), Category("NovaAttributes")]
        public decimal MinValue
        {
            get { return (decimal)GetValue(MinValueProperty); }
            set { SetValue(MinValueProperty, value); }
        }

        [Bindable(true), Category("NovaAttributes")]
        public decimal? Value
        {
            get { return (decimal?)GetValue(ValueProperty); }
            // Judge mode computes IsOutRange before storing, and a null value counts as out of
            // range. Bindings and styles set the dependency property directly, without this
            // setter, so the check runs only when code assigns Value.
            set
            {

                if (this.VerifyMode == VerifyModeEnum.Judge)
                {
                    if (!value.HasValue)
                    {
                        IsOutRange = true;
                    }
                    else
                    {
                        if (value > MaxValue || value < MinValue)
                            IsOutRange = true;
                        else
                            IsOutRange = false;
                    }
                }
                SetValue(ValueProperty, value);

            }

        }

        [Bindable(true), Category("NovaAttributes")]
        public decimal ValueModifyRange
        {
            get { return (decimal)GetValue(ValueModifyRangeProperty); }
            set { SetValue(ValueModifyRangeProperty, value); }
        }

        /// <summary>
        /// Caps the whole text's length in the key filter. It also caps the digits before the point
        /// once a point is present.
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public int NumberLength
        {
            get { return (int)GetValue(NumberLengthProperty); }
            set { SetValue(NumberLengthProperty, value); }
        }

        /// <summary>
        /// Sets both the decimals used in every "f" format and the most digits the key filter
        /// allows after the point.
        /// </summary>
        [Bindable(true), Category("NovaAttributes")]
        public int PointLength
        {
            get { return (int)GetValue(PointLenthProperty); }
            set { SetValue(PointLenthProperty, value); }
        }
        /// <summary>
        /// Read only by SetNumAdd and SetNumReduce, to choose what a step does when Value is null.
        /// </summary>
        public bool Nullable
        {
            get { return (bool)GetValue(NullableProperty); }
            set { SetValue(NullableProperty, value); }
        }


        public Visibility IsShowInching
        {
            get { return (Visibility)GetValue(IsShowAddProperty); }
            set { SetValue(IsShowAddProperty, value); }
        }

        /// <summary>
        /// 预按键
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {

            // Return skips all filtering and stepping and goes to the base class unhandled, so the
            // PreviewKeyDown handler can commit the text.
            if (e.Key != Key.Return)
            {
                // A key is filtered here while the text is shorter than NumberLength, or when it
                // types no digit, period or minus. At full length with no selection, such a
                // character key is swallowed. With a selection it passes, and
                // TextBox_PreviewTextInput does the filtering.
                if (!allowedChars.Contains(ConvertKeyToChar(e.Key)) || Text.Length < NumberLength)
                {

                    // Letters, space and any key missing from allowKeys are refused. Tab, the
                    // arrows, Back, Delete, Home and End are in the list, so editing and
                    // navigation still work.
                    if (!allowKeys.Contains(e.Key))
                    {
                        e.Handled = true;
                    }
                    else if (e.Key == Key.OemPeriod || e.Key == Key.Decimal)
                    {
                        // Integer types refuse the point outright.
                        if (NumType == EnumNumberTypes.Integer || NumType == EnumNumberTypes.InIntegerOrNumbe)
                        {
                            e.Handled = true;
                        }
                        else
                        {
                            // A field cannot start with a point. A point can be added only after
                            // at least one character.
                            if (Text.Length == 0)
                            {
                                e.Handled = true;
                            }
                            else
                            {
                                if (Text.Count(x => x == '.') > 0)
                                {
                                    // A selection is about to be replaced, so points inside it are
                                    // not counted; any point left outside it refuses another.
                                    if (SelectionLength > 0)
                                    {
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
                                else
                                {
                                    if (Text.Count(x => x == '.') == 0)
                                    {
                                        e.Handled = false;
                                    }
                                }
                            }
                        }
                    }
                    else if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                    {
                        // Minus passes only if the caret is before the end of the text and NumType
                        // is neither InIntegerOrNumbe nor OnlyDecimal. With "5" and the caret at 0
                        // it gives "-5". With the caret at the end, or in an empty field, it is
                        // refused.
                        if (!(SelectionStart != Text.Length && NumType != EnumNumberTypes.InIntegerOrNumbe) || NumType == EnumNumberTypes.OnlyDecimal)
                        {
                            e.Handled = true;
                        }
                    }
                    else
                    {
                        if (Text.Contains('.'))
                        {
                            // Only character keys are limited here. Once a point exists, a digit
                            // typed at or before the point may not push the whole part past
                            // NumberLength characters. A digit typed after the point may not push
                            // the fraction past PointLength: with PointLength 2, "1.25" takes no
                            // third decimal.
                            if (allowedChars.Contains(ConvertKeyToChar(e.Key)))
                            {
                                var tmpArr = Text.Split(new char[] { '.' });
                                var index = Text.IndexOf('.');

                                if (index >= SelectionStart)
                                {
                                    if (tmpArr.First().Count() >= NumberLength && e.Key != Key.Back)
                                    {
                                        e.Handled = true;
                                    }
                                }
                                else
                                {
                                    if (tmpArr.Last().Count() >= PointLength && e.Key != Key.Back)
                                    {
                                        e.Handled = true;
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Without a point, a lone "0" refuses another zero, so "00" cannot be
                            // typed.
                            if (e.Key == Key.NumPad0 || e.Key == Key.D0)
                            {
                                if (Text.Count() == 1 && Text[0] == '0')
                                {
                                    e.Handled = true;
                                }
                            }
                        }
                    }
                }
                else if (SelectionLength == 0)
                {
                    e.Handled = true;
                }

                // Up and Down step from the number in the text, not from Value. Convert.ToDecimal
                // throws on text such as "-" or ".", and the empty catch leaves such text
                // unstepped. An empty field is not stepped by the arrows at all.
                try
                {
                    if (e.Key == Key.Up && !string.IsNullOrWhiteSpace(Text))
                    {
                        decimal num = Convert.ToDecimal(Text);
                        SetNumAdd(num);
                        e.Handled = true;
                    }
                    if (e.Key == Key.Down && !string.IsNullOrWhiteSpace(Text))
                    {
                        decimal num = Convert.ToDecimal(Text);
                        SetNumReduce(num);
                        e.Handled = true;
                    }
                }
                catch { }

            }
            base.OnPreviewKeyDown(e);
        }

        //可运行逻辑参数
        static readonly Key[] allowKeys = new Key[]
        {
          Key.NumPad0,  Key.NumPad1, Key.NumPad2, Key.NumPad3, Key.NumPad4,  Key.Subtract, Key.OemMinus, Key.OemPeriod, Key.NumPad5, Key.NumPad6,
          Key.NumPad7, Key.NumPad8, Key.NumPad9, Key.Left, Key.Right, Key.Up, Key.Down, Key.Decimal, Key.Back, Key.D0, Key.D1, Key.D2, Key.D3, Key.D4, Key.D5, Key.D6, Key.D7, Key.D8, Key.D9,Key.Return,
          Key.Tab, Key.Delete, Key.Home, Key.End

        };

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // A text that is a lone point is marked handled. A trailing point after other
            // characters is left unhandled.
            if (Text.Length == 1 && Text[0] == '.')
            {
                e.Handled = true;
            }
            else if (useDpFlag && !string.IsNullOrEmpty(Text))
            {
                if (Text.Last() == '.' && Text.Length > 1)
                {
                    e.Handled = false;
                }
            }
            // IsOutRange follows every text change. Empty or unparsable text counts as out of
            // range, so "-" sets it, and "5" clears it when the range is 0..10.
            if (!string.IsNullOrEmpty(Text) && decimal.TryParse(Text, out decimal result))
            {
                if (result < MinValue || result > MaxValue)
                {
                    IsOutRange = true;
                }
                else
                    IsOutRange = false;
            }
            else
                IsOutRange = true;
            // Any edit re-arms the LostFocus commit after a Return.
            isEnter = false;
            base.OnTextChanged(e);

        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The add and reduce buttons exist only once the template is applied, so they are
            // wired here and not in the constructor.
            Init();
        }


        /// <summary>
        /// Applies the same range rule as OnTextChanged to the current text whenever MaxValue
        /// changes.
        /// </summary>
        private static void MaxValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var thisText = d as NovaNumberNullableField;
            if (!string.IsNullOrEmpty(thisText.Text) && decimal.TryParse(thisText.Text, out decimal result))
            {
                if (result < thisText.MinValue || result > thisText.MaxValue)
                {
                    thisText.IsOutRange = true;
                }
                else
                    thisText.IsOutRange = false;
            }
            else
                thisText.IsOutRange = true;
        }
        private static void MinValueCheckProperty(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
        }

        /// <summary>
        /// 添加按钮绑定
        /// </summary>
        private void AddButton_Click(object sender, RoutedEventArgs e)
        {
            // Steps from the stored Value, not from the text, so a null Value follows SetNumAdd's
            // null rules.
            SetNumAdd(Value);
        }

        private void ReduceButton_Click(object sender, RoutedEventArgs e)
        {
            SetNumReduce(Value);
        }

        /// <summary>
        /// Only Text is rewritten here; the stored Value is left as assigned. The number is parsed
        /// back from its string, shown as its absolute value for InIntegerOrNumbe and OnlyDecimal,
        /// and clamped in Reset mode before formatting. With PointLength 2 and OnlyDecimal, -3
        /// shows as "3.00". With Reset and MaxValue 10, a Value of 12 shows as "10.00" while Value
        /// stays 12.
        /// </summary>
        private static void MetaDataValueChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {

            var textAreaInfo = (NovaNumberNullableField)dependencyObject;
            var data = dependencyPropertyChangedEventArgs.NewValue?.ToString();

            decimal? value = null;

            if (decimal.TryParse(data, out decimal result))
            {
                value = result;
            }
            if (value != null && (textAreaInfo.NumType == EnumNumberTypes.InIntegerOrNumbe || textAreaInfo.NumType == EnumNumberTypes.OnlyDecimal))
            {
                value = Math.Abs(value.Value);
            }

            if (textAreaInfo.VerifyMode == VerifyModeEnum.Reset)
            {
                if (value == null)
                {

                }
                else
                {
                    if (value < textAreaInfo.MinValue)
                    {
                        value = textAreaInfo.MinValue;
                    }
                    else if (value > textAreaInfo.MaxValue)
                    {
                        value = textAreaInfo.MaxValue;
                    }
                }
                textAreaInfo.useDpFlag = true;
            }

            // Null shows as an empty field. Setting Text goes on to OnTextChanged, which
            // recomputes IsOutRange from the shown text.
            textAreaInfo.Text = value == null ? "" : value.Value.ToString("f" + textAreaInfo.PointLength);
            textAreaInfo.useDpFlag = true;
        }

        private void Init()
        {


            // Buttons are found by their template names, addButton and reduceButton. Any other
            // button is ignored.
            var list = this.GetVisualChilds<Button>();
            foreach (var child in list)
            {
                if (child.Name == "addButton")
                {
                    child.Click += AddButton_Click;
                }
                else if (child.Name == "reduceButton")
                {
                    child.Click += ReduceButton_Click;
                }
            }

        }
        private static char ConvertKeyToChar(Key key)
        {
            // D0 to D9 and NumPad0 to NumPad9 run in order in the Key enum, so the offset from
            // the first of each gives the digit's index in allowedChars. '*' marks any other key.
            if (key >= Key.D0 && key <= Key.D9)
            {
                return allowedChars[key - Key.D0];
            }
            else if (key >= Key.NumPad0 && key <= Key.NumPad9)
            {
                return allowedChars[key - Key.NumPad0];
            }
            else if (key == Key.OemPeriod || key == Key.Decimal)
            {
                return '.';
            }
            else if (key == Key.OemMinus || key == Key.Subtract)
            {
                return '-';
            }
            return '*';
        }
        #region 是否被释放
        private bool disposedValue;
        /// <summary>
        /// Detaches the handlers attached in the constructor and drops bindings, resources,
        /// captures and the DataContext. disposedValue makes any later call a no-op.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                if (disposing)
                {
                    this.LostFocus -= NovaNumberNullableField_LostFocus;
                    this.PreviewKeyDown -= NovaNumberNullableField_PreviewKeyDown;
                    this.MouseWheel -= NovaNumberNullableField_MouseWheel;
                    this.MouseEnter -= MouseEnterEvent;
                    BindingOperations.ClearAllBindings(this);
                    this.Clip = null;
                    this.ReleaseMouseCapture();
                    this.ReleaseStylusCapture();
                    this.ReleaseAllTouchCaptures();
                    this.Resources.Clear();
                    this.DataContext = null;
                }
                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Adds ValueModifyRange only when the result stays at or below MaxValue: with MaxValue 10
        /// and step 1, 9 becomes 10 and 9.5 stays. A null value always ends at ValueModifyRange.
        /// When Nullable is false, MinValue is first written and then replaced by the final check.
        /// When Nullable is true, the lifted comparison with null is false, so only the final check
        /// applies.
        /// </summary>
        private void SetNumAdd(decimal? value)
        {
            if (!value.HasValue && !Nullable)
            {
                Value = MinValue;
            }
            else
            {
                if (value <= MaxValue - ValueModifyRange)
                {
                    Value = value + ValueModifyRange;
                }
            }
            if (!value.HasValue)
            {
                Value = ValueModifyRange;
            }
        }

        /// <summary>
        /// Subtracts ValueModifyRange only when the result stays at or above MinValue: with
        /// MinValue -99999 and step 1, -99998 becomes -99999. A null value becomes MinValue when
        /// Nullable is false and stays null when it is true, because the lifted comparison with
        /// null is false.
        /// </summary>
        private void SetNumReduce(decimal? value)
        {
            if (!value.HasValue && !Nullable)
            {
                Value = MinValue;
            }
            else
            {
                if (value >= MinValue + ValueModifyRange)
                {
                    Value = value - ValueModifyRange;

                }
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Input containing a minus passes here untouched; the key filter has already decided
            // on minus.
            if (e.Text.Length > 0 && e.Text.Contains("-"))
            {
            }
            else
            {
                // Any other input with a character besides digits and the point is refused as a
                // whole. "*" from Shift+8, whose key D8 passes the key filter, is stopped here,
                // while "5" passes.
                e.Handled = new Regex("[^0-9\\.]+").IsMatch(e.Text);
            }
        }

        #endregion
    }
}
