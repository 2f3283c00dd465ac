namespace Common.Controls
{
    /// <summary>
    /// 按钮图标与文本的排列方式
    /// </summary>
    public enum ButtonStyle
    {
        /// <summary>
        /// 图标在文本旁边
        /// </summary>
        Horizontal,
        /// <summary>
        /// 图标在文本上方
        /// </summary>
        Vertical,
    }
}
