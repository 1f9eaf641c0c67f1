/*
 * Holds loaded resources and per-key input state. Script_Varuable keeps lists of textures, effect
 * sounds and music strings and releases them in End; KeyDataParam turns one boolean per frame into
 * a button status that also takes the previous frame into account.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.VisualBasic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.Data.Sql;
using System.Data.SqlClient;
using System.Data.Odbc;
using System.Data.OleDb;

namespace Jalvirix
{
		public class Script_Varuable
		{
			public List<Jalvirix.TexData> Tex = null;
			public List<Jalvirix.Sound> EffectSound = null;
			public List<string> Music = null;

			public Script_Varuable()
			{
				Tex = new List<Jalvirix.TexData>();
				EffectSound = new List<Jalvirix.Sound>();
				Music = new List<string>();
			}

			/// <summary>
			/// Calls End on every texture and sound, then clears each list and sets it to null; the
			/// null checks make a second call do nothing, but adding to a list after End throws.
			/// </summary>
			public void End()
			{
				int num;
				if(Tex != null)
				{
					for(num = 0;num < Tex.Count;num++)
					{
						Tex[num].End();
						Tex[num] = null;
					}
					Tex.Clear();
					Tex = null;
				}
				if(EffectSound != null)
				{
					for(num = 0;num < EffectSound.Count;num++)
					{
						EffectSound[num].End();
						EffectSound[num] = null;
					}
					EffectSound.Clear();
					EffectSound = null;
				}
				if(Music != null)
				{
					Music.Clear();
					Music = null;
				}
			}
		}


		public class SaveDataParam
		{
			public DateTime Day;
			public bool IsUse = false;


			public SaveDataParam()
			{
			}
		}
    public class KeyDataParam
    {
        private Jalvirix.BUTTONSTATUS CurrentStatus = Jalvirix.BUTTONSTATUS.OFF;
        private Jalvirix.BUTTONSTATUS BeforeStatus = Jalvirix.BUTTONSTATUS.OFF;

        /// <summary>
        /// Meant to be called once per frame before GetStatus, since it moves the current status
        /// into BeforeStatus before storing the new input.
        /// </summary>
        public void CalcData(bool currentinput)
        {
            this.BeforeStatus = this.CurrentStatus;
            if (currentinput)
            {
                this.CurrentStatus = Jalvirix.BUTTONSTATUS.ON;
                return;
            }
            this.CurrentStatus = Jalvirix.BUTTONSTATUS.OFF;
        }

        /// <summary>
        /// With syuosai false only ON or OFF comes back. With it true, the pair (before, current)
        /// maps ON,ON to PUSH, OFF,ON to ON, ON,OFF to LEFT and OFF,OFF to OFF; inputs false, true,
        /// true, false therefore give OFF, ON, PUSH, LEFT.
        /// </summary>
        public Jalvirix.BUTTONSTATUS GetStatus(bool syuosai)
        {
            Jalvirix.BUTTONSTATUS status = Jalvirix.BUTTONSTATUS.OFF;
            if (!syuosai)
            {
                if (this.CurrentStatus == Jalvirix.BUTTONSTATUS.ON)
                {
                    status = Jalvirix.BUTTONSTATUS.ON;
                }
                else
                {
                    status = Jalvirix.BUTTONSTATUS.OFF;
                }
            }
            else if (this.CurrentStatus == Jalvirix.BUTTONSTATUS.ON)
            {
                if (this.BeforeStatus == Jalvirix.BUTTONSTATUS.ON)
                {
                    status = Jalvirix.BUTTONSTATUS.PUSH;
                }
                else
                {
                    status = Jalvirix.BUTTONSTATUS.ON;
                }
            }
            else if (this.BeforeStatus == Jalvirix.BUTTONSTATUS.OFF)
            {
                status = Jalvirix.BUTTONSTATUS.OFF;
            }
            else
            {
                status = Jalvirix.BUTTONSTATUS.LEFT;
            }
            return status;
        }
    }
}
