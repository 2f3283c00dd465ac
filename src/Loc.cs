namespace Common.Public
{
    /// <summary>
    /// 翻译
    /// </summary>
    public class Loc
    {
    }
}
