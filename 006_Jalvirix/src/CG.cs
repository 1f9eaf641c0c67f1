/*
 * Converts a brace-structured text model file into the program's own text formats, reading it one
 * line at a time, and builds an output folder. All parsing goes through one shared line reader.
 * GetNextLineCharSet keeps the previous, current and next lines as token arrays in static fields.
 * The nested loaders (FRAMEDATA, MESHDATA, TRANSFORMATIONMATRIX and SkinWeightsBeforeCalc) each
 * take lines from it and leave CharSet on the first line they did not use. OpenFile or
 * OpenFileForAnimation must run before any reading or writing, and CloseFile after it. The loaders
 * collect frames, mesh lines and skin weights in static fields, which the Write methods later emit
 * through the shared Writer.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectInput;
using System.Windows.Forms;
using Microsoft.DirectX.DirectSound;
using System.Runtime.InteropServices;
using System.IO;
using System.Text;
using System.Collections.Generic;

namespace Jalvirix
{
    /// <summary>
    /// All members are static, so only one file can be converted at a time, and the nested classes
    /// read and write these same fields.
    /// </summary>
    public class CG
    {
        /// <summary>
        /// NextCharSet, CharSet and BeforeCharSet hold the next, current and previous lines as
        /// token arrays; each GetNextLineCharSet call shifts them by one line.
        /// </summary>
        public static string[] NextCharSet = null;
        public static string[] CharSet = null;
        public static string[] BeforeCharSet = null;
        /// <summary>
        /// Raw text of the line in CharSet; the loaders store this text as it is, so output lines
        /// keep their original spacing.
        /// </summary>
        public static string tempString = "";
        /// <summary>
        /// Raw text of the line in NextCharSet; it becomes null when the reader reaches the end of
        /// the file.
        /// </summary>
        public static string nextTempString = "";
        /// <summary>
        /// Shared by every reading and writing method, including those of the nested classes;
        /// OpenFile and OpenFileForAnimation set both.
        /// </summary>
        public static StreamReader Reader = null;
        public static StreamWriter Writer = null;
        /// <summary>
        /// Allocated with 50 slots by OpenFile and cleared by CloseFile.
        /// </summary>
        public static string[] TagType = null;
        /// <summary>
        /// Gets one raw text line per SkinWeights block, in mesh order, taken from the line after
        /// the weights; an empty block adds an empty string, so positions stay aligned with
        /// SWeightsBefore.
        /// </summary>
        public static List<string> SkinWeight_OffsetMat = null;
        /// <summary>
        /// Indexed by the order of SkinWeights blocks in the mesh; slots of blocks with zero
        /// vertices stay null. It must be allocated before MESHDATA.Load runs.
        /// </summary>
        public static SkinWeightsBeforeCalc[] SWeightsBefore = null;
        public static List<string> FrameName = null;//FrameというTagの名前を記録
        public static bool IsAnim = false;//Animationの中にあるかどうか
        public static bool IsSkinnedMesh = false;//MESHの内部にはSkinWeightがあるか？
        public static int numMesh = 0;
        public static List<string> SkinWeightsName = null;
        public static string MeshFrameName = "";
        public static List<string> AnimationName = null;
        public static List<string> FrameType = null;
        public static SkinWeightsAfterCalc SW = null;//計算後のスキンウェイト
        /// <summary>
        /// FRAMEDATA.Load stores each Mesh it meets here rather than in its own meshdata field, so
        /// a later mesh replaces an earlier one.
        /// </summary>
        public static MESHDATA MeshData = null;
        /// <summary>
        /// Each entry holds 60 per-frame samples per channel, filled by CalcAndWriteAnimData.
        /// </summary>
        public static KeyData[] Key;//アニメーションキー  Keyの添え字が0から始まるので、1から始まる配列を作りたいときは1多く作らなければならない
        /// <summary>
        /// Both this array and FrameNumber are sized to SWeightsBefore.Length by SetAnimNumber.
        /// </summary>
        public static int[] AnimationNumber = null;
        public static int[] FrameNumber = null;
        public static int numDisableSkinWeights = 0;//情報がないSkinWeightsをMeshに含めた数

        //ファイルを開くプログラム
        public static void OpenFile(string readpath,string writepath)
        {
            FileInfo finfo = new FileInfo(readpath);
            Reader = finfo.OpenText();
            // The output is encoded as Shift_JIS, and false truncates any existing file at
            // writepath.
            Writer = new StreamWriter(writepath, false, Encoding.GetEncoding("shift_jis"));
            TagType = new string[50];
        }

        //1行読み込み、半角スペースで文字列を区切って返してくれる
        //ReadLineメソッド・・・改行文字\nまで1行ごと読んでくれる。Windowsでは、\r\nがある。
        //途中のスペースもすべて認識してくれるので、整理するプログラムを作る
        public static void GetNextLineCharSet(string bunkatumoji)
        {
            // The old current line becomes the previous one, and the read-ahead line becomes
            // current.
            BeforeCharSet = CharSet;
            CharSet = NextCharSet;
            tempString = nextTempString;
            // Refills the read-ahead slot from the reader.
            Bunkatu(bunkatumoji);
            // CharSet is null on the first call after opening, because NextCharSet starts null, so
            // a second shift makes the file's first line current. At the end of the file CharSet
            // stays null.
            if (CharSet == null)
            {
                CharSet = NextCharSet;
                tempString = nextTempString;
                Bunkatu(bunkatumoji);
            }
        }
        /// <summary>
        /// Reads the next line into nextTempString and its tokens into NextCharSet, skipping at
        /// most two lines that are empty or a single space.
        /// </summary>
        private static void Bunkatu(string bunkatumoji)
        {
            nextTempString = Reader.ReadLine();
            if (nextTempString == null)
            {
                NextCharSet = null;
            }
            else
            {
                // Only two more reads are tried; a third blank line in a row is tokenised as it
                // is.
                if (nextTempString == "" || nextTempString == " ")
                {
                    nextTempString = Reader.ReadLine();
                    if (nextTempString == "" || nextTempString == " ")
                    {
                        nextTempString = Reader.ReadLine();
                        if (nextTempString == null)
                        {
                            NextCharSet = null;
                            return;
                        }
                    }
                    if (nextTempString == null)
                    {
                        NextCharSet = null;
                        return;
                    }
                    
                }

                // Separators are turned into '@' before splitting, so a literal '@' in the line
                // also splits it. For example, "  Frame abc" becomes ["", "", "Frame", "abc"].
                string sa = nextTempString.Replace(bunkatumoji, "@");
                NextCharSet = sa.Split('@');//\r\nがくっついているときに問題
            
                //スペースのある文字列を取り除くプログラム  たまに2個にスペースが増えるため、エラーが出る
                while (NextCharSet[0] == "@" || NextCharSet[0] == "" || NextCharSet[0] == " ")
                {
                    // A line made only of separators ends as a one-element array holding an empty
                    // string, not as an empty array.
                    if (NextCharSet.GetLength(0) == 1)
                        return;
                    List<string> TempListString = new List<string>();
                    for (int i = 0; i < NextCharSet.GetLength(0) - 1; i++)
                    {
                        if (NextCharSet[i + 1] != " ")
                            TempListString.Add(NextCharSet[i + 1]);
                    }
                    NextCharSet = new string[TempListString.Count];
                    for (int i = 0; i < TempListString.Count;i++)
                    {
                        NextCharSet[i] = TempListString[i];
                    }
                }
            }
        }

        //指定した文字列の宣言がある場所まで飛ばす
        public static void SearchTag(string tagname)
        {
            // Advances until the first token of the current line equals tagname and leaves CharSet
            // on that line. There is no end-of-file stop, so the tag must appear later in the
            // file.
            while (true)
            {
                GetNextLineCharSet(" ");
                if (CharSet[0] == tagname)
                    return;
            }
        }

        //Tagを消去  しかし、Mesh内のSkinWeightだけは消さないこととする
        //つまり、SkinWeightをスキップするようにする BeforeCharSetは{を過ぎるまでしか読まないからSkinWeightの登録ができない
        public static void RemoveTag()
        {
            // Depth counter: only a two-token line ending in '{' opens a level, and only a
            // single-token '}' line closes one. Lines with more tokens, such as a brace followed
            // by a level number, are not counted.
            int KaisouNum = 0;
            while (true)
            {
                switch (CharSet.Length)
                {
                    case 1://Tag名は大文字でwordが入っている  フラグ=0がMeshの終わり
                        if (CharSet[0] == "}")
                            KaisouNum -= 1;
                        break;
                    case 2:
                        if (CharSet[1] == "{")
                            KaisouNum += 1;
                        break;
                }
                GetNextLineCharSet(" ");
                // Depth is checked after advancing, so CharSet ends on the line after the matching
                // '}'. If the starting line opens no block, the depth stays 0 and only that one
                // line is skipped.
                if (KaisouNum == 0)
                    return;
            }
        }

        //アニメーションで使用する配列の電分数を作る
        public static void SetAnimNumber()
        {
            // SWeightsBefore must already be allocated.
            AnimationNumber = new int[SWeightsBefore.Length];
            FrameNumber = new int[SWeightsBefore.Length];
        }

        //アニメーション用ファイルを開くプログラム
        public static void OpenFileForAnimation(string readpath, string writepath)
        {
            // Works like OpenFile, except that TagType is not allocated.
            FileInfo finfo = new FileInfo(readpath);
            Reader = finfo.OpenText();
            Writer = new StreamWriter(writepath, false, Encoding.GetEncoding("shift_jis"));
        }

        //ファイルを閉じる
        public static void CloseFile()
        {
            Reader.Close();
            Reader.Dispose();
            if (Writer != null)
            {
                Writer.Close();
                Writer.Dispose();
            }
            // Clearing the token window lets the first GetNextLineCharSet on the next file start
            // again from that file's first line. Writer is closed, but the field keeps its
            // reference.
            tempString = null;
            nextTempString = null;
            NextCharSet = null;
            CharSet = null;
            BeforeCharSet = null;
            TagType = null;
        }

        //16個の数字を返してほしい
        public static Matrix GetTransformMatrix()
        {
            // The matrix must sit on one line as 16 numbers, in row order M11 to M44. Extra tokens
            // are ignored, and float.Parse uses the current culture's decimal separator.
            GetNextLineCharSet(" ");
            Matrix mat;
            mat.M11 = float.Parse(CharSet[0]);
            mat.M12 = float.Parse(CharSet[1]);
            mat.M13 = float.Parse(CharSet[2]);
            mat.M14 = float.Parse(CharSet[3]);
            mat.M21 = float.Parse(CharSet[4]);
            mat.M22 = float.Parse(CharSet[5]);
            mat.M23 = float.Parse(CharSet[6]);
            mat.M24 = float.Parse(CharSet[7]);
            mat.M31 = float.Parse(CharSet[8]);
            mat.M32 = float.Parse(CharSet[9]);
            mat.M33 = float.Parse(CharSet[10]);
            mat.M34 = float.Parse(CharSet[11]);
            mat.M41 = float.Parse(CharSet[12]);
            mat.M42 = float.Parse(CharSet[13]);
            mat.M43 = float.Parse(CharSet[14]);
            mat.M44 = float.Parse(CharSet[15]);
            return mat;
        }

        /// <summary>
        /// Rebuilds the output folder from temporary files. tempfilepath is joined without a
        /// separator, so it must end with one; for example, 'tmp/' and numtempfile 3 copy
        /// 'tmp/temp3.tct' to model.tco.
        /// </summary>
        public static void LastDirectoryMakeFromXFile(string writepath, string tempfilepath, string texpath, int numtempfile)
        {
            int MotionNumber;//モーションファイルの数


            // Directory.Delete without recursion throws on a folder that is not empty, so
            // recursion is needed to clear an old output.
            if (Directory.Exists(writepath))
                Directory.Delete(writepath, true);//trueで空の場合は中身も削除されるっぽい
            Directory.CreateDirectory(writepath);//tempフォルダを参照して作る
            // No overwrite flag is needed, because the folder has just been recreated empty.
            File.Copy(tempfilepath + "temp" + numtempfile.ToString() + ".tct", writepath + "/model.tco");
            MotionNumber = 0;
            // Only a single motion file is looked for; when it exists, all.ad records AnimNum 1.
            if (File.Exists(tempfilepath + "temp2.tcm") == true)
            {
                MotionNumber = 1;
                File.Copy(tempfilepath + "temp2.tcm", writepath + "/model0.tcm");
            }
            // Whatever texpath names is copied under the fixed name tex0.png.
            File.Copy(texpath, writepath + "/tex0.png",true);
            MakeAllDataFile(writepath + "/all.ad", MotionNumber);



        }

        public static void MakeAllDataFile(string path, int motionnum)
        {
            // This local Writer hides the static CG.Writer, so the shared writer is neither used
            // nor closed here.
            StreamWriter Writer = new StreamWriter(path, false, Encoding.GetEncoding("shift_jis"));
            // Writes five lines; with motionnum 1, the second line reads 'AnimNum 1'.
            Writer.WriteLine("TexNum 1");
            Writer.WriteLine("AnimNum " + motionnum);
            Writer.WriteLine("EffectNum 0");
            Writer.WriteLine("AnimSpeed");
            Writer.WriteLine("1");//無データで妥協しよう

            Writer.Close();
            Writer.Dispose();
        }
        //対応しているSkinWeightsNumberを見つけて、返してくれる  あと、SkinWeights＋0の時の処理　空のを記録するだけで
        public static int GetSkinWeightsNumber(string name)
        {
            // Linear search that returns the first slot whose Name matches, or -1. Null slots come
            // from SkinWeights blocks with no vertices, which MESHDATA.Load counts but does not
            // load.
            for (int i = 0; i < SWeightsBefore.Length; i++)
            {
                if (SWeightsBefore[i] == null)
                {
                    continue;
                }//Nameを取得できないことがある
                if (SWeightsBefore[i].Name == name)
                    return i;//オブジェクトの番号
            }
            return -1;
        }

        //最適化をしていないデータが入っている
        public static void CalcAndWriteAnimData(int keynum)
        {
            // Key must already have an element at keynum. Each channel gets 60 frame slots; frames
            // before the first key time or after the last stay zero.
            Key[keynum] = new KeyData();
            Key[keynum].RotateKey = new Vector4[60];
            Key[keynum].ScaleKey = new Vector3[60];
            Key[keynum].TransKey = new Vector3[60];

            int SizeOfAnimationKeyArray = 0;
            //プログラムの処理
            GetNextLineCharSet(" ");//Animation
            // A failed check only shows a message, and parsing goes on. Rotation, scale and
            // translation blocks must follow in that order, because the key type is never read.
            if (CharSet[0] != "Animation")
                MessageBox.Show("CalcAndWriteAnimData:Animationの宣言がありません");
            //Rotation
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
                MessageBox.Show("CalcAndWriteAnimData:回転用AnimationKeyの宣言がありません");

            // The line after AnimationKey is skipped, and the first token of the next line is the
            // key count.
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            SizeOfAnimationKeyArray = int.Parse(CharSet[0]);//変数の大きさを保持
            Vector4[] RotateKey = new Vector4[SizeOfAnimationKeyArray];
            int[] Time = new int[SizeOfAnimationKeyArray];
            for (int i = 0; i < SizeOfAnimationKeyArray; i++)
            {
                GetNextLineCharSet(" ");
                // Each key line has the time as token 0; token 1 is skipped, and tokens 2 to 5 are
                // read as w, x, y and z, with x, y and z sign-flipped.
                Time[i] = int.Parse(CharSet[0]);
                RotateKey[i].W = float.Parse(CharSet[2]);//qw
                RotateKey[i].X = -float.Parse(CharSet[3]);//qx
                RotateKey[i].Y = -float.Parse(CharSet[4]);//qy
                RotateKey[i].Z = -float.Parse(CharSet[5]);//qz
            }

            int countFrame = 0;
            // Linear interpolation between consecutive keys. SPD is the change per frame, and
            // frames Time[i] through Time[i+1] are filled. For example, X=0 at time 0 and X=1 at
            // time 10 give SPD.X=0.1 and frames 0 to 10 of 0, 0.1 and so on up to 1. Times must
            // stay within 0 to 59, and a single key leaves every frame zero.
            for (int i = 0; i < SizeOfAnimationKeyArray - 1; countFrame++)
            {
                Vector4 SPD;//各単位秒あたりに進む距離
                SPD.X = (RotateKey[i + 1].X - RotateKey[i].X) / (Time[i + 1] - Time[i]);
                SPD.Y = (RotateKey[i + 1].Y - RotateKey[i].Y) / (Time[i + 1] - Time[i]);
                SPD.Z = (RotateKey[i + 1].Z - RotateKey[i].Z) / (Time[i + 1] - Time[i]);
                SPD.W = (RotateKey[i + 1].W - RotateKey[i].W) / (Time[i + 1] - Time[i]);

                int j;
                //単位秒の値を格納
                for (j = Time[i]; j < Time[i + 1] + 1; j++)
                {
                    int t = j - Time[i];

                    Key[keynum].RotateKey[j].X = RotateKey[i].X + (t * SPD.X);
                    Key[keynum].RotateKey[j].Y = RotateKey[i].Y + (t * SPD.Y);
                    Key[keynum].RotateKey[j].Z = RotateKey[i].Z + (t * SPD.Z);
                    Key[keynum].RotateKey[j].W = RotateKey[i].W + (t * SPD.W);
                }
                i++;
            }

            //拡大・縮小
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
                MessageBox.Show("CalcAndWriteAnimData:回転用AnimationKeyの宣言がありません");

            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");
            SizeOfAnimationKeyArray = int.Parse(CharSet[0]);//変数の大きさを保持
            Vector3[] ScaleKey = new Vector3[SizeOfAnimationKeyArray];
            Time = new int[SizeOfAnimationKeyArray];
            for (int i = 0; i < SizeOfAnimationKeyArray; i++)
            {
                GetNextLineCharSet(" ");
                Time[i] = int.Parse(CharSet[0]);
                // Scale tokens 2 to 4 are x, y and z, kept as read.
                ScaleKey[i].X = float.Parse(CharSet[2]);
                ScaleKey[i].Y = float.Parse(CharSet[3]);
                ScaleKey[i].Z = float.Parse(CharSet[4]);
            }

            // Same per-frame interpolation as for rotation; a shared end frame is written twice
            // with the same value.
            for (int i = 0; i < SizeOfAnimationKeyArray - 1; countFrame++)
            {
                Vector3 SPD;//各単位秒あたりに進む距離
                SPD.X = (ScaleKey[i + 1].X - ScaleKey[i].X) / (Time[i + 1] - Time[i]);
                SPD.Y = (ScaleKey[i + 1].Y - ScaleKey[i].Y) / (Time[i + 1] - Time[i]);
                SPD.Z = (ScaleKey[i + 1].Z - ScaleKey[i].Z) / (Time[i + 1] - Time[i]);

                int j;
                //単位秒の値を格納
                for (j = Time[i]; j < Time[i + 1] + 1; j++)
                {
                    int t = j - Time[i];
                    Key[keynum].ScaleKey[j].X = ScaleKey[i].X + (t * SPD.X);
                    Key[keynum].ScaleKey[j].Y = ScaleKey[i].Y + (t * SPD.Y);
                    Key[keynum].ScaleKey[j].Z = ScaleKey[i].Z + (t * SPD.Z);
                }
                i++;
            }

            //位置
            GetNextLineCharSet(" ");
            // Skips the line closing the scale block, then expects the translation AnimationKey
            // line.
            GetNextLineCharSet(" ");
            if (CharSet[0] != "AnimationKey")
                MessageBox.Show("CalcAndWriteAnimData:位置用AnimationKeyの宣言がありません");

            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");

            SizeOfAnimationKeyArray = int.Parse(CharSet[0]);//変数の大きさを保持
            Vector3[] TransKey = new Vector3[SizeOfAnimationKeyArray];
            Time = new int[SizeOfAnimationKeyArray];
            for (int i = 0; i < SizeOfAnimationKeyArray; i++)
            {
                GetNextLineCharSet(" ");
                Time[i] = int.Parse(CharSet[0]);
                TransKey[i].X = float.Parse(CharSet[2]);
                TransKey[i].Y = float.Parse(CharSet[3]);
                TransKey[i].Z = float.Parse(CharSet[4]);
            }

            for (int i = 0; i < SizeOfAnimationKeyArray - 1; countFrame++)
            {
                Vector3 SPD;//各単位秒あたりに進む距離
                SPD.X = (TransKey[i + 1].X - TransKey[i].X) / (Time[i + 1] - Time[i]);
                SPD.Y = (TransKey[i + 1].Y - TransKey[i].Y) / (Time[i + 1] - Time[i]);
                SPD.Z = (TransKey[i + 1].Z - TransKey[i].Z) / (Time[i + 1] - Time[i]);

                int j;
                //単位秒の値を格納
                for (j = Time[i]; j < Time[i + 1] + 1; j++)
                {
                    int t = j - Time[i];
                    Key[keynum].TransKey[j].X = TransKey[i].X + (t * SPD.X);
                    Key[keynum].TransKey[j].Y = TransKey[i].Y + (t * SPD.Y);
                    Key[keynum].TransKey[j].Z = TransKey[i].Z + (t * SPD.Z);
                }
                i++;
            }

            // The three lines after the last translation key are consumed without any check.
            GetNextLineCharSet(" ");
            GetNextLineCharSet(" ");

            GetNextLineCharSet(" "); //Animationの終わり}

            string Mo = "";
            // Writes 60 lines per channel. Rotation is written with w first, then x, y and z, and
            // numbers use the default float formatting of the current culture.
            Writer.WriteLine("Animation");
            Writer.WriteLine("{");

            Writer.WriteLine("RotaKey {");
            for (int i = 0; i < 60; i++)
            {
                Mo = Key[keynum].RotateKey[i].W + " " + Key[keynum].RotateKey[i].X + " " + Key[keynum].RotateKey[i].Y + " " + Key[keynum].RotateKey[i].Z;
                Writer.WriteLine(Mo);
            }
            Writer.WriteLine("}");

            Writer.WriteLine("ScaleKey {");
            for (int i = 0; i < 60; i++)
            {
                Mo = Key[keynum].ScaleKey[i].X + " " + Key[keynum].ScaleKey[i].Y + " " + Key[keynum].ScaleKey[i].Z;
                Writer.WriteLine(Mo);
            }
            Writer.WriteLine("}");

            Writer.WriteLine("TransKey {");
            for (int i = 0; i < 60; i++)
            {
                Mo = Key[keynum].TransKey[i].X + " " + Key[keynum].TransKey[i].Y + " " + Key[keynum].TransKey[i].Z;
                Writer.WriteLine(Mo);
            }
            Writer.WriteLine("}");

            Writer.WriteLine("}");

        }

        //スキンウェイト関係のデータ計算

        public class SkinWeightsBeforeCalc
        {
            /// <summary>
            /// Taken from the first token of the line after the SkinWeights header.
            /// </summary>
            public string Name;//SkinWeightsはボーンに対して、与えられる
            /// <summary>
            /// Vert[k] and Weights[k] belong to the same vertex.
            /// </summary>
            public int[] Vert;
            public float[] Weights;

            /// <summary>
            /// Expects CharSet on the name line. Reads a count line, then that many lines of one
            /// vertex index each, then that many lines of one weight each. It stores the raw line
            /// that follows in SkinWeight_OffsetMat and leaves CharSet on the closing brace line.
            /// </summary>
            public void Load(string name, int skinweightsnum)
            {
                Name = name;
                GetNextLineCharSet(" ");
                int numVert = int.Parse(CharSet[0]);
                Vert = new int[numVert];
                Weights = new float[numVert];
                for (int j = 0; j < numVert; j++)
                {
                    GetNextLineCharSet(" ");
                    Vert[j] = int.Parse(CharSet[0]);
                }
                for (int j = 0; j < numVert; j++)
                {
                    GetNextLineCharSet(" ");
                    Weights[j] = float.Parse(CharSet[0]);
                }

                GetNextLineCharSet(" ");
                SkinWeight_OffsetMat.Add(tempString);
                GetNextLineCharSet(" ");//中かっこ
            }
        }

        //Mesh中のSkinWeightを最適化したクラス
        public class SkinWeightsAfterCalc
        {
            /// <summary>
            /// One entry per vertex: Index values are written in hexadecimal, and Blend holds three
            /// values per vertex.
            /// </summary>
            public long[] Index = null;
            public float[,] Blend = null;
            public int[] Count = null;//何回登場したか？
            /// <summary>
            /// numvert sets the common length of all three arrays.
            /// </summary>
            public SkinWeightsAfterCalc(int numvert)
            {
                Index = new long[numvert];
                Blend = new float[numvert, 3];
                Count = new int[numvert];
                for (int i = 0; i < numvert; i++)
                {
                    Count[i] = 0;//何回登場したか？
                    Index[i] = 0;
                    Blend[i, 0] = 0;
                    Blend[i, 1] = 0;
                    Blend[i, 2] = 0;
                }
            }

            /// <summary>
            /// Reads the static SW rather than this instance's fields. Writes all indices in
            /// hexadecimal (258 becomes 102), then the first blend value of every vertex, then the
            /// second, then the third.
            /// </summary>
            public void WriteAfterCalc()
            {
                Writer.WriteLine("SkinWeight");
                Writer.WriteLine("{");

                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(Convert.ToString(SW.Index[i], 16));
                }
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 0].ToString());
                }
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 1].ToString());
                }
                for (int i = 0; i < SW.Index.Length; i++)
                {
                    Writer.WriteLine(SW.Blend[i, 2].ToString());
                }
                Writer.WriteLine("}");
            }
        }

        //Animation用計算データ
        public class KeyData
        {
            /// <summary>
            /// Each array holds one value per frame and has 60 slots, allocated in
            /// CalcAndWriteAnimData.
            /// </summary>
            public Vector4[] RotateKey;
            public Vector3[] ScaleKey;
            public Vector3[] TransKey;
        }

        /// <summary>
        /// Node of the frame tree: childframe is the first nested Frame, and sibframe is the next
        /// Frame at the same level.
        /// </summary>
        public class FRAMEDATA
        {

            public string framename = "";
            /// <summary>
            /// Hierarchy level read from the header; the frame's closing line must repeat it.
            /// </summary>
            public int kaisou = 0;
            public bool mesh = false;
            public bool Bone = false;
            public TRANSFORMATIONMATRIX transmat = null;
            public MESHDATA meshdata = null;
            public FRAMEDATA sibframe = null;
            public FRAMEDATA childframe = null;
            /// <summary>
            /// Holds the raw header line and, once parsed, the raw closing line, which
            /// WriteBoneFrame writes when Bone is set.
            /// </summary>
            List<string> Mojidata;
            public void Load()
            {
                // Expects CharSet on a Frame header, with the name at token 1 and the level at
                // token 3.
                framename = CharSet[1];
                kaisou = int.Parse(CharSet[3]);
                Mojidata = new List<string>();
                Mojidata.Add(tempString);

                //フレームデータの処理
                GetNextLineCharSet(" ");
                if (CharSet[0] != "FrameTransformMatrix")
                    MessageBox.Show("FrameTransformationMatrixがありません。異常です:" + framename);
                // Keeps three raw lines, of which index 1 is the matrix data that WriteBoneFrame
                // writes.
                transmat = new TRANSFORMATIONMATRIX();
                transmat.Load();

                GetNextLineCharSet(" ");
                // Both checks look at whatever line is current at that moment, so a Mesh followed
                // by a nested Frame loads both; each loader returns with CharSet on the first line
                // it did not use.
                if (CharSet[0] == "Mesh")
                {
                    mesh = true;//Meshのあるときはtrueだ
                    MeshData = new MESHDATA();
                    MeshData.Load();
                }
                if (CharSet[0] == "Frame")
                {
                    childframe = new FRAMEDATA();
                    childframe.Load();
                }
                // The frame must close on a '}' line that carries its own level. A third token 'f'
                // ends loading here, with no further read and no sibling. On a mismatch only a
                // message is shown, and the sibling check runs on the same line.
                if (CharSet[0] == "}" && int.Parse(CharSet[1]) == kaisou)//ここで返る
                {
                    Mojidata.Add(tempString);
                    if (CharSet[2] == "f")
                    {
                        IsAnim = false;
                        return;
                    }
                    GetNextLineCharSet(" ");
                }
                else
                    MessageBox.Show("Frameの終了時の宣言が異常です:" + framename);

                // Each sibling frame is loaded one recursive call deeper.
                if (CharSet[0] == "Frame")
                {
                    sibframe = new FRAMEDATA();
                    sibframe.Load();
                }
            }

            public void WriteBoneFrame()
            {
                // A frame whose name is not in FrameName falls back to FrameType[0], and a name
                // not in SkinWeightsName falls back to index 0.
                int TypeIndex = 0;
                int SkinWeightIndex = 0;
                for (int i = 0; i < FrameName.Count; i++)
                {
                    if (framename == FrameName[i])
                    {
                        TypeIndex = i;
                        break;
                    }
                }

                for (int i = 0; i < SkinWeightsName.Count; i++)
                {
                    if (framename == SkinWeightsName[i])
                    {
                        SkinWeightIndex = i;
                        break;
                    }
                }

                // ANIMATION frames write their matrix line. BONE frames also write the skin-weight
                // index (-1 when no loaded block matches) and the stored offset line, using the
                // SkinWeightsName position as an index into SkinWeight_OffsetMat, so both lists
                // must be in the same order. Other types write nothing for this frame.
                switch (FrameType[TypeIndex])
                {
                    case "ANIMATION":
                        Writer.WriteLine("ANIMATION {");
                        Writer.WriteLine(transmat.Mojidata[1]);//データは2つある
                        break;
                    case "BONE":
                        int numSkinWeights = GetSkinWeightsNumber(framename);
                        Writer.WriteLine("BONE { " + numSkinWeights);//データは3つある
                        Writer.WriteLine(transmat.Mojidata[1]);
                        Writer.WriteLine(SkinWeight_OffsetMat[SkinWeightIndex]);
                        break;
                }

                // Children are written before this frame's brace, so they nest inside it; children
                // of a frame of another type come out at the parent's level.
                if (childframe != null)
                    childframe.WriteBoneFrame();

                if (FrameType[TypeIndex] == "ANIMATION" || FrameType[TypeIndex] == "BONE")
                    Writer.WriteLine("}");

                if (Bone)
                {
                    Writer.WriteLine(Mojidata[Mojidata.Count - 1]);
                }
                if (sibframe != null)
                    sibframe.WriteBoneFrame();
            }
        }

        //Frameのデータ
        public class TRANSFORMATIONMATRIX
        {
            /// <summary>
            /// Three raw lines: the header, the matrix data and the closing brace.
            /// </summary>
            public List<string> Mojidata;
            public void Load()
            {
                Mojidata = new List<string>();
                Mojidata.Add(tempString);//　1行目

                GetNextLineCharSet(" ");
                Mojidata.Add(tempString);  //2行目

                GetNextLineCharSet(" ");
                // Only warns; the line is stored either way.
                if (CharSet[0] != "}")
                    MessageBox.Show("TransformationMatrixで}がありません");
                Mojidata.Add(tempString);
            }
        }
        //Meshのデータ
        public class MESHDATA
        {
            private bool isSkinned = false;
            /// <summary>
            /// Set from the first token of the line after the Mesh header.
            /// </summary>
            public int NumVert = 0;
            public List<string> Mojidata;

            public void Load()
            {
                // Expects CharSet on the Mesh header, with the level at token 3. Copies raw lines
                // into Mojidata until a '}' line whose token 1 equals that level, then moves past
                // it. Every '}' line inside the mesh needs a level token, and SkinWeights blocks
                // are parsed out and left out of Mojidata.
                int KaisouNum = int.Parse(CharSet[3]);
                NumVert = int.Parse(NextCharSet[0]);
                Mojidata = new List<string>();
                // When false, the current line was consumed by a SkinWeights loader and is not
                // copied.
                bool flag = true;
                int SWCount = 0;
                while (true)
                {
                    if (flag)
                        Mojidata.Add(tempString);
                    GetNextLineCharSet(" ");
                    flag = true;
                    if (CharSet[0] == "}")
                    {
                        if (int.Parse(CharSet[1]) == KaisouNum)
                        {
                            Mojidata.Add(tempString);
                            GetNextLineCharSet(" ");
                            break;
                        }
                    }
                    else if (CharSet[0] == "SkinWeights")
                    {

                        string mojidata = tempString;
                        GetNextLineCharSet(" ");
                        // NextCharSet is the count line here. A count of 0 records an empty offset
                        // entry and skips the count, offset and brace lines, the same lines
                        // SkinWeightsBeforeCalc.Load would read for zero vertices.
                        if (int.Parse(NextCharSet[0]) == 0)//中身があるかどうかを見分ける
                        {
                            SkinWeight_OffsetMat.Add("");
                            numDisableSkinWeights++;
                            for (int i = 0; i < 3; i++)
                            {
                                GetNextLineCharSet(" ");
                            }
                            flag = false;//mojidataにはSkinWeightの型代は入らない
                        }
                        else
                        {
                            // SWeightsBefore needs a slot for every SkinWeights block in the mesh.
                            SWeightsBefore[SWCount] = new SkinWeightsBeforeCalc();
                            SWeightsBefore[SWCount].Load(CharSet[0], SWCount);
                            flag = false;
                        }


                        // Empty blocks are counted too, which keeps SWeightsBefore slots aligned
                        // with SkinWeight_OffsetMat entries.
                        SWCount++;
                    }
                    isSkinned = true;
                    continue;
                }

            }

            public void WriteMeshData(bool isskinned)
            {
                // The parameter only picks the header word. The first stored line is the original
                // Mesh header, so it follows the new header.
                if (isskinned)
                    Writer.WriteLine("SkinnedMesh");
                else
                    Writer.WriteLine("Mesh");
                for (int i = 0; i < Mojidata.Count; i++)
                {
                    // When the static IsSkinnedMesh is set, the weights from SW are written just
                    // before the last stored line, which is the mesh's closing line.
                    if (i == Mojidata.Count - 1 && IsSkinnedMesh)
                    {
                        SW.WriteAfterCalc();
                    }

                    Writer.WriteLine(Mojidata[i]);
                }

            }
        }
    }
}
