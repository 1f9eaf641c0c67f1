/*
 * Draws a horizontal gauge whose width is CurrentNum / MaxNum of MaxWidth pixels, using one Tex2D
 * that is resized, moved and drawn several times per Draw call. The setters change the ratio
 * inputs or the base position, and Draw reads them fresh on each call.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;

namespace Jalvirix
{
    public class JalvirixGage : IDisposable
    {
        private Tex2D GageTex = null;

        private float MaxWidth = 0;
        private float MaxNum = 0;
        private float CurrentNum = 0;
        private int X = 0;
        private int Y = 0;

        /// <summary>
        /// The gauge's full width and the texture size both start from gage_width, and maxnum is
        /// the value that fills it.
        /// </summary>
        public JalvirixGage(int g_texnum,int numvert,int posi_x,int posi_y,int gage_width,int gage_height,int maxnum)
        {
            GageTex = new Tex2D(g_texnum, numvert,posi_x,posi_y,gage_width,gage_height);
            MaxNum = (float)maxnum;
            MaxWidth = (float)gage_width;
            X = posi_x;
            Y = posi_y;

        }
        public void ChangeUseVertexNum(int vertnum)
        {
            GageTex.ChangeUseVertexNum(vertnum);
        }
        public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
        {
            GageTex.SetTexUV(vertnum, te_su, te_sv, wid, hei);
        }
        public void SetMaxValue(float maxnum)
        {
            MaxNum = maxnum;
        }
        public void SetMaxWidth(float maxwidth)
        {
            MaxWidth = maxwidth;
        }
        public void SetValue(float num)
        {
            CurrentNum = num;
        }
        public void SetPosition(int x,int y)
        {
            X = x;
            Y = y;
        }
        public void Draw()
        {
            // The result is truncated to int: MaxNum 100, MaxWidth 300 and CurrentNum 50 give 150.
            int GageWidth = (int)((CurrentNum / MaxNum) * MaxWidth);

            int current_gage = 0;

            int numdraw = 1;
            while (true)
            {
                if (GageWidth >= 1024) MessageBox.Show("ゲージサイズが大きすぎます:JalvirixGage::Draw()");

                // Ends once the drawn width equals the target or the segments have halved below 1;
                // any integer width under 1024 is reached by halving down to 1.
                if (GageWidth - current_gage == 0 || numdraw > 1024) break;

                // This is a greedy power-of-two split. For 150, sizes 1024 down to 256 are
                // skipped, then pieces of 128, 16, 4 and 2 are drawn side by side. A negative
                // width never fits, so numdraw passes 1024 and nothing is drawn.
                if (GageWidth - current_gage >= 1024/numdraw)
                {
                    GageTex.ChangeSize(1024/numdraw,CO_CONST.NOCHANGE);
                    // Segments that start 128 pixels or more from the left edge are placed one
                    // pixel further left.
                    if(current_gage >=128)GageTex.ChangePosition(X + current_gage-1, Y);
                    else GageTex.ChangePosition(X + current_gage, Y);
                    GageTex.Draw();
                    current_gage+=1024/numdraw;
                    numdraw *= 2;
                }
                else
                {
                    numdraw *= 2;                    
                }                
            }
        }

        public void Dispose()
        {
        
        }

        public void End()
        {
            Dispose();
        }

    }
}
