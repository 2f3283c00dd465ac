namespace Common.Params
{
    /// <summary>
    /// 控件共用的常量与状态
    /// </summary>
    public class ConstValue
    {
        /// <summary>
        /// 数值输入控件的最大文本长度; "-99999.99999999" needs 15.
        /// </summary>
        public const int MaxLengthControls = 15;

        /// <summary>
        /// 共用实例
        /// </summary>
        public static ConstValue Instance { get; } = new ConstValue();

        /// <summary>
        /// 是否正在编辑（如拖动增益滑块时）
        /// </summary>
        public bool IsEditing { get; set; }
    }
}
