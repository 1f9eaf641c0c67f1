/*
 * Draws one block of text with an optional letter-by-letter reveal, automatic line wrapping and an
 * alpha level. SetMessage either loads characters into BunkatuMoji for a timed reveal or sets the
 * whole text at once. Each Draw advances the reveal by at most one character, wraps the visible
 * text with SetKaigyou, and draws it with either its own Direct3D font or the shared
 * GV.VARIABLE.Font. IsMojiDrawEnd reports completion or skips the reveal, and Reset hides the
 * block until the next timed SetMessage restores full alpha.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using Font = Microsoft.DirectX.Direct3D.Font;

namespace Jalvirix
{
    public class TextDraw : IDisposable
    {
        /// <summary>
        /// The characters still to reveal; null means no reveal is running.
        /// </summary>
        private char[] BunkatuMoji = null;
        private int Size = 0;
        private Color Color = Color.White;
        private float Alpha = 255;
        private int Posi_X = 0;
        private int Posi_Y = 0;
        private int CurrentMojiNum = 0;
        private float MojiDrawTime = 0.0f;
        private float LastTimer = 0.0f;
        private string CurrentSetMessage = "";
        private string Message = null;
        /// <summary>
        /// The number of characters on a line before SetKaigyou inserts a break.
        /// </summary>
        private int NumKugiri = 50;
        private bool IsWakuMessage = false;
        /// <summary>
        /// True after construction or Reset; the next timed SetMessage then sets Alpha back to 255.
        /// </summary>
        private bool IsInit = true;
        private bool IsEventMoji = false;


        private bool IsOrigFont = false;
        public Font OrigFont = null;


        public TextDraw(bool iswakumessage , int size, Color c, int x, int y,int numkaigyou,bool iseventmoji)
        {
            IsWakuMessage = iswakumessage;
            Size = size;
            Color = c;
            Posi_X = x;
            Posi_Y = y;
            NumKugiri = numkaigyou;
            IsEventMoji = iseventmoji;
        }

        public TextDraw(bool iswakumessage, int size, Color c, int x, int y, int numkaigyou,string fontdatapath,string fontname)
        {

            IsWakuMessage = iswakumessage;
            Size = size;
            Color = c;
            Posi_X = x;
            Posi_Y = y;
            NumKugiri = numkaigyou;
            IsOrigFont = true;

            PrivateFontCollection fontCollection = null;
            fontCollection = new PrivateFontCollection();
            fontCollection.AddFontFile(fontdatapath);
            FontFamily ff = null;
            foreach (FontFamily family in fontCollection.Families)
            {
                if (family.Name == fontname)
                {
                    ff = family;
                    break;
                }
            }
            // The box only warns; a Direct3D font is still created with fontname as its face.
            if (ff == null) MessageBox.Show("指定されたフォントがありません：TextDraw()," + fontname);

            FontDescription desc = new FontDescription();
            desc.Height = size;
            desc.FaceName = fontname;

            OrigFont = new Font(
                GV.VARIABLE.GraphicDevice, desc);
        }

        public String GetMessage()
        {
            return Message;
        }

        /// <summary>
        /// With istimer true the text restarts the letter-by-letter reveal; with false it is
        /// shown whole at once.
        /// </summary>
        public void SetMessage(String s,bool istimer)
        {
            if (istimer)
            {
                Message = s;
                CurrentSetMessage = "";
                MojiDrawTime = 0.0f;
                LastTimer = 0.0f;
                if (s != "") BunkatuMoji = s.ToCharArray();
                else
                {
                    BunkatuMoji = new char[1];
                    BunkatuMoji[0] = ' ';
                }
                // The value -1 makes the next Draw start at once with no characters shown; after
                // that, one character is added per 0.02 seconds.
                CurrentMojiNum = -1;
                if (IsInit)
                {
                    IsInit = false;
                    Alpha = 255;
                    CurrentSetMessage = "";
                }
            
            }
            else
            {
                Message = s;
                CurrentSetMessage = s;
                BunkatuMoji = null;
            }
        }
        public void Reset()
        {
            Alpha = 0;
            IsInit = true;
        }

        public bool IsMojiDrawEnd(bool isallmojidraw)
        {
            // Returns true only once the reveal has finished and 0.1 seconds of Draw time have
            // passed since then; an untimed SetMessage does not reset LastTimer. With
            // isallmojidraw true, a running reveal jumps to the full text, but this call still
            // returns false.
            if (BunkatuMoji == null && LastTimer >= 0.1f) return true;
            else
            {
                if (BunkatuMoji != null && isallmojidraw)
                {
                    BunkatuMoji.Initialize();
                    BunkatuMoji = null;
                    CurrentSetMessage = Message;
                }
                return false;
            }
        }

        public void Dispose()
        {
        }
        public void End()
        {

            if (OrigFont != null)
            {
                OrigFont.Dispose();
                OrigFont = null;
            }

            Dispose();
        }
        public void Draw()
        {
            if (BunkatuMoji != null)
            {
                MojiDrawTime += (float)GV.P_System.GetDeltaTime(false);

                // At most one character is added per Draw call, so a slow frame rate slows the
                // reveal. For abc, the first Draw shows nothing, then after each 0.02 seconds the
                // text grows to a, ab and abc, and the reveal ends.
                if (MojiDrawTime >= 0.02f || CurrentMojiNum == -1)
                {
                    CurrentMojiNum++;
                    MojiDrawTime = 0.0f;
                    if (CurrentMojiNum != 0)
                    {
                        CurrentSetMessage += BunkatuMoji[CurrentMojiNum - 1];
                        if (CurrentMojiNum == BunkatuMoji.Length)
                        {
                            BunkatuMoji.Initialize();
                            BunkatuMoji = null;
                            CurrentMojiNum = -1;
                        }
                    }
                }
            }
            else
            {
                LastTimer += (float)GV.P_System.GetDeltaTime(false);
            }
            String kaigyoumes = SetKaigyou(CurrentSetMessage);
            Color c2;
            c2 = Color.FromArgb((int)Alpha, Color);

            if (OrigFont != null) OrigFont.DrawText(null, kaigyoumes, Posi_X, Posi_Y, c2);
            else
            {
                // The shared font is indexed by Size, so Size must be 10 to 26 unless the event
                // font is used.
                if(!IsEventMoji)GV.VARIABLE.Font.Draw(kaigyoumes, Size, Posi_X, Posi_Y, c2, false);
                else GV.VARIABLE.Font.Draw(kaigyoumes, Size, Posi_X, Posi_Y, c2, true);
            }
        }
        public String SetKaigyou(String mes)
        {
            String mes2 = "";
            int NumKaigyou = 0;
            for (int counter = 0; counter < mes.Length; counter++)
            {
                if (mes[counter] == '\n')
                {
                    mes2 += '\n';
                    NumKaigyou = 0;
                }
                else
                {
                    mes2 += mes[counter];
                    NumKaigyou++;
                }

                // When the count reaches NumKugiri, a break is added unless the next character is
                // one of the two punctuation marks checked, so those marks never start a line.
                // With NumKugiri 3, abcd becomes abc, a break, then d. If the fourth character is
                // one of the marks, it stays on the line and the break comes after it.
                if (NumKugiri <= NumKaigyou)
                {
                    if (mes.Length - 1 == counter) { }
                    else if (mes[counter + 1] != '。' && mes[counter + 1] != '、')
                    {
                        mes2 += "\n";
                        NumKaigyou = 0;
                    }
                }
            }
            return mes2;
        }
        /// <summary>
        /// Not clamped; Color.FromArgb in Draw throws for an alpha outside 0 to 255, which
        /// ChangeAlpha prevents.
        /// </summary>
        public void SetAlpha(int alpha)
        {
            Alpha = alpha;
        }
        public int GetAlpha()
        {
            return (int)Alpha;
        }
        public void ChangePosition(int x, int y)
        {
            Posi_X = x;
            Posi_Y = y;
        }
        public void ChangePositionPlus(int dx, int dy)
        {
            Posi_X += dx;
            Posi_Y += dy;
        }

        public void ChangeAlpha(int alpha)
        {
            if (alpha < 0) alpha = 0;
            if (alpha > 255) alpha = 255;

            Alpha = alpha;
        }
        public void ChangeKaigyouNum(int numkaigyou)
        {
            NumKugiri = numkaigyou;
        }
        public int GetPosition_X()
        {
            return Posi_X;
        }
        public int GetPosition_Y()
        {
            return Posi_Y;
        }

    }
}
