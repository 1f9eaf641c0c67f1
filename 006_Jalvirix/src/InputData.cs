/*
 * Reads the keyboard and mouse in the task function GetInput_0 and writes the results into the
 * shared input state in GV.P_Input. The constructor sets up a non-exclusive, background keyboard
 * device and makes GetInput_0 the task's single main function. GetInput_0 sets the end flag on
 * Escape. It then either steers the cursor toward a pending target or reads the mouse buttons and
 * cursor position. End disposes the keyboard device.
 */
using System;
using System.Text;
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;

namespace Jalvirix
{
    public class InputData : Task
    {
        private Microsoft.DirectX.DirectInput.MouseState MouseStateData;
        private Device KeyboardInputDevice = null;
        /// <summary>
        /// Keys is static, so when GetPressedKeys throws, the key list from the last successful
        /// read stays and is checked again on that step.
        /// </summary>
        static Key[] Keys = null;
        public InputData(Form f)
        {
            MainFunc = new taskMainFunc[1];

            MainFunc[0] = new taskMainFunc(GetInput_0);

            MouseStateData = new MouseState();

            if (GV.P_Input.GetIsUseOrigCursol()) Cursor.Hide();

            /*キーボードデバイスの情報格納クラス駆動 */
            try
            {
                KeyboardInputDevice = new Device(SystemGuid.Keyboard);
                KeyboardInputDevice.SetCooperativeLevel(f, CooperativeLevelFlags.NonExclusive |
                                                        CooperativeLevelFlags.Background);
            }
            catch (InputException)
            {
                MessageBox.Show("キーボードデバイスの初期化に失敗しました。");
                return;
            }

            /* ここまでやれば、あとはAquireメソッドで取得できる
             データが取得できればアプリケーションでキー操作と、マウス操作ができる */
            try
            {
                // A failed first Acquire is ignored, because GetInput_0 calls Acquire again
                // whenever reading the keys throws.
                KeyboardInputDevice.Acquire();
            }
            catch (InputException)
            {
            }
        }

        public void GetInput_0()
        {
            try
            {
                /* KeyStateを取得 */
                Keys = KeyboardInputDevice.GetPressedKeys();
            }
            catch (InputException)
            {
                try
                {
                    KeyboardInputDevice.Acquire();
                }
                catch (InputException)
                {
                }
            }

            if (Keys != null)
            {
                System.Text.StringBuilder sbStr = new System.Text.StringBuilder();
                foreach (Key key in Keys)
                {
                    /* Escキー押された場合にアプリケーションを終了させる処理 */
                    if (key == Key.Escape)
                        GV.P_System.SetEndFlag();
                    Keys = KeyboardInputDevice.GetPressedKeys();
                }
            }

            try
            {
                GV.VARIABLE.MouseDevice.Poll();
            }
            catch (InputException)
            {
                // If the mouse poll fails, the step ends before any cursor or button update, so
                // the button states from the previous step stay as they were.
                return;
            }
            System.Drawing.Point mousepoint = new System.Drawing.Point();

            if (GV.P_Input.GetIsCursolMove())
            {
                System.Drawing.Point temp = new System.Drawing.Point();
                mousepoint = GV.VARIABLE.Window.PointToClient(Cursor.Position);
                int pox = GV.P_Input.GetNextCurPosition().X - mousepoint.X;
                int poy = GV.P_Input.GetNextCurPosition().Y - mousepoint.Y;
                double hypotenuse = Math.Sqrt((double)(pox * pox + poy * poy));


                // The cursor moves toward the target by at most 50 pixels per step. For example,
                // with the cursor at (0,0) and the target at (300,400), the distance is 500 and
                // the factor is 50/500 = 0.1, so the cursor moves to (30,40). Once within 50 it
                // lands on the target, the move ends, the target resets to (0,0) and both buttons
                // are forced OFF.
                if (hypotenuse <= 50)
                {
                    temp = GV.P_Input.GetNextCurPosition();

                    GV.P_Input.SetIsCursolMove(false);

                    GV.P_Input.SetNextCurPosition(0, 0);
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                }
                else
                {
                    hypotenuse = 50 / hypotenuse;
                    temp.X = (int)(mousepoint.X + pox * hypotenuse);
                    temp.Y = (int)(mousepoint.Y + poy * hypotenuse);
                }
                GV.P_Input.SetCurPosition(temp, false);
                Cursor.Position = GV.VARIABLE.Window.PointToScreen(temp);
            }
            else
            {
                // Buttons are read only while no cursor move is running.
                MouseStateData = GV.VARIABLE.MouseDevice.CurrentMouseState;
                byte[] mousedata = MouseStateData.GetMouseButtons();
                
                GV.P_Input.SetIsMouseButtonCricked(false);

                // ON lasts only one step. A held button then becomes LEFT, and the lines below set
                // it back to ON while it is still pressed.
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);
                else if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);

                // Tracing a release: while the button is held the state is ON each step. On the
                // first step with the button up, ON becomes LEFT and stays LEFT. On the next step
                // LEFT becomes OFF, so LEFT marks exactly one step after release.
                if (mousedata[0] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.OFF) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                else if (mousedata[0] != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                else GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                // Index 1 of the DirectInput button array is the right button, which goes through
                // the same three states.
                if (mousedata[1] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.OFF) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                else if (mousedata[1] != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
                else GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);

                mousepoint = GV.VARIABLE.Window.PointToClient(Cursor.Position);
                GV.P_Input.SetCurPosition(mousepoint, false);
            }
            
        }

        /// <summary>
        /// The keyboard device is disposed only if it was created. The mouse device in GV.VARIABLE
        /// is not touched here.
        /// </summary>
        public override void End()
        {
            if(KeyboardInputDevice != null)KeyboardInputDevice.Dispose();
            Dispose();
        }
    }
}
