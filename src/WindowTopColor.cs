namespace Common.Params
{
    /// <summary>
    /// 白画面色块颜色
    /// </summary>
    public enum WindowTopColor
    {
        /// <summary>
        /// 红
        /// </summary>
        Red,
        /// <summary>
        /// 绿
        /// </summary>
        Green,
        /// <summary>
        /// 蓝
        /// </summary>
        Blue,
    }
}
