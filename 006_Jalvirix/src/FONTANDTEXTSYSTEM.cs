using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;


namespace Jalvirix
{
    public class FONTANDTEXTSYSTEM
    {

        private string DebugMessage = "";
        private bool IsCompleteMessageBoxMessage = false;
        private string TempMessage = "";

        private int Yellow = 0;
        private bool IsYajirushi = false;

        float EventMojiAlpha = 0.0f;
        bool IsEventMojiFadeOut = true;
        string TempEventMoji = "";

        public string GetDebugMessage()
        {
            return DebugMessage;
        }



        public void ChangeColor(bool isyellow)
        {
            if (isyellow) Yellow = 2;
            else Yellow = 0;
        }


        public void SetDebugMessage(string mes, bool isplus)
        {
            if (isplus) DebugMessage += mes;
            else DebugMessage = mes;
        }



        public void SetIsCompleteBoxMessage(bool iscomplete)
        {
            IsCompleteMessageBoxMessage = iscomplete;
        }

        public void SetMainMessage(string message)
        {
            if (message == "") IsYajirushi = false;
            else IsYajirushi = true;
            GV.VARIABLE.MainText[Yellow].SetMessage(message, true);
            GV.VARIABLE.MainText[Yellow + 1].SetMessage(message, true);
        }

        public string GetMainMessage()
        {
            return GV.VARIABLE.MainText[Yellow].GetMessage();
        }
        public int GetColor()
        {
            return Yellow;
        }
        public void SetMainMessageNoTimer(string message)
        {
            GV.VARIABLE.MainText[Yellow].SetMessage(message, false);
            GV.VARIABLE.MainText[Yellow + 1].SetMessage(message, false);
        }
        public void DrawMainMessage(bool isevent)
        {
            GV.VARIABLE.MainText[Yellow + 1].Draw();
            GV.VARIABLE.MainText[Yellow].Draw();
        }
        public void ChangePosition(int x, int y)
        {
            for (int i = 0; i < GV.VARIABLE.MainText.Length; i++)
            {
                //四つのオブジェクトのうち、奇数番号が文字の影になるので、座標をずらしていく
                if (i % 2 == 0) GV.VARIABLE.MainText[i].ChangePosition(x, y);
                else GV.VARIABLE.MainText[i].ChangePosition(x + 1, y + 1);
            }
        }

        public void Reset()
        {
            GV.VARIABLE.MainText[0].Reset();
            GV.VARIABLE.MainText[1].Reset();
            GV.VARIABLE.MainText[2].Reset();
            GV.VARIABLE.MainText[3].Reset();
        }
        //文章が出ているかどうか
        public bool IsMojiDrawFinished()
        {
            bool ret = true;
            if (!GV.VARIABLE.MainText[Yellow].IsMojiDrawEnd(true))
            {
                GV.VARIABLE.MainText[Yellow + 1].IsMojiDrawEnd(true);
                ret = false;
            }
            return ret;
        }
        public bool IsYajirushiDrawOK()
        {
            if (GV.VARIABLE.MainText[0].IsMojiDrawEnd(false) && IsYajirushi) return true;
            else return false;
        }

        public void Init()
        {

#if true
            GV.VARIABLE.Font = new TextFont();
#endif
            GV.VARIABLE.Font.Init();
            GV.VARIABLE.MainText = new TextDraw[4];
            GV.VARIABLE.MainText[0] = new TextDraw(true, 18, Color.White, 175, 483, 30, false);
            GV.VARIABLE.MainText[1] = new TextDraw(false, 18, Color.DarkSlateGray, 176, 484, 30, false);
            GV.VARIABLE.MainText[2] = new TextDraw(true, 18, Color.Yellow, 175, 483, 30, false);
            GV.VARIABLE.MainText[3] = new TextDraw(false, 18, Color.DarkGreen, 176, 484, 30, false);

            GV.VARIABLE.EventText = new TextDraw(false, 18, Color.Black, 50, 50, 37, false);
        }


        public void SetEventMessage(string message)
        {

            TempEventMoji = message;
            if (EventMojiAlpha == 0.0f)
            {
                GV.VARIABLE.EventText.SetMessage(message, false);
                GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
                IsEventMojiFadeOut = false;
            }
            else
                IsEventMojiFadeOut = true;
        }

        public bool IsEventMojiAllDraw()
        {
            if (TempEventMoji == "") return true;
            return false;
        }

        public void DrawEventMessage()
        {
            if (IsEventMojiFadeOut == false && EventMojiAlpha == 255.0f)
            {

            }
            else
            {
                if (!IsEventMojiFadeOut)
                {
                    EventMojiAlpha += (float)GV.P_System.GetDeltaTime(false) * 400.0f;
                    if (EventMojiAlpha >= 255.0f)
                    {
                        EventMojiAlpha = 255.0f;
                        TempEventMoji = "";
                    }

                    GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
                }
                else
                {
                    EventMojiAlpha -= (float)GV.P_System.GetDeltaTime(false) * 400.0f;
                    if (EventMojiAlpha <= 0.0f)
                    {
                        EventMojiAlpha = 0.0f;
                        IsEventMojiFadeOut = false;
                        GV.VARIABLE.EventText.SetMessage(TempEventMoji, false);
                    }
                    GV.VARIABLE.EventText.SetAlpha((int)EventMojiAlpha);
                }
            }

            GV.VARIABLE.EventText.Draw();
        }


    }
}
