using System.Linq;
using System.Windows;
using System.Windows.Media;
using Nova.DMLayer.Object.ChipCommonData;

namespace Common.Controls.Example
{
    /// <summary>
    /// 示例窗口：分页表格、增益、五级阈值和白画面
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// 表格的一行
        /// </summary>
        public class Row
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public double Value { get; set; }
        }

        public MainWindow()
        {
            InitializeComponent();

            // 40 rows give 3 pages of 15.
            grid.ItemsSourceAll = Enumerable.Range(1, 40)
                .Select(i => new Row { Id = i, Name = "Item " + i, Value = i * 2.5 })
                .ToList();

            // Five gain steps, from 60 % to 100 %.
            var steps = new CurrentGainStepInfo();
            for (int step = 0; step < 5; step++)
            {
                steps.GainStepMapping[step] = new GainStep { CurrentGain = 0.6 + step * 0.1 };
            }
            gain.GainStepInfo = steps;
        }

        private void BlankScreen_Click(object sender, RoutedEventArgs e)
        {
            var screen = new BlankScreen();
            screen.SetDVIZoneInfo(400, 300, 200, 100, Colors.Black, Colors.DimGray);
            // One cell a pixel: 100 rows by 200 columns, then three white cells, the last blinking.
            screen.GridSegmentation(100, 200);
            screen.AddLightPoint(3);
            screen.Show();
        }
    }
}
