namespace Common.Public.Enums
{
    /// <summary>
    /// 数值输入控件的数据类型
    /// </summary>
    public enum EnumNumberTypes
    {
        /// <summary>
        /// 任意数值：允许小数和负号
        /// </summary>
        Any,
        /// <summary>
        /// 整数
        /// </summary>
        Integer,
        /// <summary>
        /// 正整数
        /// </summary>
        IntegerPositive,
        /// <summary>
        /// 负整数
        /// </summary>
        IntegerNegative,
        /// <summary>
        /// 整数或小数
        /// </summary>
        InIntegerOrNumbe,
        /// <summary>
        /// 仅小数
        /// </summary>
        OnlyDecimal,
    }
}
