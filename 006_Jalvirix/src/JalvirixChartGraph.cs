/*
 * Builds a drawing surface inside a JalvirixDialog: a PictureBox backed by a bitmap of its own
 * size, plus a Graphics, font, pen and brush that callers share. ChartObject instances hold a
 * position and paint themselves onto that shared Graphics with the graph's brush.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace Jalvirix
{
    public class JalvirixChartGraph
    {
        private PictureBox ChartPicBox=null;
        public Graphics Graph = null;
        List<ChartObject> Obj = null;
        public Font FontObj = null;
        public Pen PenObj = null;
        public Brush BrushObj = null;


        public JalvirixChartGraph(int left, int top, int width, int height, JalvirixDialog basedialog)
        {
            ChartPicBox = new PictureBox();
            ChartPicBox.Left = left;
            ChartPicBox.Top = top;
            ChartPicBox.Width = width;
            ChartPicBox.Height = height;

            // The bitmap has to exist before Graphics.FromImage, so that Graph draws into the
            // image the PictureBox displays.
            ChartPicBox.Image = new Bitmap(ChartPicBox.Width, ChartPicBox.Height);
            this.Graph = Graphics.FromImage(ChartPicBox.Image);
            basedialog.Controls.Add(ChartPicBox);

            Obj = new List<ChartObject>();
            FontObj = new Font("ＭＳ Ｐ ゴシック", 30f);
            PenObj = new Pen(Color.Magenta);
            BrushObj = new SolidBrush(Color.Orange);
        }
    }

    public class ChartObject : IDisposable
    {
        public int ObjNum = -1;
        public string ObjectName = "";
        public int X = 0, Y = 0;

        public List<int> ConnectedObjectNumber = null;


        public ChartObject(int num, string name, int x, int y)
        {
            this.ObjNum = num;
            this.ObjectName = name;
            this.X = x;
            this.Y = y;
        }

        public void Draw(JalvirixChartGraph chartgraph)
        {
            // Each object is a fixed 100 by 40 rectangle with its top-left corner at X, Y; an
            // object at (10, 20) covers x 10 to 109 and y 20 to 59.
            chartgraph.Graph.FillRectangle(chartgraph.BrushObj, this.X, this.Y, 100, 40);
        }


        public void Dispose()
        {
        }
    }
}
