/*
 * Preconfigures a ZedGraph chart control for trend display. It has no title, axis titles or
 * legend, a fixed vertical range, gray major grids with zero lines, inward ticks, unscaled
 * 11-point labels and a gradient chart background.
 */
using System;

using ZedGraph;
using System.Drawing;
using System.Windows.Forms;

namespace CLine.Lib
{
    public class OwnZedGraph : ZedGraphControl
    {
        public OwnZedGraph()
        {
            InitializeComponent();
            GraphPane.Title.Text = "";//设置图表标题 
            GraphPane.XAxis.Title.IsVisible = false;//不显示x轴标题 
            GraphPane.YAxis.Title.IsVisible = false;//不显示y轴标题 
            GraphPane.Legend.IsVisible = false;//不显示对应的文字说明   
            // Setting Min and Max pins the vertical range to -40..40 instead of letting it scale
            // to the data.
            GraphPane.YAxis.Scale.Min = -40;
            GraphPane.YAxis.Scale.Max = 40;
            GraphPane.XAxis.MajorGrid.Color = Color.Gray;//设置网格颜色
            GraphPane.YAxis.MajorGrid.Color = Color.Gray;//设置网格颜色   
            GraphPane.YAxis.Color = Color.Black;
            GraphPane.IsFontsScaled = false;//禁止字体缩放
            GraphPane.Border.IsVisible = false;

            GraphPane.Fill.Color = Color.WhiteSmoke;
            GraphPane.Chart.Border.Width = 2;
            // A text axis places points at ordinal positions and labels them from strings supplied
            // by the caller, not from numeric X values.
            GraphPane.XAxis.Type = AxisType.Text;//坐标刻度为文本刻度

            GraphPane.XAxis.MajorGrid.IsVisible = true;//打开X轴主网格
            GraphPane.YAxis.MajorGrid.IsVisible = true;//打开Y轴主网格
            GraphPane.XAxis.MajorGrid.IsZeroLine = true;//打开X=0辅助线
            GraphPane.YAxis.MajorGrid.IsZeroLine = true;//打开Y=0辅助线

            GraphPane.XAxis.Scale.FontSpec.Size = 11;//X轴标签文字大小
            GraphPane.YAxis.Scale.FontSpec.Size = 11;//Y轴标签文字大小 
            GraphPane.Margin.Bottom = 0 ;//设置下、左方的空白区域为0
            GraphPane.Margin.Left = 0;
            // A negative right margin pulls the drawing area slightly past the control's right
            // edge.
            GraphPane.Margin.Right = -10;
            GraphPane.XAxis.MajorTic.IsOutside = false;//设置显示线内部
            GraphPane.XAxis.MinorTic.IsOutside = false;//设置显示线内部 
            GraphPane.YAxis.MajorTic.IsOutside = false;//设置显示线内部
            GraphPane.YAxis.MinorTic.IsOutside = false;//设置显示线内部
            GraphPane.Chart.Fill = new Fill(Color.White, Color.LightGray, 45.0f);

        }
        /// <summary>
        /// Gives the control a default size of 782 by 374. Layout is suspended around these
        /// settings so they take effect together.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "OwnZedGraph";
            this.Size = new System.Drawing.Size(782, 374);
            this.ResumeLayout(false);

        }      
    }
}
