using System.Windows;

namespace Common.Controls.Example
{
    /// <summary>
    /// 示例程序
    /// </summary>
    public partial class App : Application
    {
    }
}
