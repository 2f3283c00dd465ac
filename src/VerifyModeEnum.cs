namespace Common.Public.Enums
{
    /// <summary>
    /// 数值输入控件的校验模式
    /// </summary>
    public enum VerifyModeEnum
    {
        /// <summary>
        /// 运行时：超出范围只标记
        /// </summary>
        Runtime,
        /// <summary>
        /// 普通：超出范围时限制到边界
        /// </summary>
        Normal,
        /// <summary>
        /// 警告：赋值时标记是否超出范围
        /// </summary>
        Warning,
        /// <summary>
        /// 判断：赋值时标记是否超出范围，空值也算超出
        /// </summary>
        Judge,
        /// <summary>
        /// 重置：超出范围时限制到边界
        /// </summary>
        Reset,
    }
}
