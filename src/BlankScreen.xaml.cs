using System;
using System.Timers;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using Commom.Helper;
using Common.Params;

namespace Common.Controls
{
    /// <summary>
    /// 空白界面
    /// </summary>
    public partial class BlankScreen : Window
    {
        #region 公有属性

        /// <summary>
        /// 全部小色块的个数
        /// </summary>
        public int count;

        #endregion

        #region 私有变量

        /// <summary>
        /// 计时器
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer();

        /// <summary>
        /// 文本块
        /// </summary>
        public TextBlock textBlock = new TextBlock();
        #endregion

        #region 构造函数

        /// <summary>
        /// 初始化<see cref="BlankScreen"/>类的新实例
        /// </summary>
        public BlankScreen()
        {
            InitializeComponent();
            lights.Background = Brushes.Black;
            lights.Children.Clear();
            // A 1000 ms interval with the 500 ms hidden phase in Timer_Tick makes the current cell
            // blink once a second, half of it off.
            timer.Interval = 1000;
            timer.Start();
            SinglePoint();
        }

        #endregion

        /// <summary>
        /// The timer is released with the window, so it stops firing and no longer holds the
        /// closed window.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            timer.Dispose();
            base.OnClosed(e);
        }

        /// <summary>
        /// 白画面关联DIV定义设置信息
        /// </summary>
        /// <param name="backWidth">屏幕框宽度</param>
        /// <param name="backHeight">屏幕框高度</param>
        /// <param name="width">屏幕设置的屏幕宽度</param>
        /// <param name="height">屏幕设置的屏幕高度</param>
        /// <param name="backColor">整个白画面的颜色</param>
        /// <param name="midColor">中间小格子颜色</param>
        public void SetDVIZoneInfo(int backWidth, int backHeight, int width, int height, Color backColor, Color midColor)
        {
            this.hitScreenWindow.Width = backWidth;
            this.hitScreenWindow.Height = backHeight;
            this.hitScreenWindow.Background = new SolidColorBrush(backColor);
            this.lights.Width = width;
            this.lights.Height = height;
            this.lights.Background = new SolidColorBrush(midColor);

        }

        /// <summary>
        /// 每隔一段时间，文本框闪动一次
        /// </summary>
        /// <param name="sender">事件对象</param>
        /// <param name="e">事件参数</param>
        private void Timer_Tick(object sender, EventArgs e)
        {
            // Elapsed fires on a thread-pool thread, so the visibility changes go through the
            // dispatcher to the UI thread. The sleep blocks that pool thread, not the UI.
            if(textBlock != null)
            {
                this.Dispatcher.Invoke(() => { textBlock.Visibility =  Visibility.Hidden; });
                System.Threading.Thread.Sleep(500);
                this.Dispatcher.Invoke(() => { textBlock.Visibility = Visibility.Visible; });
            }
        }

        /// <summary>
        /// 初始化色块区域
        /// </summary>
        /// <param name="height">色块区域的高度</param>
        /// <param name="width">色块区域的宽度</param>
        public void InitWindow(int height, int width)
        {
            lights.Height = height;
            lights.Width = width;
        }


        /// <summary>
        /// 颜色变化
        /// </summary>
        /// <param name="color">颜色值</param>
        public void ColorChange(WindowTopColor color)
        {
            switch (color)
            {
                case WindowTopColor.Red:
                    lights.Background = Brushes.Red;
                    break;
                case WindowTopColor.Green:
                    lights.Background = Brushes.Green;
                    break;
                case WindowTopColor.Blue:
                    lights.Background = Brushes.Blue;
                    break;
            }
        }

        /// <summary>
        /// 网格（宽度和高度分段）
        /// </summary>
        /// <param name="height">高度</param>
        /// <param name="width">宽度</param>
        public void GridSegmentation(int height, int width)
        {
            lights.Width = width;
            lights.Height = height;
            // Definitions from an earlier call are cleared first, so the grid always matches the
            // width used to wrap cells. There is one row per unit of height: a height of 100 gives
            // 100 rows.
            lights.RowDefinitions.Clear();
            lights.ColumnDefinitions.Clear();
            for (int i = 0; i < height; i++)
            {
                lights.RowDefinitions.Add(new RowDefinition());
            }
            for (int i = 0; i < width; i++)
            {
                lights.ColumnDefinitions.Add(new ColumnDefinition());
            }
            // With no children left, the next AddLightPoint starts again at column 0, row 0.
            lights.Children.Clear();
        }

