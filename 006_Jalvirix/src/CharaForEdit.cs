/*
 * Editable character data: it loads the same main.dat layout and billboard textures as Character,
 * or starts empty, and then lets an editor add and remove textures, animations and frames and
 * change per-frame values. Each accessor reads or writes the protected AnimData and CharaTex
 * arrays of the base class directly, so every animation and frame index passed in must already be
 * in range. Removing a texture or an animation shifts the later entries down one place and
 * renumbers the stored references to them. Save writes main.dat into the source folder, then
 * copies every file at that folder's top level into the destination folder.
 */
using System;
using System.IO;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;

namespace Jalvirix
{
    /// <summary>
    /// Both constructors run the protected parameterless base constructor, which sets nothing, so
    /// each one fills CharaTex and AnimData itself; CharaInst has a matching constructor so
    /// instances can draw this data.
    /// </summary>
    public class CharaForEdit : Character
    {
        //セーブ用
        public string DataPath = "";

        //ファイルから読み込む
        public CharaForEdit(string path)
        {
            // The folder the data came from; Save takes its source and destination folders as
            // arguments instead.
            DataPath = path;
            // This duplicates the base loader.
            SR = new StreamReader(path + "/main.dat", System.Text.Encoding.GetEncoding("shift_jis"));
            // The first line is the texture count, and texture i is loaded from i.png in the same
            // folder, so the images must be numbered 0 to count-1 with no gaps.
            int numtex = int.Parse(SR.ReadLine());
            int numanim;

            // Only the value 1 marks effect data; Save writes 1 or -1, and any other number also
            // gives false. The flag chooses the cell grid cut from every texture below.
            if (1 == int.Parse(SR.ReadLine()))
                IsEffectBillboard = true;
            else
                IsEffectBillboard = false;

            //テクスチャデータは、引数の通りに
            CharaTex = new BillBoard[numtex];
            int sx;
            int sy;

            for (int i = 0; i < numtex; i++)
            {
                if (!IsEffectBillboard)
                {
                    // A normal texture is cut into a 4 by 4 grid of 128-pixel cells numbered row
                    // by row: sx=2, sy=1 gives cell 2+1*4=6 starting at pixel (256,128).
                    CharaTex[i] = new BillBoard(path + "/" + i.ToString() + ".png", 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                    for (sy = 0; sy < 4; sy++)
                        for (sx = 0; sx < 4; sx++)
                            CharaTex[i].SetTexUV(sx + sy * 4, 128 * sx, 128 * sy, 128, 128);
                }
                else
                {
                    // An effect texture is cut into 8 by 8 cells of 64 pixels, numbered the same
                    // way from 0 to 63: sx=3, sy=2 gives cell 3+2*8=19 at pixel (192,128).
                    CharaTex[i] = new BillBoard(path + "/" + i.ToString() + ".png", 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                    //エフェクトテクスチャ専用
                    //横に8/縦8

                    for (sy = 0; sy < 8; sy++)
                        for (sx = 0; sx < 8; sx++)
                            CharaTex[i].SetTexUV(sx + sy * 8, 64 * sx, 64 * sy, 64, 64);
                }
            }
            // The animation count follows the texture lines; SetAnimData(i) reads each animation's
            // block from the shared reader SR, so it must run before SR is closed.
            numanim = int.Parse(SR.ReadLine());
            AnimData = new CharaAnimData[numanim];
            for (int i = 0; i < numanim; i++)
            {
                SetAnimData(i);
            }
            // Reading stops after the last animation block, so any trailing line, such as the
            // effect marker Save writes, is left unread.
            SR.Close();
            SR.Dispose();
        }

        //tempで空のキャラクターデータを作成する
        public CharaForEdit(string emptypath, bool temp)
        {
            // Empty editor data: no textures and one animation with a single default frame, so the
            // frame accessors have something to index. The bool only selects this overload.
            DataPath = emptypath;
            CharaTex = new BillBoard[0];
            AnimData = new CharaAnimData[1];
            AnimData[0] = new CharaAnimData();
            AnimData[0].AddFrame();

        }


        //-----------------------テクスチャ関連のメソッド--------------------------------------//
        //テクスチャを追加する
        public void AddTexture(string path, bool iseffect)
        {
            int tempnum = GetNumTex();
            // The array grows by one: references are copied into a new array one longer, and the
            // new billboard takes the last slot, so with 3 textures it becomes index 3.
            BillBoard[] temp = CharaTex;
            CharaTex = new BillBoard[temp.Length + 1];
            for (int i = 0; i < temp.Length; i++)
                CharaTex[i] = temp[i];

            int sx;
            int sy;

            // The grid comes from the iseffect argument, not from IsEffectBillboard, so either
            // kind can be added to any character; the cells match the loader's 4x4 of 128 pixels
            // and 8x8 of 64 pixels.
            if (!iseffect)
            {
                CharaTex[temp.Length] = new BillBoard(path, 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                for (sy = 0; sy < 4; sy++)
                    for (sx = 0; sx < 4; sx++)
                        CharaTex[temp.Length].SetTexUV(sx + sy * 4, 128 * sx, 128 * sy, 128, 128);
            }
            else
            {
                CharaTex[temp.Length] = new BillBoard(path, 1024, 64, 0, 0.26f, 0, 0.5f, 0.5f, false, true);

                //エフェクトテクスチャ専用
                //横に8/縦8

                for (sy = 0; sy < 8; sy++)
                    for (sx = 0; sx < 8; sx++)
                        CharaTex[temp.Length].SetTexUV(sx + sy * 8, 64 * sx, 64 * sy, 64, 64);
            }
        }

        //テクスチャをデリートする
        public void DeleteTexture(int num)
        {
            BillBoard[] temp = CharaTex;
            // The new array is one shorter, so at least one texture must exist; with none the size
            // would be -1.
            CharaTex = new BillBoard[CharaTex.Length - 1];
            int temp2 = 0;
            // With a single texture, that texture is ended and the array becomes empty, whatever
            // num was given.
            if (temp.Length == 1)
            {
                temp[0].End();
                CharaTex = new BillBoard[0];
            }
            else
            {
                // temp2 is the read position in the old array: it equals i until i reaches num,
                // then runs one ahead to skip the removed entry. With 4 textures and num 1 the
                // result holds old 0, 2 and 3.
                for (int i = 0; i < temp.Length - 1; i++)
                {
                    if (i == num)
                    {
                        temp[num].End();
                        // Frames that point to later textures are renumbered after the loop.
                        CharaTex[i] = temp[temp2 + 1];
                        // Moves past both the removed slot and the one just copied.
                        temp2 = temp2 + 2;
                    }
                    else
                    {
                        CharaTex[i] = temp[temp2];
                        temp2 = temp2 + 1;
                    }
                }
            }
            // Example with num 1: a frame using texture 3 now uses 2, and one using 2 now uses 1;
            // frames using 1 or -1 keep their number.
            for (int a = 0; a < AnimData.Length; a++)
                for (int f = 0; f < AnimData[a].GetNumFrame(); f++)
                    if (AnimData[a].UseTexNum[f] > num)
                        AnimData[a].UseTexNum[f] = AnimData[a].UseTexNum[f] - 1;
        }

        //-----------------------ゲッターセッターメソッド群------------------------------------//
        public string GetAnimName(int aninum)
        {
            return AnimData[aninum].AnimName;
        }

        //テクスチャナンバーをセットする
        public void SetTexNum(int animnum, int framenum, int texnum)
        {
            // The setters and getters below index the per-frame lists directly; they never add
            // frames, so framenum must be below the animation's frame count.
            AnimData[animnum].UseTexNum[framenum] = texnum;
        }

        //バーテックスナンバーをセットする
        public void SetVertexNum(int animnum, int framenum, int vertnum)
        {
            AnimData[animnum].UseVertexNum[framenum] = vertnum;
        }

        //フレームフラグをセットする
        public void SetFlagNum(int animnum, int framenum, int flagnum)
        {
            AnimData[animnum].UseFrameFlag[framenum] = flagnum;
        }

        //フレームフラグをゲットする
        public int GetFlagNum(int animnum, int framenum)
        {
            return AnimData[animnum].UseFrameFlag[framenum];
        }

        public int GetVertexNum(int animnum, int framenum)
        {
            return AnimData[animnum].UseVertexNum[framenum];
        }

        //特定のアニメーションのスピードを取得する
        public float GetSpeed(int animnum)
        {
            return AnimData[animnum].AnimSpeed;
        }

        //特定のアニメーションのスピードを設定する
        public void SetSpeed(int animnum, float time)
        {
            AnimData[animnum].AnimSpeed = time;
        }

        //現在のアニメーションの名前を指定する
        public void SetAnimName(int animnum, string name)
        {
            AnimData[animnum].AnimName = name;
        }

        //ビルボードのテクスチャナンバーを取得する
        public int GetNumTex()
        {
            // Same value as GetNumTexture.
            return CharaTex.Length;
        }


        //フレーム未アクセスのゲッター
        //特定のアニメーションのフレーム数を返す
        public int GetNumFrame(int animnum)
        {
            return AnimData[animnum].GetNumFrame();
        }

        //特定のアニメーションのスピードを取得する //GetSpeedと同じ
        public float GetAnimSpeed(int animnum)
        {
            return AnimData[animnum].AnimSpeed;
        }

        //特定のアニメーションのスピードを設定する //SetSpeedと同じ
        public void SetAnimSpeed(int animnum, float speed)
        {
            AnimData[animnum].AnimSpeed = speed;
        }

        //特定の位置のテクスチャナンバーを取得する
        public int GetTexNum(int animnum, int frame)
        {
            return AnimData[animnum].UseTexNum[frame];
        }

        //特定の位置のバーテックスナンバーを取得する
        public int GetVertNum(int animnum, int frame)
        {
            return AnimData[animnum].UseVertexNum[frame];
        }

        //特定のアルファ値を取得する
        public int GetAlpha(int animnum, int frame)
        {
            return AnimData[animnum].UseAlpha[frame];
        }
        //特定の大きさを取得する
        public float GetScale(int animnum, int frame)
        {
            return AnimData[animnum].UseScale[frame];
        }
        //特定のIsDestを取得する
        public bool GetIsDest(int animnum, int frame)
        {
            return AnimData[animnum].UseIsDest[frame];
        }

        //特定のアニメーションの次に参照されるアニメーションを取得する
        public int GetNextAnimNum(int animnum)
        {
            return AnimData[animnum].NextAnimNum;
        }

        //特定のアニメーションの次に参照されるアニメーションを設定する
        public void SetNextAnimNum(int animnum, int nextanimnum)
        {
            AnimData[animnum].NextAnimNum = nextanimnum;
        }

        //複数個の要素を同時にアクセス
        public void SetAnimData(int animnum, int[] texnum, int[] vertnum, int[] flagnum, int[] alpha, float[] scale, bool[] isdelst)
        {
            // The frame count is brought to texnum.Length, then the values are written from
            // index 0.
            int curframe = AnimData[animnum].GetNumFrame();
            // Example: 2 frames and arrays of length 4 add frames 2 and 3; 5 frames and length 3
            // delete frame 4 and then frame 3. Deleting from the end keeps the earlier indexes
            // valid.
            for (int i = curframe; i < texnum.Length; i++)
                AnimData[animnum].AddFrame();
            // DeleteFrame always keeps one frame, so an empty texnum still leaves one default
            // frame.
            for (int i = curframe - 1; i >= texnum.Length; i--)
                AnimData[animnum].DeleteFrame(i);

            // Every other array must be at least as long as texnum, because each is read at the
            // same index.
            for (int i = 0; i < texnum.Length; i++)
            {
                AnimData[animnum].UseTexNum[i] = texnum[i];
                AnimData[animnum].UseVertexNum[i] = vertnum[i];
                AnimData[animnum].UseFrameFlag[i] = flagnum[i];
                AnimData[animnum].UseAlpha[i] = alpha[i];
                AnimData[animnum].UseScale[i] = scale[i];
                AnimData[animnum].UseIsDest[i] = isdelst[i];
            }

        }

        //データを一つ追加する//テンポラリの意味
        public void AddAnimation()
        {
            // Appends an animation with one default frame and the CharaAnimData default name;
            // existing animations keep their indexes, so NextAnimNum links stay valid.
            CharaAnimData[] temp = AnimData;
            AnimData = new CharaAnimData[temp.Length + 1];
            for (int i = 0; i < temp.Length; i++)
                AnimData[i] = temp[i];
            CharaAnimData newtemp = new CharaAnimData();
            newtemp.AddFrame();
            AnimData[temp.Length] = newtemp;
        }

        //データを一つ追加する
        public void AddAnimation(string animname)
        {
            // Same as the overload above, but also sets the name.
            CharaAnimData[] temp = AnimData;
            AnimData = new CharaAnimData[temp.Length + 1];
            for (int i = 0; i < temp.Length; i++)
                AnimData[i] = temp[i];
            CharaAnimData newtemp = new CharaAnimData();
            newtemp.AddFrame();
            newtemp.AnimName = animname;
            AnimData[temp.Length] = newtemp;
        }

        //フレームを足す
        public void AddFrame(int animnum)
        {
            AnimData[animnum].AddFrame();
        }

        //フレームを削除する
        public void DeleteFrame(int animnum, int framenum)
        {
            // Ignored when the animation has only one frame, because CharaAnimData.DeleteFrame
            // keeps the last one.
            AnimData[animnum].DeleteFrame(framenum);
        }

        //アニメーションデータを削除する
        public void DeleteAnimData(int num)
        {
            CharaAnimData[] temp = AnimData;
            int temp2 = 0;
            // Later animations move down one place. NextAnimNum values that point past num are
            // moved down with them.
            AnimData = new CharaAnimData[temp.Length - 1];
            for (int i = 0; i < temp.Length; i++)
            {
                if (i != num)
                {
                    AnimData[temp2] = temp[i];
                    // Example: deleting 1 from four animations puts old 0, 2 and 3 at 0, 1 and 2,
                    // and a link to 3 becomes 2; links to 1 itself and -1 are left unchanged.
                    if (AnimData[temp2].NextAnimNum > num)
                        AnimData[temp2].NextAnimNum = AnimData[temp2].NextAnimNum - 1;
                    temp2 = temp2 + 1;
                }
            }
        }

        //エフェクトのためのゲッターセッター
        public bool IsEffectData()
        {
            return IsEffectBillboard;
        }

        //アニメーションの数を返す
        public int GetNumAnim()
        {
            return AnimData.Length;
        }

        //テクスチャの数を返す
        public int GetNumTexture()
        {
            return CharaTex.Length;
        }

        //アニメーション位置をチェンジだ
        public void ChangeAnimPosition(int num1, int num2)
        {
            // temp is the same array as AnimData, not a copy, so each write is visible through
            // temp. tmp therefore saves the first of the two entries before its slot is
            // overwritten: swapping 1 and 3 in [a,b,c,d] puts d in slot 1 and keeps b in tmp, and
            // slot 3 then gets tmp, giving [a,d,c,b].
            CharaAnimData[] temp = AnimData;
            CharaAnimData tmp = null;

            // NextAnimNum values are not changed, so links keep pointing at positions rather than
            // following the moved animations. When num1 equals num2 the array stays the same.
            for (int i = 0; i < temp.Length; i++)
            {
                if (i == num1)
                {
                    if (tmp == null)
                    {
                        tmp = temp[i];
                        AnimData[i] = temp[num2];
                    }
                    else
                        AnimData[i] = tmp;
                }
                else if (i == num2)
                {
                    if (tmp == null)
                    {
                        tmp = temp[i];
                        AnimData[i] = temp[num1];
                    }
                    else
                        AnimData[i] = tmp;
                }
                else
                    AnimData[i] = temp[i];
            }
        }


        //データをセーブする
        public void Save(string fromdatapath, string todatapath)
        {
            // Writes the layout the constructors read: texture count, effect flag, animation
            // count, then per animation its name, speed, next number and frame count, followed by
            // six lines per frame.
            if (File.Exists(fromdatapath + "/main.dat"))
                File.Delete(fromdatapath + "/main.dat");
            StreamWriter WF = new StreamWriter(fromdatapath + "/main.dat", false, System.Text.Encoding.GetEncoding("shift_jis"));

            //ビルボードラインアレイ
            WF.WriteLine(CharaTex.Length);
            if (IsEffectBillboard)
                WF.WriteLine("1");
            else
                WF.WriteLine("-1");
            //アニメーションデータラインアレイ
            WF.WriteLine(AnimData.Length);
            for (int i = 0; i < AnimData.Length; i++)
            {
                WF.WriteLine(AnimData[i].AnimName);
                WF.WriteLine(AnimData[i].AnimSpeed);
                WF.WriteLine(AnimData[i].NextAnimNum);
                int numframe = AnimData[i].GetNumFrame();
                WF.WriteLine(numframe.ToString());
                for (int j = 0; j < numframe; j++)
                {
                    WF.WriteLine(AnimData[i].UseTexNum[j].ToString());
                    WF.WriteLine(AnimData[i].UseVertexNum[j].ToString());
                    WF.WriteLine(AnimData[i].UseFrameFlag[j].ToString());
                    WF.WriteLine(AnimData[i].UseAlpha[j].ToString());
                    WF.WriteLine(AnimData[i].UseScale[j].ToString());
                    // Written in lower case because the loader sets the flag only when a line
                    // equals "true" exactly.
                    if (AnimData[i].UseIsDest[j])
                        WF.WriteLine("true");
                    else
                        WF.WriteLine("false");
                }
            }
            //エフェクトデータは今回は保存しない
            if (EffectData != null)
                WF.WriteLine("effect");
            else
                WF.WriteLine("none");
            // Closed before copying so the finished main.dat is on disk when it is copied.
            WF.Close();
            WF.Dispose();


            // Only files already present in fromdatapath are copied, namely the new main.dat and
            // whatever images sit there; Save itself writes no images.
            string[] flist = Directory.GetFiles(fromdatapath);
            for (int i = 0; i < flist.Length; i++)
            {
                // Subfolders are not copied, and existing files in the destination are overwritten.
                System.IO.File.Copy(flist[i], Path.Combine(todatapath, Path.GetFileName(flist[i])), true);
            }
        }
    }
}
