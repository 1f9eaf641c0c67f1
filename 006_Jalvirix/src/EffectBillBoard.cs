/*
 * Plays keyframed billboard effects built from two parts: a set of textures, each cut into a
 * 4-by-4 grid of cells, and a list of named effects whose frames hold a texture index, a cell
 * index, a duration, an alpha, a scale, a next-effect code and an offset. The data is loaded from
 * main.dat and numbered PNG files under Path, edited through the setters, and written back by
 * SaveData in the same line order that the loading constructor reads. Draw is called once per
 * rendered frame. It advances the clock of the current effect, follows the next-effect code of the
 * frame it enters, interpolates alpha, scale and offset toward the following frame, and draws one
 * billboard. CurrentEffectNum, CurrentEffectFrameNum and CurrentEffectTime are the shared playback
 * state that Draw, ChangeAnimNum and DeleteEffectData all move.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using System.IO;
using System.Windows;
using System.Windows.Forms;


namespace Jalvirix
{
    public class EffectBillboard : IDisposable
    {

        #region 位置データ
        /// <summary>
        /// Origin of the effect. Draw adds the interpolated per-frame offset to it, and
        /// ATTACK_WEAPON effects move it on each call.
        /// </summary>
        Vector3 BasePosition;
        /// <summary>
        /// Unit direction from BasePosition toward the target, fixed at the moment SetAttackTarget
        /// is called.
        /// </summary>
        Vector3 AttackVecPosition;
        Vector3 AttackTargetPosition = Vector3.Empty;
        /// <summary>
        /// Set only by SetAttackTarget; together with an ATTACK_WEAPON effect type it makes Draw
        /// move BasePosition.
        /// </summary>
        bool IsAttack = false;


        //エフェクトのx,y位置
        public Vector3 CurrentPosition;

        #endregion

        #region エフェクトテクスチャデータ
        /// <summary>
        /// Indexed by each frame's UseTexNum value; entry i is loaded from Path/i.png.
        /// </summary>
        public BillBoard[] EffectTex = null;
        /// <summary>
        /// Open only while the loading constructor runs, where SetEffectData(int) reads from it
        /// line by line; it is closed afterwards.
        /// </summary>
        protected StreamReader SR = null;
        public string Path = "";
        #endregion

        #region エフェクトフレームデータ
        /// <summary>
        /// One entry per effect; CurrentEffectNum and the codes in UseNextEffectNum index into this
        /// list.
        /// </summary>
        public List<EffectFrame> EffectData = null;

        /// <summary>
        /// Playback position: the effect being played, its frame, and the time accumulated on that
        /// frame.
        /// </summary>
        public int CurrentEffectNum = 0;
        public int CurrentEffectFrameNum = 0;
        public float CurrentEffectTime = 0;
        /// <summary>
        /// Last values computed by Draw, overwritten on every call.
        /// </summary>
        public float CurrentAlpha = 255;
        public float CurrentScale = 1;
        #endregion

        #region 状態
        /// <summary>
        /// A value of 0 makes Draw return -1 without drawing. It starts at 1 and is set to 0 when a
        /// frame's next-effect code is -2.
        /// </summary>
        protected int EffectState = 1;
        /// <summary>
        /// Saved as the third line of main.dat ("dest" or "not dest") and pushed to the loaded
        /// textures by SetIsDest.
        /// </summary>
        protected bool IsDest = false;
        #endregion
        ///コンストラクタ///
        public EffectBillboard(string path, bool isempty)
        {
            // Creates an empty effect set with no textures and no effects, making Path/effect if
            // it is absent; main.dat is not read.
            BasePosition.X = 0.0f;
            BasePosition.Y = 0.0f;
            BasePosition.Z = 0.0f;

            CurrentPosition.X = 0.0f;
            CurrentPosition.Y = 0.0f;
            CurrentPosition.Z = 0.0f;

            if (!Directory.Exists(path + "/effect")) Directory.CreateDirectory(path + "/effect");
            Path = path;
            EffectTex = new BillBoard[0];
            EffectData = new List<EffectFrame>();
        }

        //リソースからメインデータを読み込み
        public EffectBillboard(string path)
        {
            // Reads main.dat under path as Shift_JIS, in the layout SaveData writes: texture
            // count, effect count, dest flag, then each effect. It builds one BillBoard per
            // numbered PNG.
            BasePosition.X = 0.0f;
            BasePosition.Y = 0.0f;
            BasePosition.Z = 0.0f;

            CurrentPosition.X = 0.0f;
            CurrentPosition.Y = 0.0f;
            CurrentPosition.Z = 0.0f;

            Path = path;
            SR = new StreamReader(Path + "/main.dat", Encoding.GetEncoding("shift_jis"));
            // int.Parse throws on a missing or non-numeric line, so a truncated main.dat stops
            // construction.
            int numtex = int.Parse(SR.ReadLine());

            EffectTex = new BillBoard[numtex];
            for (int i = 0; i < numtex; i++)
            {
                //テクスチャの作成
                EffectTex[i] = new BillBoard(Path + "/" + i.ToString() + ".png", 256, 16, 0, 2, 0, 2, 2, false, true);
                // Registers the 16 cells of a 4-by-4 grid. Cell k + j*4 starts at (64*k, 64*j)
                // with size 64 by 64; for example, row 1, column 2 is cell 6 at (128, 64).
                // UseVertNum later picks one of these cells.
                for (int j = 0; j < 4; j++)
                {
                    for (int k = 0; k < 4; k++)
                    {
                        EffectTex[i].SetTexUV(k + j * 4, 64 * k, 64 * j, 64, 64);
                    }
                }
            }

            int numeffect = int.Parse(SR.ReadLine());
            // This must come after the textures are created, because SetIsDest forwards the flag
            // to every element of EffectTex. Any line other than "dest" leaves IsDest false.
            if (SR.ReadLine() == "dest") SetIsDest(true);

            EffectData = new List<EffectFrame>();
            for (int i = 0; i < numeffect; i++)
            {
                // A placeholder is added first because SetEffectData(i) replaces the slot at index
                // i, which must already exist in the list.
                EffectFrame tmp = new EffectFrame();
                EffectData.Add(tmp);
                SetEffectData(i);
            }
            SR.Close();
            SR.Dispose();
        }

        //エフェクトの消滅状態でない物だけ描写するように変更
        public void SetEffectState(int state)
        {
            // 0 stops Draw from drawing; any other value lets it draw.
            EffectState = state;
        }

        //エフェクト用の画像追加
        public void AddTexture(string path)
        {
            // The new texture takes index N, the current count. The source file is copied to
            // Path/N.png, overwriting any file there, so the loading constructor finds it at the
            // same index.
            int tmpnumtex = GetNumTex();
            System.IO.File.Copy(path, Path + "/" + tmpnumtex.ToString() + ".png", true);
            // Grows the array by one while keeping the existing BillBoard references at their
            // indices, so frames that already use them are unaffected.
            BillBoard[] tmptex = EffectTex;
            EffectTex = new BillBoard[tmptex.Length + 1];

            for (int i = 0; i < tmptex.Length; i++)
            {
                EffectTex[i] = tmptex[i];
            }

            // The BillBoard is built from the source path rather than the copy, using the same
            // 4-by-4 layout of 64-by-64 cells as the loading constructor.
            EffectTex[tmptex.Length] = new BillBoard(path, 256, 16, 0, 2, 0, 2, 2, false, true);
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    EffectTex[tmptex.Length].SetTexUV(j + i * 4, 64 * j, 64 * i, 64, 64);
                }
            }
        }

        //指定の時間の透過度を取得
        public int GetCurrentAlpha(int effectnum, int framenum, float time, bool isroop)
        {
            // Interpolates linearly from this frame's alpha toward the next frame's by the
            // fraction time / UseFrameTime[framenum]. Example: alpha 255 then 55, frame time 2,
            // time 0.5 gives 255 + (55 - 255) * 0.25 = 205. The int cast truncates toward zero.
            int retint = 0;
            int tmpdata = 0;
            float tmpf = 0;
            float tmp = 0;
            // On the last frame, isroop false holds the last value, while true blends toward frame
            // 0 so a looping effect returns smoothly to its start.
            if (framenum == (EffectData[effectnum].NumFrame - 1))
            {
                if (isroop == false)
                {
                    retint = EffectData[effectnum].UseAlpha[framenum];
                }
                else
                {
                    tmpdata = EffectData[effectnum].UseAlpha[0] - EffectData[effectnum].UseAlpha[framenum];
                    tmpf = EffectData[effectnum].UseFrameTime[framenum];
                    tmp = time / tmpf;
                    retint = (int)(EffectData[effectnum].UseAlpha[framenum] + tmpdata * tmp);
                }
            }
            else
            {
                tmpdata = EffectData[effectnum].UseAlpha[framenum + 1] - EffectData[effectnum].UseAlpha[framenum];
                tmpf = EffectData[effectnum].UseFrameTime[framenum];
                tmp = time / tmpf;
                retint =(int)(EffectData[effectnum].UseAlpha[framenum] + tmpdata * tmp);
            }

            return retint;
        }

        //指定の時間の大きさ取得
        public float GetCurretScale(int effectnum, int framenum, float time, bool isroop)
        {
            // Uses the same interpolation as GetCurrentAlpha but keeps the float. Example: scale 1
            // then 3, frame time 4, time 1 gives 1 + 2 * 0.25 = 1.5.
            float retf = 1;
            float tmpdata = 0;
            float tmpf = 0;
            float tmp = 0;
            if (framenum == (EffectData[effectnum].NumFrame - 1))
            {
                if (isroop == false)
                {
                    retf = EffectData[effectnum].UseScale[framenum];
                }
                else
                {
                    tmpdata = EffectData[effectnum].UseScale[0] - EffectData[effectnum].UseScale[framenum];
                    tmpf = EffectData[effectnum].UseFrameTime[framenum];
                    tmp = time / tmpf;
                    retf = EffectData[effectnum].UseScale[framenum] + tmpdata * tmp;
                }
            }
            else
            {
                tmpdata = EffectData[effectnum].UseScale[framenum + 1] - EffectData[effectnum].UseScale[framenum];
                tmpf = EffectData[effectnum].UseFrameTime[framenum];
                tmp = time / tmpf;
                retf = EffectData[effectnum].UseScale[framenum] + tmpdata * tmp;
            }

            return retf;
        }

        //指定の時間の位置取得
        public Vector3 GetCurrentPosition(int effectnum, int framenum, float time, bool isroop)
        {
            // Interpolates each component of the per-frame offset with the fraction time /
            // UseFrameTime[framenum]. The result is an offset relative to BasePosition, not an
            // absolute position.
            Vector3 retvec = new Vector3();
            Vector3 tmpdata;
            float tmpf;

            if (framenum == (EffectData[effectnum].NumFrame - 1))
            {
                if (isroop == false)
                {
                    retvec = EffectData[effectnum].UsePosition[framenum];
                }
                else
                {
                    // On the last frame with looping, blends back toward the offset of frame 0.
                    tmpdata = EffectData[effectnum].UsePosition[0] - EffectData[effectnum].UsePosition[framenum];
                    tmpf = EffectData[effectnum].UseFrameTime[framenum];
                    tmpdata.X = tmpdata.X * (time / tmpf);
                    tmpdata.Y = tmpdata.Y * (time / tmpf);
                    tmpdata.Z = tmpdata.Z * (time / tmpf);
                    retvec = EffectData[effectnum].UsePosition[framenum] + tmpdata;
                }
            }
            else
            {
                tmpdata = EffectData[effectnum].UsePosition[framenum + 1] - EffectData[effectnum].UsePosition[framenum];
                tmpf = EffectData[effectnum].UseFrameTime[framenum];
                tmpdata.X = tmpdata.X * (time / tmpf);
                tmpdata.Y = tmpdata.Y * (time / tmpf);
                tmpdata.Z = tmpdata.Z * (time / tmpf);
                retvec = EffectData[effectnum].UsePosition[framenum] + tmpdata;
            }

            return retvec;
        }

        //攻撃のエフェクトをするときの目標を設定
        public void SetAttackTarget(Vector3 target)
        {
            // The direction is taken from the current BasePosition and normalized, so only the
            // direction of target matters, not its distance. Later moves of BasePosition do not
            // re-aim it.
            IsAttack = true;
            AttackVecPosition = target - BasePosition;
            AttackVecPosition.Normalize();
        }

        //アニメーションの次の番号を取得
        public int GetNextEffectNum(int effectnum, int framenum)
        {
            // Reads the same value as GetUseNextEffectNum.
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }

        //新しいエフェクトデータを追加(NoName)
        public void AddNewEffectData()
        {
            // The new effect has no frames and is named NoName, so Draw returns -1 while it is
            // current until frames are set.
            EffectFrame tmpframe = new EffectFrame();
            tmpframe.MakeEmptyFrameData();
            EffectData.Add(tmpframe);
        }

        //エフェクトアニメーションを目標の番号に変更する
        public void ChangeAnimNum(int animnum)
        {
            // Restarts the given effect at frame 0 with its clock cleared. Draw calls this when a
            // frame's next-effect code is anything other than -1 or -2.
            CurrentEffectNum = animnum;
            CurrentEffectFrameNum = 0;
            CurrentEffectTime = 0;
        }

        //エフェクトデータをセット
        public void SetEffectData(int effectnum, int type, int[] texnum, int[] vertnum, float[] frametime, int[] alpha, float[] scale, int[] next, Vector3[] position)
        {
            //エフェクト内で使うフレーム数を設定
            EffectData[effectnum].NumFrame = texnum.Length;

            //エフェクトの種類を設定
            EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)type;

            //テクスチャの番号を設定
            EffectData[effectnum].UseTexNum.Initialize();
            // NumFrame is taken from texnum.Length, so every other array passed in needs at least
            // that many entries, because Draw and SaveData index them all by frame. The arrays are
            // stored by reference, so later changes by the caller show up in this effect.
            EffectData[effectnum].UseTexNum = texnum;

            //カットしたテクスチャを反映するか設定
            EffectData[effectnum].UseVertNum.Initialize();
            EffectData[effectnum].UseVertNum = vertnum;

            //フレーム表示時間を設定
            EffectData[effectnum].UseFrameTime.Initialize();
            EffectData[effectnum].UseFrameTime = frametime;

            //透過値を設定
            EffectData[effectnum].UseAlpha = alpha;

            //大きさを設定
            EffectData[effectnum].UseScale = scale;

            //遷移先ナンバーを設定
            EffectData[effectnum].UseNextEffectNum = next;

            //見た目の位置を設定
            EffectData[effectnum].UsePosition = position;
        }


        //シーンオブジェクトとして使うかの判定を設定
        public void SetIsDest(bool isdest)
        {
            // Sets the flag here and on each texture loaded so far; a BillBoard created later by
            // AddTexture is not given the flag.
            IsDest = isdest;
            for (int i = 0; i < EffectTex.Length;i++ )EffectTex[i].SetIsDest(isdest);
        }

        //シーンオブジェクトとして使うかの判定を返す
        public bool GetIsDest()
        {
            return IsDest;
        }

        //エフェクトデータを保存
        public void SaveData()
        {
            //////メインフォルダ保存//////
            StreamWriter sw = new StreamWriter(Path + "/main.dat", false, System.Text.Encoding.GetEncoding("shift_jis"));
            // The line order must match what the loading constructor and SetEffectData(int) read:
            // texture count, effect count, dest flag, then for each effect its name, its type as
            // an int, its frame count, and seven lines per frame.
            sw.WriteLine(EffectTex.Length);
            sw.WriteLine(EffectData.Count);
            if (IsDest == true) sw.WriteLine("dest");
            else sw.WriteLine("not dest");

            for (int i = 0; i < EffectData.Count; i++)
            {
                sw.WriteLine(EffectData[i].EffectName);
                sw.WriteLine((int)EffectData[i].EffectType);
                sw.WriteLine(EffectData[i].NumFrame);
                // Writes NumFrame entries from each array. The position goes on one line as X Y Z
                // separated by single spaces, which the loader splits on ' '.
                for (int j = 0; j < EffectData[i].NumFrame; j++)
                {
                    //テクスチャの番号をセット
                    sw.WriteLine(EffectData[i].UseTexNum[j].ToString());
                    //テクスチャの使う頂点番号をセット
                    sw.WriteLine(EffectData[i].UseVertNum[j].ToString());
                    //フレームの時間をセット
                    sw.WriteLine(EffectData[i].UseFrameTime[j].ToString());
                    //テクスチャの透過度をセット
                    sw.WriteLine(EffectData[i].UseAlpha[j].ToString());
                    //テクスチャの大きさをセット
                    sw.WriteLine(EffectData[i].UseScale[j].ToString());
                    //テクスチャの次にあってテクスチャの番号セット
                    sw.WriteLine(EffectData[i].UseNextEffectNum[j].ToString());

                    //実際の位置をセット
                    sw.WriteLine(EffectData[i].UsePosition[j].X.ToString() + " " + EffectData[i].UsePosition[j].Y.ToString() + " " + EffectData[i].UsePosition[j].Z.ToString());
                }
            }
            sw.Close();
            sw.Dispose();
        }

        //スクリーン外にエフェクトがあるかを判定する(未)
        public bool GetIsEffectOutOfWindow()
        {
            return true;
        }

        //描写 返却値←現在のフレーム番号
        public int Draw()
        {
            // Returns -1 without drawing when the current effect has no frames or EffectState is
            // 0; otherwise it returns the frame index that was drawn.
            int current = 0;
            int usevertnum = 0;

            if (EffectData[CurrentEffectNum].NumFrame == 0) return -1;
            if (EffectState == 0) return -1;

            // Adds the elapsed time from GV.P_System to the current frame's clock.
            CurrentEffectTime += (float)GV.P_System.GetDeltaTime(true);

            //一定の時間が経過したら次の番号へ
            if (EffectData[CurrentEffectNum].UseFrameTime[CurrentEffectFrameNum] <= CurrentEffectTime)
            {
                // The clock resets to 0 instead of carrying the overshoot, so at most one frame
                // advances per call.
                CurrentEffectTime = 0;
                CurrentEffectFrameNum++;

                //終わってたら最初からやるように変更
                if (CurrentEffectFrameNum >= EffectData[CurrentEffectNum].NumFrame)
                {
                    // Past the last frame, playback wraps to frame 0 of the same effect.
                    CurrentEffectFrameNum = 0;
                }

                // The code is read from the frame just entered. -2 sets EffectState to 0, so later
                // calls return -1 while this call still draws. -1 keeps playing this effect. Any
                // other value switches to that effect at frame 0.
                if (EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum] == -2) SetEffectState(0);
                else if (EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum] != -1)
                    ChangeAnimNum(EffectData[CurrentEffectNum].UseNextEffectNum[CurrentEffectFrameNum]);
            }

            // From here on, the indices may belong to the effect just switched to, which now sits
            // at frame 0 with zero time.
            current = EffectData[CurrentEffectNum].UseTexNum[CurrentEffectFrameNum];
            usevertnum = EffectData[CurrentEffectNum].UseVertNum[CurrentEffectFrameNum];
            // Looping interpolation is always requested here, so the last frame blends back toward
            // frame 0.
            CurrentAlpha = GetCurrentAlpha(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[current].SetAlpha((int)CurrentAlpha);

            CurrentScale = GetCurretScale(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            EffectTex[current].SetScale(CurrentScale);

            // ATTACK_WEAPON effects with a target move BasePosition by one sixtieth of the unit
            // direction per Draw call, regardless of the elapsed time.
            if (EffectData[CurrentEffectNum].EffectType == EffectFrame.EFFECT_TYPE.ATTACK_WEAPON && IsAttack == true)
            {
                PlusPosition(AttackVecPosition.X / 60, AttackVecPosition.Y / 60, AttackVecPosition.Z /60);
            }
            
            CurrentPosition = GetCurrentPosition(CurrentEffectNum, CurrentEffectFrameNum, CurrentEffectTime, true);
            // Drawn position is BasePosition plus the interpolated offset; for example, base (10,
            // 0, 0) with offset (0, 2, 0) draws at (10, 2, 0).
            EffectTex[current].ChangePosition(BasePosition.X + CurrentPosition.X, BasePosition.Y + CurrentPosition.Y, BasePosition.Z + CurrentPosition.Z);

            // Selects the cell of this texture given by the frame's UseVertNum.
            EffectTex[current].ChangeUseVertexNum(usevertnum);

            EffectTex[current].Draw(true);
            return CurrentEffectFrameNum;
        }

        //開始位置設定
        public void SetPosition(float x, float y,float z)
        {
            // Replaces the base; each frame's offsets stay relative to it.
            BasePosition.X = x;
            BasePosition.Y = y;
            BasePosition.Z = z;
        }

        /// <summary>
        /// Moves the base by a delta; Draw uses this for attack motion.
        /// </summary>
        public void PlusPosition(float dx, float dy, float dz)
        {
            BasePosition.X += dx;
            BasePosition.Y += dy;
            BasePosition.Z += dz;
        }

        //メインデータのエフェクトデータ読み込み
        public void SetEffectData(int effectnum)
        {
            // Reads one effect from SR, so it works only while the loading constructor has SR
            // open, and only in the order SaveData writes. The slot at effectnum must already
            // exist; it is replaced by a new EffectFrame.
            EffectData[effectnum] = new EffectFrame();
            EffectData[effectnum].EffectName = SR.ReadLine();
            EffectData[effectnum].EffectType = (EffectFrame.EFFECT_TYPE)int.Parse(SR.ReadLine());
            EffectData[effectnum].NumFrame = int.Parse(SR.ReadLine());

            EffectData[effectnum].UseTexNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseVertNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseFrameTime = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseAlpha = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseScale = new float[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UseNextEffectNum = new int[EffectData[effectnum].NumFrame];
            EffectData[effectnum].UsePosition = new Vector3[EffectData[effectnum].NumFrame];

            for (int i = 0; i < EffectData[effectnum].NumFrame; i++)
            {
                EffectData[effectnum].UseTexNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseVertNum[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseFrameTime[i] = float.Parse(SR.ReadLine());
                EffectData[effectnum].UseAlpha[i] = int.Parse(SR.ReadLine());
                EffectData[effectnum].UseScale[i] = float.Parse(SR.ReadLine());
                EffectData[effectnum].UseNextEffectNum[i] = int.Parse(SR.ReadLine());
                // The position line must hold three space-separated numbers; with fewer, indexing
                // tmpstr throws.
                string[] tmpstr = SR.ReadLine().Split(' ');
                EffectData[effectnum].UsePosition[i].X = float.Parse(tmpstr[0]);
                EffectData[effectnum].UsePosition[i].Y = float.Parse(tmpstr[1]);
                EffectData[effectnum].UsePosition[i].Z = float.Parse(tmpstr[2]);
            }
        }

        //ビルボードの数を取得
        public int GetNumTex()
        {
            return EffectTex.Length;
        }

        //エフェクトの数を取得
        public int GetNumEffect()
        {
            return EffectData.Count;
        }

        //エフェクトのタイプ取得
        public EffectFrame.EFFECT_TYPE GetEffectType(int num)
        {
            return EffectData[num].EffectType;
        }

        //エフェクトが使うフレーム数を確認
        public int GetUseFrameNum(int num)
        {
            return EffectData[num].NumFrame;
        }

        //エフェクトアニメーションの名前を設定
        public void SetEffectName(int num, string name)
        {
            EffectData[num].EffectName = name;
        }

        //エフェクトアニメーションの名前を確認
        public string GetEffectName(int num)
        {
            return EffectData[num].EffectName;
        }

        //エフェクトが使うテクスチャ番号を確認
        public int GetUseTexNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseTexNum[framenum];
        }

        //テクスチャが持つ頂点の番号を確認
        public int GetUseVertNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseVertNum[framenum];
        }

        //フレームの時間取得
        public float GetUseFrameTime(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseFrameTime[framenum];
        }

        //エフェクトの透過度取得
        public int GetUseAlpha(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseAlpha[framenum];
        }

        //エフェクトの大きさ取得
        public float GetUseScale(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseScale[framenum];
        }

        //エフェクトの終わった次へのエフェクト番号取得
        public int GetUseNextEffectNum(int effectnum, int framenum)
        {
            return EffectData[effectnum].UseNextEffectNum[framenum];
        }

        //エフェクトの位置取得
        public float GetUsePosition(int effectnum, int framenum, int xyz)
        {
            // 0, 1 and 2 select X, Y and Z. Any other value returns -1, which cannot be told apart
            // from a stored -1.
            switch (xyz)
            {
                case 0:
                    return EffectData[effectnum].UsePosition[framenum].X;
                case 1:
                    return EffectData[effectnum].UsePosition[framenum].Y;
                case 2:
                    return EffectData[effectnum].UsePosition[framenum].Z;
                default:
                    return -1;
            }
            
        }

        //エフェクトの位置を入れ替え
        public void ChangeEffectPosition(int num1, int num2)
        {
            // This is not a swap. The element at the larger index moves to the smaller index, and
            // everything between shifts up by one; the argument order does not matter. Example:
            // [A, B, C, D] with (1, 3) becomes [A, D, B, C]. Codes in UseNextEffectNum are not
            // renumbered, so they may then point at different effects.
            EffectFrame tmp = null;
            if (num1 < num2)
            {
                tmp = EffectData[num2];
                EffectData.Remove(tmp);
                EffectData.Insert(num1, tmp);
            }
            else
            {
                tmp = EffectData[num1];
                EffectData.Remove(tmp);
                EffectData.Insert(num2, tmp);
            }
        }

        //エフェクトファイルの削除
        public void DeleteEffectData(int num)
        {
            // Playback is reset to effect 0, frame 0 first, so the current indices do not refer to
            // the removed slot or a shifted one. Next-effect codes in other effects are not
            // renumbered.
            CurrentEffectFrameNum = 0;
            CurrentEffectNum = 0;
            CurrentEffectTime = 0;
            EffectData.RemoveAt(num);

        }
        //消放処理

        public void Dispose()
        {
           
        }


        #region エフェクトアニメーションデータ
        /// <summary>
        /// One effect stored as parallel arrays indexed by frame. NumFrame is the count that Draw,
        /// SaveData and the getters rely on, and every array must have at least that many entries.
        /// </summary>
        public class EffectFrame : IDisposable
        {
            //エフェクトアニメーションの名前
            public string EffectName = "";

            #region アニメーションに使う変数
            //フレーム数
            public int NumFrame = 0;

            //エフェクトのタイプ
            public enum EFFECT_TYPE
            {
                /// <summary>
                /// Saved to main.dat as the implicit integers 0, 1 and 2, so reordering these
                /// members changes the meaning of stored files.
                /// </summary>
                NORMAL,             //通常
                ATTACK_WEAPON,      //武器に向かって飛ぶ 
                AFTERHIT,           //被弾時
            }
            public EFFECT_TYPE EffectType = EFFECT_TYPE.NORMAL;

            //テクスチャの番号
            public int[] UseTexNum = null;
            //表示するテクスチャの番号
            public int[] UseVertNum = null;
            //フレーム表示時間
            public float[] UseFrameTime = null;
            //繊維することに透過度
            public int[] UseAlpha = null;
            //見た目の位置
            public Vector3[] UsePosition = null;
            //繊維することの見た目の大きさ
            public float[] UseScale = null;
            //繊維することの直後のテクスチャ
            public int[] UseNextEffectNum = null;
            #endregion コンストラクタ///
            /// <summary>
            /// Starts with zero frames and empty, non-null arrays.
            /// </summary>
            public EffectFrame()
            {
                NumFrame = 0;

                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UseAlpha = new int[0];
                UsePosition = new Microsoft.DirectX.Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }

            //フレームのデータを入力
            public void SetData(int framenum, int texnum, int vertneum, float time, Vector3 positon, float scale)
            {
                // Writes one existing frame slot, so the arrays must already be longer than
                // framenum. Alpha and the next-effect code are not set here.
                UseTexNum[framenum] = texnum;
                UseVertNum[framenum] = vertneum;
                UseFrameTime[framenum] = time;
                UsePosition[framenum] = positon;
                UseScale[framenum] = scale;
            }

            //Nullの配列を作る
            public void MakeEmptyFrameData()
            {
                // Resets the name and arrays but leaves NumFrame unchanged; a newly constructed
                // frame has NumFrame 0.
                EffectName = "NoName";

                UseTexNum = new int[0];
                UseVertNum = new int[0];
                UseFrameTime = new float[0];
                UsePosition = new Microsoft.DirectX.Vector3[0];
                UseScale = new float[0];
                UseNextEffectNum = new int[0];
            }

            //消放処理

            public void End()
            {
                UseTexNum.Initialize();
                UseVertNum.Initialize();
                UseFrameTime.Initialize(); 
            }

            public void Dispose()
            {
            }
        }
        #endregion
    }
}
