/*
 * Holds one record made of an optional integer signal and an optional string message, each with a
 * previous-value copy, plus a fixed-size list of object slots. UpDate copies each used current
 * value into its previous copy, so GetSignal(false) or GetMessage(false) returns what was current
 * at the last UpDate. Instances built with isupdate true join the shared GV.VARIABLE.DSet list,
 * and Dispose (also reached through End) removes them again.
 */
using System;
using System.Collections.Generic;

namespace Jalvirix
{
    public class DataSet :IDisposable
    {
        private bool IsMessageUse = false;
        private bool IsSignalUse = false;

        private int BeforeSignal = -1;
        private int Signal = -1;

        private String BeforeMessage = "";
        private String Message = "";

        /// <summary>
        /// Update flags: each Set call makes one 0, the next UpDate turns 0 into 1, and any later
        /// UpDate without a new Set makes it -1.
        /// </summary>
        private int IsUpdate_Signal = -1;
        private int IsUpdate_Message = -1;


        private List<Object> ListData = null;

        public DataSet(bool signal_use,bool message_use,int listnum,bool isupdate)
        {
            if (isupdate)GV.VARIABLE.DSet.Add(this);
            IsMessageUse = message_use;
            IsSignalUse = signal_use;
            // The list starts with listnum empty slots for SetListData to fill.
            ListData = new List<Object>(new Object[listnum]);

        }
        public void UpDate()
        {
            if (IsSignalUse)
            {
                BeforeSignal = Signal;
                if (IsUpdate_Signal == 0) IsUpdate_Signal = 1;
                else IsUpdate_Signal = -1;
            }
            if (IsMessageUse)
            {
                BeforeMessage = Message;

                if (IsUpdate_Message == 0) IsUpdate_Message = 1;
                else IsUpdate_Message = -1;
            }
        }


        public void SetMessage(String mes)
        {
            IsUpdate_Message = 0;
            Message = mes;
        }
        public String GetMessage(bool iscur)
        {
            // The box only warns; the stored value is still returned afterwards.
            if(!IsMessageUse)System.Windows.Forms.MessageBox.Show("このデータでMessageは使用されていません。");

            if (iscur) return Message;
            else return BeforeMessage;           
        }
        public void SetSignal(int sig)
        {
            IsUpdate_Signal = 0;
            Signal = sig;
        }
        public int GetSignal(bool iscur)
        {
            if (!IsSignalUse) System.Windows.Forms.MessageBox.Show("このデータでSignalは使用されていません。");

            if (iscur) return Signal;
            else return BeforeSignal;
        }
        public void SetData(DataSet d)
        {
            // Only the current values are copied, not the previous values or use flags. The list
            // is shared by reference, so a later SetListData or End on either object affects both.
            Signal = d.Signal;
            Message = d.Message;
            ListData = d.ListData;
        }
        public void SetListData(Object obj, int num)
        {
            ListData[num] = obj;
        }
        public List<Object> GetListAll()
        {
            return ListData;
        }
        public Object GetListData(int num)
        {
            return ListData[num];
        }
        public void End()
        {
            ListData.Clear();
            Dispose();
        }
        public void Dispose()
        {
            GV.VARIABLE.DSet.Remove(this);
        }
    }
}
