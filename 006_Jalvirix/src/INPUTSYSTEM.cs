using System.Windows.Forms;
using System.Drawing;
using Microsoft.DirectX.DirectInput;
using DirectX = Microsoft.DirectX;
using System;

namespace Jalvirix
{
    public class INPUTSYSTEM
    {


        private static Key[] Keys = null;                        //Keyは、キーボードの値を定義しているInput.Key型です。

        private Point Cur_Posi;                                  //カーソル位置
        private Point NextCur_Posi;                              //次の移動位置
        private MouseState MouseStateData;                       //マウスの状態クラス
        private Point BeforePoint;
        private Point CurrentPoint;

        private bool IsCursolMove = false;                      //カーソルを移動させるかどうか
        private bool IsUseOrigCursol = false;               //独自のカーソルを使用するかどうか
        private bool IsMouseButtonCricked = false;

        private bool IsMouseCurrentClicked = false;
        private BUTTONSTATUS MouseLeftButton = BUTTONSTATUS.OFF;
        private BUTTONSTATUS MouseRightButton = BUTTONSTATUS.ON;

        private KeyDataParam[] KeyBoardData = null;             //キーボードのボタンの詳細データ

        private DirectX.DirectInput.Device KeyboardInputDevice = null;


        private int WaitFrame = 0;                              //なにフレーム待たせるか


        //コンストラクタ
        public INPUTSYSTEM()
        {

#if true
            if (GetIsUseOrigCursol()) Cursor.Hide();
#endif

            //キーボードデバイスの生成
            try
            {
                KeyboardInputDevice = new DirectX.DirectInput.Device(SystemGuid.Keyboard);
                KeyboardInputDevice.SetCooperativeLevel(GV.VARIABLE.Window, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Background);
            }
            catch (InputException ine)
            {
                MessageBox.Show("キーボードデバイスの初期化に失敗しました。");
                return;
            }

            //アクティベート状態にする
            try
            {
                KeyboardInputDevice.Acquire();
            }
            catch (InputException ine)
            {
            }


            //マウスデバイスの生成
            GV.VARIABLE.MouseDevice = new DirectX.DirectInput.Device(SystemGuid.Mouse);
            GV.VARIABLE.MouseDevice.SetCooperativeLevel(GV.VARIABLE.Window, CooperativeLevelFlags.NonExclusive | CooperativeLevelFlags.Foreground);

            //アクティベート状態にする
            try
            {
                GV.VARIABLE.MouseDevice.Acquire();
            }
            catch
            {
            }

            //ウィンドウのアクティブ状態が変化したときのイベントリスナ
            GV.VARIABLE.Window.Activated += new EventHandler(RepairInputDevice);

            //中央に移動していく
            Cur_Posi = new Point(0, 0);

            //キーボードクラスの初期化
            KeyBoardData = new KeyDataParam[7];
            for (int i = 0; i < KeyBoardData.Length; i++)
            {
                KeyBoardData[i] = new KeyDataParam();
            }
        }

        //ウィンドウ状態が変化したときに動く処理
        public void RepairInputDevice(Object sender, EventArgs e)
        {
            if (GV.VARIABLE.MouseDevice != null)
            {
                try
                {
                    GV.VARIABLE.MouseDevice.Acquire();
                }
                catch
                {
                }
            }
        }

        //クリックの読み込みを何フレーム待たせるか
        public void WaitButtonInput(int numframe)
        {
            WaitFrame = numframe;
        }




        //=============================================================================================================

        //メインのキーボード、カーソルのチェック
        //=============================================================================================================

        int count = 0;

        public void CheckInput()
        {
            Point setcur;
            setcur = new Point();

            //キーボードデバイスの取得
            try
            {
                Keys = KeyboardInputDevice.GetPressedKeys();
            }
            catch (InputException ine)
            {
                //Acquireされていなかったら
                try
                {
                    KeyboardInputDevice.Acquire();
                    Keys = KeyboardInputDevice.GetPressedKeys();
                }
                catch (InputException ine2)
                {
                }
            }

            //バッファ
            bool[] f = new bool[7];
            for (int i = 0; i < f.Length; i++)
            {
                f[i] = false;
            }

            //KeysがnullでなければKeysの値をByte型に変換して、
            if (Keys != null)
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                foreach (Key a in Keys)
                {
                    if (a == Key.Escape) GV.P_System.SetEndFlag();

                    if (a == Key.UpArrow)
                    {
                        f[(int)KEYBOARDDATA.UP] = true;
                    }
                    if (a == Key.DownArrow)
                    {
                        f[(int)KEYBOARDDATA.DOWN] = true;
                    }
                    if (a == Key.RightArrow)
                    {
                        f[(int)KEYBOARDDATA.RIGHT] = true;
                    }
                    if (a == Key.LeftArrow)
                    {
                        f[(int)KEYBOARDDATA.LEFT] = true;
                    }
                    if (a == Key.Z)
                    {
                        f[(int)KEYBOARDDATA.OK] = true;
                    }
                    if (a == Key.X)
                    {
                        f[(int)KEYBOARDDATA.CANCEL] = true;
                    }
                    if (a == Key.C)
                    {
                        f[(int)KEYBOARDDATA.OPTION] = true;
                    }
                }
            }

