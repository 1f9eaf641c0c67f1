/*
 * Creates a shared set of Direct3D fonts on the graphics device: 17 bold fonts of heights 10 to 26
 * and one event font of height 15. Draw picks a font by size or by the event flag, and End
 * disposes them. The font fields are static, so every instance shares them and Init replaces them
 * for all instances.
 */
using System;
using System.Drawing;
using System.Drawing.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace Jalvirix
{
    public class TextFont
    {
        private PrivateFontCollection fontCollection = null;
        static public Font[] Font = null;
        static public Font EventFont = null;
        static public Font EventTitleFont = null;
        public void Init()
        {
            fontCollection = new PrivateFontCollection();
            fontCollection.AddFontFile("data/font/cinecaption227.TTF");

            {
                Font = new Font[17];
                // The slot index is the height minus 10, so the size argument passed to Draw must
                // be 10 to 26.
                for (int index = 10; index < 27; index++)
                {
                    try
                    {

                        FontDescription desc = new FontDescription();
                        desc.Height = index;
                        desc.Weight = FontWeight.Bold;
                        desc.FaceName = "ＭＳ ゴシック";
                        Font[index-10] = new Font(
                        GV.VARIABLE.GraphicDevice, desc);
                    }
                        catch (DirectXException ex)
                        {
                            // A failed creation only shows the error and leaves that slot null.
                            System.Windows.Forms.MessageBox.Show(ex.ToString(), "Textのエラー", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        }
                }
                FontDescription desc2 = new FontDescription();
                desc2.Height = 15;
                desc2.FaceName = "ＭＳＰ ゴシック";
                EventFont = new Font(
                    GV.VARIABLE.GraphicDevice, desc2);
            }
        }
        public void Draw(String textdata, int size, int x, int y, Color color,bool isevent)
        {
            // Negative or too large indexes throw IndexOutOfRangeException here, and EventFont
            // must have been created by Init first.
            if (!isevent) Font[size-10].DrawText(null, textdata, x, y, color);
            else EventFont.DrawText(null, textdata, x, y, color);
        }

        public void End()
        {
            // Disposes all 17 sized fonts, then the private font collection and any event fonts
            // that were created.
            for(int i = 0;i<17;i++)Font[i].Dispose();
            if(fontCollection != null)fontCollection.Dispose();
            if(EventFont != null)EventFont.Dispose();
            if (EventTitleFont != null) EventTitleFont.Dispose();
        }
    }
}