        /// <summary>
        /// 小点定位
        /// 默认新建小格子在中心位置
        /// </summary>
        public void GetLightPoint()
        {
            TextBlock light = new TextBlock()
            {
                Visibility = Visibility.Visible,
                Background = Brushes.White,
            };
            Grid.SetColumn(light, 10);
            Grid.SetRow(light, 10);
            lights.Children.Add(light);
            count = lights.Children.Count;
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// 小点定位
        /// </summary>
        /// <param name="i">第几列</param>
        /// <param name="j">第几行</param>
        public void GetLightPoint(int i, int j)
        {
            TextBlock light = new TextBlock()
            {
                Visibility = Visibility.Visible,
                Background = Brushes.White,
                Width = 1
            };
            // i is the column and j is the row.
            Grid.SetColumn(light, i);
            Grid.SetRow(light, j);
            lights.Children.Add(light);
            // Restarting resets the interval. The outgoing cell is forced visible before the swap
            // so it is not left hidden mid-blink.
            timer.Stop();
            textBlock.Visibility = Visibility.Visible;
            textBlock = light;
            timer.Start();
        }


        /// <summary>
        /// 添加小色块，默认添加一个
        /// 白色
        /// </summary>
        public void AddLightPoint()
        {
            int count = lights.Children.Count;
            // Cells fill left to right and wrap by the grid's width. With a width of 20 and 45
            // cells present, the next cell goes to column 5, row 2. The casts truncate.
            int column = (int)(count % lights.Width);
            int row = (int)(count / lights.Width);
            GetLightPoint(column, row);
        }

        /// <summary>
        /// 添加小色块
        /// </summary>
        /// <param name="totalNum">需要添加的个数</param>
        public void AddLightPoint(int totalNum)
        {
            // Each pass re-reads the child count, so the cells land in consecutive positions.
            for (int i = 0; i < totalNum; i++)
            {
                int count = lights.Children.Count;
                int column = (int)(count % lights.Width);
                int row = (int)(count / lights.Width);
                GetLightPoint(column, row);
            }
        }

        /// <summary>
        /// 每隔一段时间，文本框闪动一次
        /// </summary>
        public void SinglePoint()
        {
            timer.Elapsed += this.Timer_Tick;
        }

        /// <summary>
        /// 设置一左一右的标准白定位点
        /// </summary>
        /// <param name="lightNum">小方块的个数</param>
        public void RowPoint(int lightNum)
        {
            for (int i = 0; i < lightNum; i++)
            {
                TextBlock block = new TextBlock()
                {
                    Background = Brushes.White,
                };
                // Only the last cell added becomes the blinking one. The outgoing cell is forced
                // visible first, as in GetLightPoint, so it is not left hidden mid-blink.
                textBlock.Visibility = Visibility.Visible;
                textBlock = block;
                lights.Children.Add(block);
            }
        }

        /// <summary>
        /// 页面需要删除小格子的时候调用
        /// </summary>        
        public void DeletePonit()
        {
            // At least one cell always stays, so there is always a blinking target.
            if(lights != null && lights.Children != null && lights.Children.Count>=2)
            {
                lights.Children.RemoveAt(lights.Children.Count - 1);
                // This cast assumes every child is a TextBlock, which holds for every cell added
                // in this class.
                textBlock = (TextBlock)lights.Children[lights.Children.Count - 1];
            }
            timer.Stop();
            timer.Start();
        }

        /// <summary>
        /// 全部界面上的小点删除，并且只保留一个
        /// </summary>
        public void DeletAllPoint()
        {
            // This leaves exactly one cell, at column 0, row 0, as the new blinking target.
            lights.Children.Clear();
            TextBlock light = new TextBlock()
            {
                Visibility = Visibility.Visible,
                Background = Brushes.White,
            };
            textBlock = light;
            lights.Children.Add(light);
            timer.Stop();
            timer.Start();
        }
    }
}
