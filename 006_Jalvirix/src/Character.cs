/*
 * Holds a character's billboard textures and frame animations and plays them. Character loads both
 * from a folder's main.dat, and CharaAnimData stores each animation's per-frame values in parallel
 * lists indexed by frame number. CharaInst is one drawn copy with its own position, animation,
 * frame and elapsed time. Each CharaInst.Draw call adds the frame time, steps the frame, may move
 * on to the animation's NextAnimNum, and then sets alpha and scale, blended between the current
 * frame and the next, on the selected billboard before drawing it. Several instances can share one
 * Character, and they all set values on the same billboards.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class Character : IDisposable
    {
        /// <summary>
        /// Playback state for one drawn copy; as a nested class it reads the parent's protected
        /// CharaTex and AnimData through ParentData.
        /// </summary>
        public class CharaInst : IDisposable
        {
            //座標関係
            Vector3 Position;

            Character ParentData = null;
            protected int CurrentAnimNum = 0;
            protected int CurrentFrameNum = 0;
            /// <summary>
            /// Sum of the delta times added since the current frame began, compared against the
            /// animation's AnimSpeed.
            /// </summary>
            protected float CurrentFrameTime = 0;
            //0なら静止　1ならループ再生　2なら無限ループ再生
            protected int AnimState = 1;

            public CharaInst(ref Character parent)
            {
                ParentData = parent;
                // The starting height 0.26 matches the y value passed to every BillBoard
                // constructor in the loaders.
                Position = new Vector3(0, 0.26f, 0);
            }

            //初期化
            public CharaInst(ref CharaForEdit parent)
            {
                // This overload exists because a ref parameter accepts only a variable of exactly
                // its declared type, so a CharaForEdit variable cannot be passed to the ref
                // Character constructor.
                ParentData = parent;
                Position = new Vector3(0, 0.26f, 0);
            }


            //座標を設定
            public void SetPosition(float x, float y, float z)
            {
                Position.X = x;
                Position.Y = y;
                Position.Z = z;
            }

            public void SetPositionPlus(float dx, float dy, float dz)
            {
                // Moves by an offset instead of setting an absolute position.
                Position.X += dx;
                Position.Y += dy;
                Position.Z += dz;
            }

            public Vector3 GetPosition()
            {
                return Position;
            }

            //アニメーションナンバーを変更する
            public void ChangeAnimNum(int num, float delthatime)
            {
                CurrentAnimNum = num;
                CurrentFrameNum = 0;
                // The time argument becomes the starting elapsed time, so a value at or above the
                // animation's AnimSpeed makes the next Draw step straight to frame 1.
                CurrentFrameTime = delthatime;
            }

            public void SetCurrentAnimFrameAndTime(int frame, float time)
            {
                CurrentFrameNum = frame;
                CurrentFrameTime = time;
            }

            public int GetAnimState()
            {
                return AnimState;
            }

            //描写
            public int Draw()
            {
                //親クラスのデータがなければ何もしない
                if (ParentData == null)
                    return -1;

                //指定アニメーションにフレームがなければ描写しない/静止アニメーションだったらフレーム経過しない
                if (ParentData.AnimData[CurrentAnimNum].GetNumFrame() == 0)
                    return -1;
                // In state 0 the time is never increased, so the frame changes only if the stored
                // time already reaches AnimSpeed.
                if (AnimState != 0)
                    CurrentFrameTime += (float)GV.P_System.GetDeltaTime(true);

                //フレーム経過処理
                //タイムがアニメーションの時間より完成しているとき
                if (ParentData.AnimData[CurrentAnimNum].AnimSpeed <= CurrentFrameTime)
                {
                    //時間をリセットしてフレームを進める
                    CurrentFrameTime = 0;
                    // The time left over beyond AnimSpeed is dropped, so each Draw steps at most
                    // one frame, however large the delta.
                    CurrentFrameNum++;

                    //フレームをチェック
                    if (CurrentFrameNum >= ParentData.AnimData[CurrentAnimNum].GetNumFrame())
                    {
                        //フレーム数を超えていれば初期化
                        CurrentFrameNum = 0;

                        // Only state 2 moves to the NextAnimNum animation when frames wrap; state
                        // 1 replays the same animation.
                        if (AnimState == 2)
                        {
                            CurrentAnimNum = ParentData.AnimData[CurrentAnimNum].NextAnimNum;

                            // Once the new animation links to -1 or to itself, the state drops to
                            // 1 and it loops in place. Example: 0 links to 2 and 2 links to -1, so
                            // 0 plays once and then 2 repeats.
                            if (ParentData.AnimData[CurrentAnimNum].NextAnimNum == -1 || ParentData.AnimData[CurrentAnimNum].NextAnimNum == CurrentAnimNum) AnimState = 1;

                            //次に指定したアニメーションにフレームがなければ描写しない
                            if (ParentData.AnimData[CurrentAnimNum].GetNumFrame() == 0)
                                return -1;
                        }
                    }

                }

                int t;
                int n;
                int p;
                //アニメーションデータに格納された番号を参照する
                t = ParentData.AnimData[CurrentAnimNum].UseTexNum[CurrentFrameNum];
                // t selects the billboard and n is passed to ChangeUseVertexNum; the AddFrame
                // default of -1 is checked only for t.
                n = ParentData.AnimData[CurrentAnimNum].UseVertexNum[CurrentFrameNum];

                //キャラクターの使用していいテクスチャが入れられていなければ描写しない
                if (ParentData.CharaTex.Length <= 0)
                    return -1;

                if (t == -1)
                    return -1;

                // Several instances share these billboards, so IsDest, alpha, scale and position
                // are all set again before each draw.
                if (ParentData.AnimData[CurrentAnimNum].UseIsDest[CurrentFrameNum])
                    ParentData.CharaTex[t].SetIsDest(true);
                else
                    ParentData.CharaTex[t].SetIsDest(false);

                //現在のアルファ値を取得して公表する
                p = ParentData.GetCurrentAlpha(CurrentAnimNum, CurrentFrameNum, CurrentFrameTime);
                ParentData.CharaTex[t].SetAlpha(p);
                //大きさを取得して設定する
                ParentData.CharaTex[t].SetScale(ParentData.GetCurrentScale(CurrentAnimNum, CurrentFrameNum, CurrentFrameTime));

                //ビルボードを変化させて描写
                ParentData.CharaTex[t].ChangePosition(Position.X, Position.Y, Position.Z);
                ParentData.CharaTex[t].ChangeUseVertexNum(n);
                ParentData.CharaTex[t].Draw(true);

                // Returns the animation actually drawn, which may differ from the one at the start
                // of the call after a NextAnimNum jump; -1 means nothing was drawn.
                return CurrentAnimNum;
            }

            public void Dispose()
            {

            }

            public void End()
            {
                Dispose();
            }
        }

        /// <summary>
        /// One animation. Each frame has one entry in every list below, and AddFrame and
        /// DeleteFrame change all of the lists together so their lengths stay equal.
        /// </summary>
        public class CharaAnimData : IDisposable
        {
            //ここ変えるときはCharaForEditクラスもな
            public string AnimName = "NoName";
            public float AnimSpeed = 1.0f;

            public List<int> UseTexNum = null;
            public List<int> UseVertexNum = null;
            public List<int> UseFrameFlag = null;
            public List<bool> UseFrameFlag_Type = null;
            public List<int> UseAlpha = null;
            public List<float> UseScale = null;
            public List<bool> UseIsDest = null;
            //テンポラリかどうかを決める値
            public bool IsTempAnim = false;

            /// <summary>
            /// -1 means no following animation; CharaInst follows this link only in state 2.
            /// </summary>
            public int NextAnimNum = -1;

            //初期化
            public CharaAnimData()
            {
                UseTexNum = new List<int>();
                UseVertexNum = new List<int>();
                UseFrameFlag = new List<int>();
                UseFrameFlag_Type = new List<bool>();
                UseAlpha = new List<int>();
                UseScale = new List<float>();
                UseIsDest = new List<bool>();
            }

            //現在のアニメーションが何フレームで構成されているか
            public int GetNumFrame()
            {
                // The frame count is read from UseAlpha alone, which relies on all the lists
                // having the same length.
                return UseAlpha.Count;
            }

            //フレームを追加する
            public void AddFrame()
            {
                // Default frame: texture -1, which Draw skips, alpha 255 and scale 1.
                UseTexNum.Add(-1);
                UseVertexNum.Add(-1);
                UseFrameFlag.Add(-1);
                UseFrameFlag_Type.Add(false);
                UseAlpha.Add(255);
                UseScale.Add(1);
                UseIsDest.Add(false);
            }

            //現在のフレームを削除する
            public void DeleteFrame(int framenum)
            {
                // One frame is always kept, so a request to delete the only frame is ignored.
                if (GetNumFrame() <= 1)
                    return;

                UseTexNum.RemoveAt(framenum);
                UseVertexNum.RemoveAt(framenum);
                UseFrameFlag.RemoveAt(framenum);
                UseFrameFlag_Type.RemoveAt(framenum);
                UseAlpha.RemoveAt(framenum);
                UseScale.RemoveAt(framenum);
                UseIsDest.RemoveAt(framenum);
            }

            //終了処理
            public void End()
            {
                // Only the texture and vertex lists are cleared.
                if (UseTexNum != null) UseTexNum.Clear();
                if (UseVertexNum != null) UseVertexNum.Clear();
                Dispose();
            }

            public void Dispose()
            {

            }
        }

        //キャラクターのテクスチャコンテナ
        protected BillBoard[] CharaTex = null;
        //エフェクトビルボードかどうか
        protected bool IsEffectBillboard = false;
        //アニメーションコンテナ
        protected CharaAnimData[] AnimData = null;

        //ファイル読み込み用
        protected StreamReader SR = null;

        //エフェクト描写システムに関わる変数
        public int NumEffect = 0;
        public EffectBillboard EffectData = null;

        //ファイルから読み込む
        public Character(string path)
        {

            // Layout: texture count, effect flag, animation count, then one block per animation
            // read by SetAnimData. Text is decoded as Shift_JIS.
            SR = new StreamReader(path + "/main.dat", System.Text.Encoding.GetEncoding("shift_jis"));
            int numtex = int.Parse(SR.ReadLine());
            int numanim;


            if (1 == int.Parse(SR.ReadLine()))
                IsEffectBillboard = true;
            else
                IsEffectBillboard = false;
            //テクスチャデータは、引数の通りに
            CharaTex = new BillBoard[numtex];
            int sx;
            int sy;

            // Same grids as CharaForEdit: 16 cells of 128 pixels, or 64 cells of 64 pixels for
            // effect data.
            for (int i = 0; i < numtex; i++)
            {
                if (!IsEffectBillboard)
                {
                    CharaTex[i] = new BillBoard(path + "/" + i.ToString() + ".png", 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                    for (sy = 0; sy < 4; sy++)
                        for (sx = 0; sx < 4; sx++)
                            CharaTex[i].SetTexUV(sx + sy * 4, 128 * sx, 128 * sy, 128, 128);
                }
                else
                {
                    CharaTex[i] = new BillBoard(path + "/" + i.ToString() + ".png", 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                    //エフェクトテクスチャ専用
                    //横に8/縦8

                    for (sy = 0; sy < 8; sy++)
                        for (sx = 0; sx < 8; sx++)
                            CharaTex[i].SetTexUV(sx + sy * 8, 64 * sx, 64 * sy, 64, 64);
                }
            }
            numanim = int.Parse(SR.ReadLine());
            AnimData = new CharaAnimData[numanim];
            // Animations are stored in file order, so the index here is the number that
            // NextAnimNum values refer to.
            for (int i = 0; i < numanim; i++)
            {
                SetAnimData(i);
            }
            SR.Close();
            SR.Dispose();
        }

        public void Init()
        {
            // Init only calls End, which ends every billboard and animation.
            End();
        }

        //-----------------------エディターに使うメソッド群--------------------------------------//
        protected Character()
        {

        }

        //現在のアニメーションデータを設定する
        public void SetAnimData(int animnum)
        {
            // Reads one animation block from SR, so it works only while a constructor holds SR
            // open. Frames are added with default values first so that the lists can then be
            // written by index.
            AnimData[animnum] = new CharaAnimData();
            AnimData[animnum].AnimName = SR.ReadLine();
            AnimData[animnum].AnimSpeed = float.Parse(SR.ReadLine());
            AnimData[animnum].NextAnimNum = int.Parse(SR.ReadLine());
            int numframe = int.Parse(SR.ReadLine());

            for (int i = 0; i < numframe; i++)
                AnimData[animnum].AddFrame();



            for (int i = 0; i < numframe; i++)
            {
                AnimData[animnum].UseTexNum[i] = int.Parse(SR.ReadLine());
                AnimData[animnum].UseVertexNum[i] = int.Parse(SR.ReadLine());
                AnimData[animnum].UseFrameFlag[i] = int.Parse(SR.ReadLine());
                AnimData[animnum].UseAlpha[i] = int.Parse(SR.ReadLine());
                AnimData[animnum].UseScale[i] = float.Parse(SR.ReadLine());
                // Only the exact text "true" sets the flag; anything else, including "True", gives
                // false.
                if (SR.ReadLine() == "true")
                    AnimData[animnum].UseIsDest[i] = true;
                else
                    AnimData[animnum].UseIsDest[i] = false;
            }
        }

        //現在のアルファ値を取得する
        public int GetCurrentAlpha(int animnum, int framenum, float frametime)
        {
            float temp = 0;
            int result = 0;
            CharaAnimData use_data = AnimData[animnum];
            //現在のインデックスがデータの数-1に等しければ０を参照する
            if (use_data.GetNumFrame() == framenum + 1)
            {
                // On the last frame the blend heads toward frame 0, so a looping animation returns
                // smoothly to its start.
                temp = use_data.UseAlpha[0] - use_data.UseAlpha[framenum];
                // Linear blend by frametime/AnimSpeed, cast to int, which truncates toward zero:
                // alphas 255 then 0, speed 1 and time 0.25 give 255 + (int)(-63.75) = 192.
                result = use_data.UseAlpha[framenum] + (int)(temp * (frametime / use_data.AnimSpeed));
            }
            //それ以外なら普通に
            else
            {
                temp = use_data.UseAlpha[framenum + 1] - use_data.UseAlpha[framenum];
                result = use_data.UseAlpha[framenum] + (int)(temp * (frametime / use_data.AnimSpeed));
            }
            return result;
        }

        //現在の大きさを取得する
        public float GetCurrentScale(int animnum, int framenum, float frametime)
        {
            float temp = 0;
            float result = 0;
            CharaAnimData use_data = AnimData[animnum];
            //現在のインデックスがデータの数-1に等しければ０を参照する
            if (use_data.GetNumFrame() == framenum + 1)
            {
                temp = use_data.UseScale[0] - use_data.UseScale[framenum];
                // Same blend as the alpha, without the int cast: scales 1 then 2, speed 0.5 and
                // time 0.25 give 1 + 1*0.5 = 1.5.
                result = use_data.UseScale[framenum] + temp * (frametime / use_data.AnimSpeed);
            }
            //それ以外なら普通に
            else
            {
                temp = use_data.UseScale[framenum + 1] - use_data.UseScale[framenum];
                result = use_data.UseScale[framenum] + temp * (frametime / use_data.AnimSpeed);
            }
            return result;
        }


        //終了時の処理
        public void End()
        {
            // Ends every billboard and then every animation; arrays that are null are skipped.
            if (CharaTex != null)
                for (int i = 0; i < CharaTex.Length; i++)
                    CharaTex[i].End();
            // Array.Initialize does nothing for a reference-type array.
            CharaTex?.Initialize();

            if (AnimData != null)
                for (int i = 0; i < AnimData.Length; i++)
                    AnimData[i].End();
            AnimData?.Initialize();

            Dispose();
        }

        /// <summary>
        /// Empty; the release work is done in End.
        /// </summary>
        public void Dispose()
        {

        }

    }
}
