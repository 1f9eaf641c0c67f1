/*
 * Links one WinForms control to one field of a DDT list entry and copies the value both ways
 * through GD. SetDataToForm loads the stored value into the control, and SetDataToDataSet writes
 * the control's value back. ListClickFunc runs a save and then a load. Every method returns at
 * once when the list asked for is not this linker's MainNum, so a call can be sent to many linkers
 * and only the matching ones act.
 */
using System.Text;
using System.Windows.Forms;
using RendaVia;

namespace EditorForPRIBEVO
{
    public class DataLinker
    {
        public DDT MainNum;
        public Control ControlData;
        /// <summary>
        /// A SubNum of -1 makes the control edit the entry's name instead of a field, and the
        /// control must then be a TextBox or the cast throws.
        /// </summary>
        public int SubNum = -1;
        /// <summary>
        /// 0 is TextBox, 1 is HScrollBar, 2 is ComboBox and 3 is CheckBox. Any other control leaves
        /// -1, and the field switches then do nothing.
        /// </summary>
        public int C_Type = -1;
        public bool Check;

        public DataLinker(DDT m_num, int s_num, Control control)
        {
            MainNum = m_num;
            SubNum = s_num;
            ControlData = control;
            if (ControlData is TextBox)
            {
                C_Type = 0;
            }
            else if (ControlData is HScrollBar)
            {
                C_Type = 1;
            }
            else if (ControlData is ComboBox)
            {
                C_Type = 2;
            }
            else if (ControlData is CheckBox)
            {
                C_Type = 3;
            }
        }

        public void ListClickFunc(int listnum, int datanum)
        {
            // The control's current value is saved into the entry that GD.CurSelectedSubData holds
            // for this list before datanum's values replace it, so edits are not lost.
            SetDataToDataSet((DDT)listnum, GD.CurSelectedSubData[listnum]);
            SetDataToForm(listnum, datanum);
        }

        public void SetDataToForm(int listnum, int subdatanum)
        {
            if ((int)MainNum != listnum)
            {
                return;
            }

            if (SubNum == -1)
            {
                ((TextBox)ControlData).Text = GD.GetName(MainNum, subdatanum);
            }
            else
            {
                switch (C_Type)
                {
                    case 0:
                        ((TextBox)ControlData).Text = GD.GetString(MainNum, subdatanum, SubNum);
                        break;
                    case 1:
                        ((HScrollBar)ControlData).Value = GD.GetInt(MainNum, subdatanum, SubNum);
                        break;
                    case 2:
                        // A stored -1 selects the last combo item, for example index 3 of 4 items.
                        // Any other value is used directly as the index.
                        if (GD.GetInt(MainNum, subdatanum, SubNum) == -1)
                        {
                            ((ComboBox)ControlData).SelectedIndex = ((ComboBox)ControlData).Items.Count - 1;
                        }
                        else
                        {
                            ((ComboBox)ControlData).SelectedIndex = GD.GetInt(MainNum, subdatanum, SubNum);
                        }
                        break;
                    case 3:
                        // Any positive value checks the box, and zero or a negative value clears
                        // it.
                        if (GD.GetInt(MainNum, subdatanum, SubNum) > 0)
                        {
                            ((CheckBox)ControlData).Checked = true ;
                        }
                        else
                        {
                            ((CheckBox)ControlData).Checked = false;
                        }
                        break;
                }
            }
        }

        public void SetDataToDataSet(DDT maindata, int subdata)
        {
            if (MainNum != maindata)
            {
                return;
            }

            if (SubNum == -1)
            {
                GD.SetName(MainNum, subdata, ((TextBox)ControlData).Text);
            }
            else
            {
                switch (C_Type)
                {
                    case 0:
                        // Every value is stored as a string, and GetInt reads it back as a number.
                        GD.SetData(MainNum, subdata, SubNum, ((TextBox)ControlData).Text);
                        break;
                    case 1:
                        GD.SetData(MainNum, subdata, SubNum, ((HScrollBar)ControlData).Value.ToString());
                        break;
                    case 2:

                        // Choosing the last combo item saves "-1", which matches the load rule
                        // above, so with 4 items index 3 is saved as "-1" and loads back as index
                        // 3.
                        if (((ComboBox)ControlData).SelectedIndex == ((ComboBox)ControlData).Items.Count - 1)
                        {
                            GD.SetData(MainNum, subdata, SubNum, "-1");
                        }
                        else
                        {
                            GD.SetData(MainNum, subdata, SubNum, ((ComboBox)ControlData).SelectedIndex.ToString());
                        }
                        break;
                    case 3:
                        if (((CheckBox)ControlData).Checked)
                        {
                            GD.SetData(MainNum, subdata, SubNum, "1");
                        }
                        else
                        {
                            GD.SetData(MainNum, subdata, SubNum, "0");
                        }
                        break;
                }
            }
        }
    }
}
