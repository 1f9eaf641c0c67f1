/*
 * Holds a 60-frame effect animation as twelve keyframe tracks and bakes them into per-frame
 * transforms and values. Each EffectKey keeps its keys sorted by frame; the constructor seeds
 * every track with keys at frames 0 and 59, and LoadFile merges keys read from a text file.
 * SetMatrixFromKey must run after key changes to refill the per-frame arrays, which
 * GetEffectMatrix blends between neighbouring frames, wrapping from frame 59 back to 0.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.DirectX;

namespace Jalvirix
{
    public class ModelEffect
    {
        /// <summary>
        /// KeyNum and Key are parallel lists kept in ascending frame order with no repeated frame.
        /// </summary>
        public class EffectKey
        {
            //キーとフレーム数が入ります
            public List<int> KeyNum;
            public List<float> Key;

            public EffectKey()
            {
                KeyNum = new List<int>();
                Key = new List<float>();
            }

            public void AddKeyData(int num, float data)
            {
                // With frames 0 and 59, adding frame 30 inserts before 59, giving 0, 30, 59;
                // adding 30 again only replaces its value, and a frame above every key is
                // appended.
                if (Key.Count == 0)
                {
                    KeyNum.Add(num);
                    Key.Add(data);
                    return;
                }

                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (KeyNum[i] == num)
                    {
                        Key[i] = data;
                        return;
                    }
                    if (num < KeyNum[i])
                    {
                        Key.Insert(i, data);
                        KeyNum.Insert(i, num);
                        return;
                    }
                }
                KeyNum.Add(num);
                Key.Add(data);
                return;
            }

            public void DeleteKeyData(int num)
            {
                //一応始点 終点にキーを置きたくないので
                if (num == 0 || num == 59) return;

                // Frames are unique, so at most one entry is removed.
                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (KeyNum[i] == num)
                    {
                        KeyNum.RemoveAt(i); Key.RemoveAt(i);
                    }
                }
            }

            public bool IsTrueKey(int num, ref float data)
            {
                // Exact-frame lookup: sets data and returns true only when a key sits on that
                // frame, leaving data unchanged otherwise.
                for (int i = 0; i < KeyNum.Count; i++)
                {
                    if (num == KeyNum[i])
                    {
                        data = Key[i];
                        return true;
                    }
                }
                return false;
            }
        }

        public float EffectSpeed = 0f;
        /// <summary>
        /// Baked per-frame values, 60 entries each, refilled by SetMatrixFromKey.
        /// </summary>
        public Quaternion[] RotaKey;
        public Matrix[] TransKey;
        public Matrix[] ScaleKey;
        public float[] AlphaKey;
        public int[] TexNum;
        public int[] IsDest;

        public EffectKey[] Key = null;

        public ModelEffect()
        {
            // Twelve tracks addressed by CO_CONST indices; the first three start at 1.0, the next
            // six at 0.0, and the ALPHA, TEXNUM and ISDEST tracks get their own defaults. Keys on
            // frames 0 and 59 stay present, since DeleteKeyData refuses those frames and adding
            // only replaces values.
            Key = new EffectKey[12];
            for (int i = 0; i < 12; i++)
            {
                Key[i] = new EffectKey();
            }
            for (int i = 0; i < 3; i++)
            {
                Key[i].AddKeyData(0, 1.0f);
                Key[i].AddKeyData(59, 1.0f);
            }
            for (int i = 3; i < 9; i++)
            {
                Key[i].AddKeyData(0, 0.0f);
                Key[i].AddKeyData(59, 0.0f);
            }
            Key[CO_CONST.ALPHA].AddKeyData(0, 255f);
            Key[CO_CONST.ALPHA].AddKeyData(59, 255f);
            Key[CO_CONST.TEXNUM].AddKeyData(0, 0);
            Key[CO_CONST.TEXNUM].AddKeyData(59, 0);
            Key[CO_CONST.ISDEST].AddKeyData(0, 0);
            Key[CO_CONST.ISDEST].AddKeyData(59, 0);

            // The baked arrays must exist before SetMatrixFromKey fills them.
            RotaKey = new Quaternion[60];
            TransKey = new Matrix[60];
            ScaleKey = new Matrix[60];
            AlphaKey = new float[60];
            TexNum = new int[60];
            IsDest = new int[60];

            SetMatrixFromKey();
        }

        public void LoadFile(string path)
        {
            // The file holds, for each of the 12 tracks in order, a count line followed by that
            // many "frame value" lines split on one space. Keys merge through AddKeyData, so
            // defaults remain unless the file gives the same frame; one more line is read and
            // discarded at the end.
            FileInfo fi = new FileInfo(path);
            StreamReader sr = fi.OpenText();

            string buff = "";
            string[] charset;

            int num=0;
            for (int i = 0; i < 12; i++)
            {
                num = int.Parse(sr.ReadLine());
                for (int j = 0; j < num; j++)
                {
                    buff = sr.ReadLine();
                    charset = buff.Split(' ');
                    Key[i].AddKeyData(int.Parse(charset[0]), float.Parse(charset[1]));
                }
            }
            sr.ReadLine();
            sr.Close();
            sr.Dispose();

            SetMatrixFromKey();
        }

        public void WriteFile(string path)
        {

            // Writes the count-then-pairs layout that LoadFile reads, in Shift_JIS, overwriting
            // any existing file.
            StreamWriter sw = new StreamWriter(path, false, System.Text.Encoding.GetEncoding("shift_jis"));
            for (int i = 0; i < 12; i++)
            {
                sw.WriteLine(Key[i].KeyNum.Count);
                for (int j = 0; j < Key[i].KeyNum.Count; j++)
                {
                    sw.WriteLine(Key[i].KeyNum[j].ToString() + " " + Key[i].Key[j].ToString());
                }
            }
            sw.Close();
            sw.Dispose();

        }

        public void SetMatrixFromKey()
        {
            // Each track's value for every frame 0 to 59; key frames must lie in that range.
            float[,] MakeKey = new float[12, 60];
            int num = 0; int frame = 0; float accum = 0;

            // Tracks 0 to 9 are linear between neighbouring keys: keys (0, 0) and (10, 5) give a
            // step of 0.5 and fill frames 0 to 10 with 0, 0.5, ..., 5, a shared end frame being
            // written twice with the same value.
            for (int i = 0; i < 10; i++)
            {
                num = Key[i].Key.Count;
                for (int j = 0; j < num - 1; j++)
                {
                    frame = Key[i].KeyNum[j + 1] - Key[i].KeyNum[j];
                    accum = (Key[i].Key[j + 1] - Key[i].Key[j]) / frame;
                    for (int k = 0; k < frame + 1; k++)
                    {
                        MakeKey[i, Key[i].KeyNum[j] + k] = Key[i].Key[j] + accum * k;
                    }
                }
            }
            // Tracks 10 and 11 hold each key's value until the next key: keys (0, 2), (30, 5),
            // (59, 5) give 2 on frames 0 to 29 and 5 on 30 to 59.
            for (int i = 10; i < 12; i++)
            {
                num = Key[i].Key.Count;
                for (int j = 0; j < num; j++)
                {
                    if (j == num - 1)
                    {
                        MakeKey[i, Key[i].KeyNum[j]] = Key[i].Key[j]; break;
                    }
                    frame = Key[i].KeyNum[j + 1] - Key[i].KeyNum[j];
                    for (int k = 0; k <= frame; k++)
                    {
                        MakeKey[i, Key[i].KeyNum[j] + k] = Key[i].Key[j];
                    }
                }
            }

            // Yaw, pitch and roll tracks become a quaternion, the size tracks a scaling matrix and
            // the position tracks a translation; the last two tracks are truncated to int, so 2.9
            // becomes 2.
            for (int i = 0; i < 60; i++)
            {
                RotaKey[i] = Quaternion.RotationYawPitchRoll(MakeKey[CO_CONST.ROTATE_YAW, i], MakeKey[CO_CONST.ROTATE_PITCH, i],
                    MakeKey[CO_CONST.ROTATE_ROLL, i]);
                ScaleKey[i] = Matrix.Scaling(MakeKey[CO_CONST.SIZE_X, i], MakeKey[CO_CONST.SIZE_Y, i], MakeKey[CO_CONST.SIZE_Z, i]);
                TransKey[i] = Matrix.Translation(MakeKey[CO_CONST.POSI_X, i], MakeKey[CO_CONST.POSI_Y, i], MakeKey[CO_CONST.POSI_Z, i]);
                AlphaKey[i] = MakeKey[CO_CONST.ALPHA, i];
                TexNum[i] = (int)MakeKey[CO_CONST.TEXNUM, i];
                IsDest[i] = (int)MakeKey[CO_CONST.ISDEST, i];
            }
        }

        public Matrix GetEffectMatrix(int frame, float time)
        {
            // frame is 0 to 59 and time the fraction toward the next frame: frame 10 with time
            // 0.25 passes weights 0.75 and 0.25 for frames 10 and 11 to
            // GV.P_Graphic.MatrixMultipltWithFloat and adds the results, while rotation uses
            // Quaternion.Slerp.
            Matrix mat = Matrix.Identity;
            Matrix trans; Matrix rota; Matrix scale; Quaternion tempQuate;

            if (frame != 59)
            {
                trans = GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame], 1 - time) +
                        GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame + 1], time);
                scale = GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame], 1 - time) +
                        GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame + 1], time);
                tempQuate = Quaternion.Slerp(RotaKey[frame], RotaKey[frame + 1], time);
            }
            else
            {
                // Frame 59 blends toward frame 0, so the effect loops.
                trans = GV.P_Graphic.MatrixMultipltWithFloat(TransKey[frame], 1 - time) +
                        GV.P_Graphic.MatrixMultipltWithFloat(TransKey[0], time);
                scale = GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[frame], 1 - time) +
                        GV.P_Graphic.MatrixMultipltWithFloat(ScaleKey[0], time);
                tempQuate = Quaternion.Slerp(RotaKey[frame], RotaKey[0], time);
            }
            rota = Matrix.RotationQuaternion(tempQuate);

            // Scale, then rotation, then translation, in DirectX's row-vector order.
            mat = Matrix.Multiply(scale, rota);
            mat = Matrix.Multiply(mat, trans);

            return mat;
        }

    }
}