            if (count > 44)
                MessageBox.Show("");

            //データ更新フラグを渡よしてから、ボタンの状態を記録する
            for (int i = 0; i < f.Length; i++)
            {
                KeyBoardData[i].CalcData(f[i]);
            }

            //マウスデバイスの取得
            try
            {
                GV.VARIABLE.MouseDevice.Poll();
            }
            catch (InputException ine)
            {
                return;
            }

            //マウスカーソルの移動
            BeforePoint = CurrentPoint;
            CurrentPoint = Cursor.Position;
            CurrentPoint = GV.VARIABLE.Window.PointToClient(CurrentPoint);

            if (GV.P_Input.GetIsCursolMove())
            {
                //もし移動したいのならば
                Point CurPoint = GV.VARIABLE.Window.PointToClient(Cursor.Position);
                int x = (GV.P_Input.GetNextCurPosition().X - CurPoint.X);
                int y = (GV.P_Input.GetNextCurPosition().Y - CurPoint.Y);
                double r = Math.Sqrt(x * x + y * y);

                if (r <= 50)
                {
                    //状態をセットして,目的地についている
                    setcur = GV.P_Input.GetNextCurPosition();
                    GV.P_Input.SetIsCursolMove(false);
                    GV.P_Input.SetNextCurPosition(0, 0);
                }
                else
                {
                    r = 30 / r;
                    setcur.X = (int)(CurPoint.X + x * r);
                    setcur.Y = (int)(CurPoint.Y + y * r);
                }


                GV.P_Input.SetCurPosition(setcur, false);
                Cursor.Position = GV.VARIABLE.Window.PointToScreen(setcur);
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
            }
            else
            {
                //---------
                //マウスの左のボタンの値を取得する
                MouseStateData = GV.VARIABLE.MouseDevice.CurrentMouseState;
                byte[] mousedata = MouseStateData.GetMouseButtons();

                GV.P_Input.SetIsMouseButtonCricked(false);

                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.LEFT)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                if (GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.LEFT)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                if (WaitFrame != 0)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                else if (IsCursolMove)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                else
                {
                    if (mousedata[0] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSELEFT) == BUTTONSTATUS.ON)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.LEFT);
                        GV.P_Input.WaitButtonInput(2);      //クリックしたら2フレーム動作を無視する
                    }
                    else
                    {
                        if (mousedata[0] != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.ON);
                        else GV.P_Input.SetButtonData(BUTTONDATA.MOUSELEFT, BUTTONSTATUS.OFF);
                    }
                }

                //---------
                //マウスの右のボタンの値を取得する
                if (WaitFrame != 0)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                else if (IsCursolMove)
                    GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                else
                {
                    if (mousedata[1] == 0 && GV.P_Input.GetButtonData(BUTTONDATA.MOUSERIGHT) == BUTTONSTATUS.ON)
                    {
                        GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.LEFT);
                        GV.P_Input.WaitButtonInput(2);      //クリックしたら2フレーム動作を無視する
                    }
                    else
                    {
                        if (mousedata[1] != 0) GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.ON);
                        else GV.P_Input.SetButtonData(BUTTONDATA.MOUSERIGHT, BUTTONSTATUS.OFF);
                    }
                }

                if (WaitFrame != 0) WaitFrame--;

            }//else

        }




        //ボタンの取得
        public BUTTONSTATUS GetKeybordData(KEYBOARDDATA key, bool syousai)
        {
            return KeyBoardData[(int)key].GetStatus(syousai);
        }

        //カーソルの位置移動
        public void SetCurPosition(Point p, bool ismove)
        {
            if (ismove)
            {
                IsCursolMove = true;
                NextCur_Posi = p;
            }
            else
            {
                Cursor.Position = GV.VARIABLE.Window.PointToScreen(p);
                BeforePoint = CurrentPoint;
                Cur_Posi = p;
            }
        }



        //移動中かどうか
        public bool IsCurMove()
        {
            if (IsCursolMove)
            {
            }
            return IsCursolMove;
        }


        public Point GetNextCurPosition()
        {
            return NextCur_Posi;
        }
        public void SetNextCurPosition(int x, int y)
        {
            NextCur_Posi.X = x;
            NextCur_Posi.Y = y;
        }
        public void SetIsCursolMove(bool move)
        {
            IsCursolMove = move;
        }
        public bool GetIsCursolMove()
        {
            return IsCursolMove;
        }
        public void SetIsUseOrogCursol(bool isuse)
        {
            IsUseOrigCursol = isuse;
            if (!IsUseOrigCursol) Cursor.Show();
        }
        public bool GetIsUseOrigCursol()
        {
            return IsUseOrigCursol;
        }
        public void SetIsMouseButtonCricked(bool iscrick)
        {
            IsMouseButtonCricked = iscrick;
        }
        public void SetButtonData(BUTTONDATA button, BUTTONSTATUS status)
        {
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    MouseLeftButton = status;
                    break;
                case BUTTONDATA.MOUSERIGHT:
                    MouseRightButton = status;
                    break;
                default:
                    MessageBox.Show("この値は設定されていません INPUTSYSTEM:SetButtonData");
                    break;
            }
        }
        public BUTTONSTATUS GetButtonData(BUTTONDATA button)
        {
            switch (button)
            {
                case BUTTONDATA.MOUSELEFT:
                    return MouseLeftButton;
                case BUTTONDATA.MOUSERIGHT:
                    return MouseRightButton;
                default:
                    MessageBox.Show("この値は設定されていません INPUTSYSTEM:GetButtonData");
                    return BUTTONSTATUS.OFF;
            }
        }
        public Point GetBeforeCurPoint()
        {
            return BeforePoint;
        }
        public Point GetCurPoint()
        {
            return CurrentPoint;
        }










        //戻り値 Vector3 カーソルがあるワールド空間の場所
        public DirectX.Vector3 GetCursolVector3D()
        {
            Point ScreenPos = GetBeforeCurPoint();
            DirectX.Vector3 CurWorldRange;
            CurWorldRange.X = ScreenPos.X;
            CurWorldRange.Y = ScreenPos.Y;
            CurWorldRange.Z = 1.0f;
            DirectX.Direct3D.Viewport vt = GV.P_Graphic.GetViewPort();
            DirectX.Matrix WorldMat = DirectX.Matrix.Identity;
            DirectX.Matrix ProjMat = GV.P_Graphic.GetProjMatrix();
            DirectX.Matrix ViewMat = GV.P_Graphic.GetViewMatrix();
            CurWorldRange = DirectX.Vector3.Unproject(CurWorldRange, vt, ProjMat, ViewMat, WorldMat);
            return CurWorldRange;
        }


        private DirectX.Plane CalcPlane(DirectX.Vector3 va, DirectX.Vector3 vb, DirectX.Vector3 vc)
        {
            DirectX.Plane p = DirectX.Plane.Empty;
            DirectX.Vector3 t1 = vb - va;
            DirectX.Vector3 t2 = vc - vb;
            DirectX.Vector3 normal = DirectX.Vector3.Cross(t1, t2);
            p.A = normal.X;
            p.B = normal.Y;
            p.C = normal.Z;
            p.D = -(p.A * va.X + p.B * va.Y + p.C * va.Z);
            return p;
        }

        //カーソルが衝突しているかどうか
        public bool IsCursolCrossObject(DirectX.Vector3[] vec)
        {
            DirectX.Vector3 CPos = GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
            DirectX.Vector3 curPos = GV.P_Input.GetCursolVector3D();

            DirectX.Plane p = CalcPlane(vec[0], vec[1], vec[2]);

            DirectX.Vector3 CrossPoint = DirectX.Plane.IntersectLine(p, CPos, curPos);

            if ((CrossPoint.X == 0.0f && CrossPoint.Y == 0.0f) && CrossPoint.Z == 0.0f) return false;

            DirectX.Vector3 PlaneNormal;
            PlaneNormal.X = p.A;
            PlaneNormal.Y = p.B;
            PlaneNormal.Z = p.C;

            PlaneNormal = DirectX.Vector3.Normalize(PlaneNormal);

            DirectX.Vector3 v1 = vec[1] - vec[0];
            DirectX.Vector3 v2 = vec[2] - vec[1];
            DirectX.Vector3 v3 = vec[0] - vec[2];

            DirectX.Vector3 v_cross = CrossPoint - vec[0];      //外積
            DirectX.Vector3 vct1 = DirectX.Vector3.Cross(v1, v_cross);


            v_cross = CrossPoint - vec[1];
            DirectX.Vector3 vct2 = DirectX.Vector3.Cross(v2, v_cross);
            v_cross = CrossPoint - vec[2];
            DirectX.Vector3 vct3 = DirectX.Vector3.Cross(v3, v_cross);

            float t = DirectX.Vector3.Dot(PlaneNormal, vct1);
            float t2 = DirectX.Vector3.Dot(PlaneNormal, vct2);
            float t3 = DirectX.Vector3.Dot(PlaneNormal, vct3);
            if (t >= 0 && t2 >= 0 && t3 >= 0)
                return true;
            return false;
        }


        //カーソルが衝突している位置
        public DirectX.Vector3 GetCrossPointMouseAndObject(DirectX.Vector3 v1, DirectX.Vector3 v2, DirectX.Vector3 v3)
        {
            DirectX.Vector3 CrossPoint;
            CrossPoint.X = 0.0f;
            CrossPoint.Y = 0.0f;
            CrossPoint.Z = 0.0f;
            DirectX.Vector3 CPos = GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
            DirectX.Vector3 curPos = GV.P_Input.GetCursolVector3D();

            DirectX.Plane p = CalcPlane(v1, v2, v3);

            CrossPoint = DirectX.Plane.IntersectLine(p, CPos, curPos);
            return CrossPoint;
        }



        //カーソルが平面オブジェクトの上にあるかどうか
        public bool IsCursolOnSquare(DirectX.Vector3 [] square, ref DirectX.Vector3 point)
        {
            DirectX.Vector3[] vec = new DirectX.Vector3[3];
            vec[0] = square[0];
            vec[1] = square[1];
            vec[2] = square[2];
            if (IsCursolCrossObject(vec))
            {
                point = new DirectX.Vector3();
                point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
                return true;
            }
            vec[0] = square[1];
            vec[1] = square[3];
            vec[2] = square[2];
            if (IsCursolCrossObject(vec))
            {
                point = new DirectX.Vector3();
                point = GetCrossPointMouseAndObject(vec[0], vec[1], vec[2]);
                return true;
            }
            return false;
        }


        public bool IsCursolOnCursol(DirectX.Vector3 target, float range, ref DirectX.Vector3 point)
        {
            DirectX.Vector3 ray = GetCursolVector3D() - GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
            DirectX.Vector3 eyevec = target - GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION);
            if (DirectX.Direct3D.Geometry.SphereBoundProbe(target, range, GV.P_Graphic.GetCameraParam(CAMERADATA.POSITION), ray)) return true;
            return false;
        }






        public void CalcViewVolume()
        {
            if (GV.VARIABLE.ViewVolume == null)
                GV.VARIABLE.ViewVolume = new DirectX.Plane[6];
            DirectX.Matrix W = DirectX.Matrix.Identity;
            DirectX.Matrix V = GV.P_Graphic.GetViewMatrix();
            DirectX.Matrix P = GV.P_Graphic.GetProjMatrix();
            DirectX.Vector3[] t = new DirectX.Vector3[8];
            DirectX.Direct3D.Viewport Viewport = GV.P_Graphic.GetViewPort();
            float minx = -1, maxx = 1, miny = -1, maxy = 1;

            DirectX.Vector4 nlu = new DirectX.Vector4(minx, maxy, 0f, 1f);
            DirectX.Vector4 nru = new DirectX.Vector4(maxx, maxy, 0f, 1f);
            DirectX.Vector4 nld = new DirectX.Vector4(minx, miny, 0f, 1f);
            DirectX.Vector4 nrd = new DirectX.Vector4(maxx, miny, 0f, 1f);
            DirectX.Vector4 flu = new DirectX.Vector4(minx, maxy, 1f, 1f);
            DirectX.Vector4 fru = new DirectX.Vector4(maxx, maxy, 1f, 1f);
            DirectX.Vector4 fld = new DirectX.Vector4(minx, miny, 1f, 1f);
            DirectX.Vector4 frd = new DirectX.Vector4(maxx, miny, 1f, 1f);

            DirectX.Vector3 nlu_ = new DirectX.Vector3(minx, maxy, 0f);
            DirectX.Vector3 nru_ = new DirectX.Vector3(maxx, maxy, 0f);
            DirectX.Vector3 nld_ = new DirectX.Vector3(minx, miny, 0f);
            DirectX.Vector3 nrd_ = new DirectX.Vector3(maxx, miny, 0f);
            DirectX.Vector3 flu_ = new DirectX.Vector3(minx, maxy, 1f);
            DirectX.Vector3 fru_ = new DirectX.Vector3(maxx, maxy, 1f);
            DirectX.Vector3 fld_ = new DirectX.Vector3(minx, miny, 1f);
            DirectX.Vector3 frd_ = new DirectX.Vector3(maxx, miny, 1f);

            DirectX.Matrix cmat = V * P;
            DirectX.Matrix InverseMat = cmat;
            InverseMat.Invert();

            nlu = DirectX.Vector3.Transform(nlu_, InverseMat);
            nru = DirectX.Vector3.Transform(nru_, InverseMat);
            nld = DirectX.Vector3.Transform(nld_, InverseMat);
            nrd = DirectX.Vector3.Transform(nrd_, InverseMat);
            flu = DirectX.Vector3.Transform(flu_, InverseMat);
            fru = DirectX.Vector3.Transform(fru_, InverseMat);
            fld = DirectX.Vector3.Transform(fld_, InverseMat);
            frd = DirectX.Vector3.Transform(frd_, InverseMat);

            nlu.Multiply(1.0f / nlu.W);
            nru.Multiply(1.0f / nru.W);
            nld.Multiply(1.0f / nld.W);
            nrd.Multiply(1.0f / nrd.W);
            flu.Multiply(1.0f / flu.W);
            fru.Multiply(1.0f / fru.W);
            fld.Multiply(1.0f / fld.W);
            frd.Multiply(1.0f / frd.W);
            nlu_ = Convert(nlu);
            nru_ = Convert(nru);
            nld_ = Convert(nld);
            nrd_ = Convert(nrd);
            flu_ = Convert(flu);
            fru_ = Convert(fru);
            fld_ = Convert(fld);
            frd_ = Convert(frd);

            DirectX.Plane PNear = DirectX.Plane.FromPoints(nld_, nlu_, nru_);
            DirectX.Plane PFar = DirectX.Plane.FromPoints(fru_, flu_, fld_);
            DirectX.Plane PUp = DirectX.Plane.FromPoints(nru_, fru_, frd_);
            DirectX.Plane PBottom = DirectX.Plane.FromPoints(fld_, flu_, nlu_);
            DirectX.Plane PLeft = DirectX.Plane.FromPoints(nru_, nlu_, flu_);
            DirectX.Plane PRight = DirectX.Plane.FromPoints(fld_, nrd_, frd_);


            PNear.Normalize();
            PFar.Normalize();
            PUp.Normalize();
            PBottom.Normalize();
            PLeft.Normalize();
            PRight.Normalize();

            GV.VARIABLE.ViewVolume[0] = PNear;
            GV.VARIABLE.ViewVolume[1] = PFar;
            GV.VARIABLE.ViewVolume[2] = PUp;
            GV.VARIABLE.ViewVolume[3] = PBottom;
            GV.VARIABLE.ViewVolume[4] = PLeft;
            GV.VARIABLE.ViewVolume[5] = PRight;
        }




        private DirectX.Vector3 Convert(DirectX.Vector4 a)
        {
            DirectX.Vector3 t = new DirectX.Vector3(a.X, a.Y, a.Z);
            return t;
        }

        public bool IsTargetSphereInView(DirectX.Vector3 target, float range)
        {
            for (int i = 0; i < 6; i++)
            {
                float distance = GV.VARIABLE.ViewVolume[i].A * target.X + GV.VARIABLE.ViewVolume[i].B * target.Y +
                    GV.VARIABLE.ViewVolume[i].C * target.Z + GV.VARIABLE.ViewVolume[i].D * 1.0f;
                if (distance > range)
                {
                    return false;
                }
            }
            return true;
        }

        //スクリーン座標に投影
        public DirectX.Vector2 GetScreenPosiFromWorldPosi(DirectX.Vector3 worldposi)
        {
            DirectX.Matrix viewmat = GV.P_Graphic.GetViewMatrix() * GV.P_Graphic.GetProjMatrix(); ;
            worldposi.Project(GV.P_Graphic.GetViewPort(), GV.P_Graphic.GetProjMatrix(), GV.P_Graphic.GetViewMatrix(), DirectX.Matrix.Identity);
            DirectX.Vector2 screenposi = new DirectX.Vector2(worldposi.X, worldposi.Y);
            return screenposi;
        }





    }//Input
}
