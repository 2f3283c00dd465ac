namespace Common.Controls
{
    /// <summary>
    /// 过滤元素
    /// </summary>
    public interface IFilter
    {
    }
}
