/*
 * Reads a text model file one line at a time with a one-line lookahead, splits each line into
 * tokens held in shared static fields, and writes a converted form through a shared writer. One of
 * the OpenFile methods must run first to set Reader (and Writer for conversion), and CloseFile
 * ends the pass. FRAMEDATA.Load walks frames recursively into a child/sibling tree and hands mesh
 * blocks to MESHDATA and transform blocks to TRANSFORMATIONMATRIX, while SkinWeights blocks fill
 * SWeightsBefore and SkinWeight_OffsetMat. WriteBoneFrame and WriteMeshData then emit the tree and
 * the mesh, and the mesh output includes the per-vertex data held in SW. Every loader depends on
 * where the previous one left the current line.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Microsoft.DirectX;
using System.Windows.Forms;

namespace Jalvirix
{
    /// <summary>
    /// Every member is static, so opening another file replaces the reader and writer of the
    /// current pass.
    /// </summary>
    public class EG
    {
        //ファイルの読み書きに使うクラスです
        public static StreamReader Reader = null;
        public static StreamWriter Writer = null;

        /// <summary>
        /// Raw text of the current line; nextTempString holds the raw text of the lookahead line.
        /// </summary>
        public static string tempString = "";
        public static string nextTempString = "";

        /// <summary>
        /// Tokens of the lookahead, current and previous lines; each GetNextLineCharSet call shifts
        /// them one step.
        /// </summary>
        public static string[] NextCharSet = null;
        public static string[] CharSet = null;
        public static string[] BeforeCharSet = null;
        /// <summary>
        /// Allocated with 50 slots by OpenFile and cleared by CloseFile and OpenFileForLoadModel.
        /// </summary>
        public static string[] TagType = null;

        /// <summary>
        /// Counts SkinWeights blocks with a vertex count of zero; such a block still takes an index
        /// in SWeightsBefore but leaves its slot null.
        /// </summary>
        public static int numDisableSkinWeights = 0;
        public static bool IsAnim = false;
        public static bool IsSkinnedMesh = false;

        public static List<string> AnimationName = null;
        public static int[] AnimationNumber = null;

        /// <summary>
        /// FrameType is read at the index where a name matches in FrameName, so the two lists must
        /// stay parallel.
        /// </summary>
        public static List<string> FrameName = null;
        public static int[] FrameNumber = null;
        public static List<string> FrameType = null;

        /// <summary>
        /// WriteBoneFrame looks up a frame name here and uses the found index into
        /// SkinWeight_OffsetMat, which gets one entry per SkinWeights block in file order, an empty
        /// string for a zero-vertex block.
        /// </summary>
        public static List<string> SkinWeightsName = null;
        public static List<string> SkinWeight_OffsetMat = null;
        public static string MeshFrameName = "";

        public static KeyData[] Key;

        //この奥にあちこちで使うデータ変数を置いておきます
        public static MESHDATA MeshData = null;
        public static int numMesh = 0;
        /// <summary>
        /// One slot per SkinWeights block in file order; it must be allocated large enough before
        /// MESHDATA.Load runs.
        /// </summary>
        public static SkinWeightsBeforeCalc[] SWeightsBefore = null;
        /// <summary>
        /// Per-vertex results that WriteMeshData writes inside the mesh when IsSkinnedMesh is set.
        /// </summary>
        public static SkinWeightsAfterCalc SW = null;

        /// <summary>
        /// Keeps a mesh block as raw lines for re-output and moves its SkinWeights blocks into
        /// separate structures.
        /// </summary>
        public class MESHDATA
        {
            public List<string> Mojidata;

            public bool isSkinned = false;
            public int NumVert = 0;
            public void Load()
            {
                // Called with CharSet on the mesh's opening line, whose fourth token is its
                // nesting level; the vertex count is the first token of the following line, taken
                // from the lookahead.
                int KaisouNum = int.Parse(CharSet[3]);
                NumVert = int.Parse(NextCharSet[0]);

                Mojidata = new List<string>();

                // flag is cleared after a SkinWeights block so the line the cursor rests on
                // afterwards is not stored; the SkinWeights lines therefore never reach Mojidata.
                bool flag = true;
                int SkinWeightsNum = 0;
                while (true)
                {
                    if (flag == true) Mojidata.Add(tempString);
                    GetNextLineCharSet(" ");
                    flag = true;
                    // Only a closing brace carrying this mesh's own level ends the block, so
                    // braces of nested blocks are stored as ordinary lines; the closing line is
                    // stored and the cursor moved past it before returning.
                    if (CharSet[0] == "}")
                        if (int.Parse(CharSet[1]) == KaisouNum)
                        {
                            Mojidata.Add(tempString);
                            GetNextLineCharSet(" ");
                            return;
                        }
                    if (CharSet[0] == "SkinWeights")
                    {
                        // After this step CharSet holds the line after SkinWeights, whose first
                        // token becomes the block's name, and the lookahead holds its vertex
                        // count.
                        GetNextLineCharSet(" ");
                        if (int.Parse(NextCharSet[0]) == 0)
                        {
                            // A zero-vertex block still adds an empty offset entry so
                            // SkinWeight_OffsetMat stays in block order; its three remaining lines
                            // are skipped.
                            SkinWeight_OffsetMat.Add("");
                            numDisableSkinWeights++;
                            for (int i = 0; i < 3; i++)
                            {
                                GetNextLineCharSet(" ");
                            }
                            flag = false;
                        }
                        else
                        {
                            // SkinWeightsNum also advances for zero-vertex blocks, so their slots
                            // stay null; GetSkinWeightsNumber skips those.
                            SWeightsBefore[SkinWeightsNum] = new SkinWeightsBeforeCalc();
                            SWeightsBefore[SkinWeightsNum].Load(CharSet[0], SkinWeightsNum);
                            flag = false;
                        }
                        SkinWeightsNum++;
                    }
                    // This is set only once at least one SkinWeights block has been found.
                    if (SkinWeightsNum > 0) isSkinned = true;
                }
            }

            /// <summary>
            /// The header word follows the parameter, but whether SW's block is written depends on
            /// the static IsSkinnedMesh flag.
            /// </summary>
            public void WriteMeshData(bool isskinned)
            {
                if (isskinned)
                    Writer.WriteLine("SkinnedMesh");
                else
                    Writer.WriteLine("Mesh");

                for (int i = 0; i < Mojidata.Count; i++)
                {
                    // The SkinWeight block goes just before the last stored line, the mesh's
                    // closing brace, so it lands inside the mesh.
                    if (i == Mojidata.Count-1)
                        if (IsSkinnedMesh)
                            SW.WriteAfterCalc();
                    Writer.WriteLine(Mojidata[i]);
                }
            }
        }

        /// <summary>
        /// Stores a transform block as three raw lines: the opening line, the value line and the
        /// closing brace; index 1 is the line WriteBoneFrame writes.
        /// </summary>
        public class TRANSFORMATIONMATRIX
        {
            public List<string> Mojidata;

            public void Load()
            {
                Mojidata = new List<string>();
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");
                // A missing brace only raises a message box; the line is stored anyway and the
                // cursor stays on it rather than past it.
                if (CharSet[0] != "}")
                    MessageBox.Show("TransformationMatrixで}がありません");
                Mojidata.Add(tempString);
            }
        }

        /// <summary>
        /// One SkinWeights block as read: Vert[i] pairs with Weights[i].
        /// </summary>
        public class SkinWeightsBeforeCalc
        {
            public string Name;

            public int[] Vert;
            public float[] Weights;
            /// <summary>
            /// Expects the cursor on the name line; then come the count n, n index lines, n weight
            /// lines, one raw line kept as the offset entry, and a final advance, so n = 2 takes 1
            /// + 2 + 2 + 1 + 1 = 7 advances.
            /// </summary>
            public void Load(string name, int skinweightsnum)
            {
                Name = name;
                GetNextLineCharSet(" ");

                int numVert = int.Parse(CharSet[0]);
                Vert = new int[numVert];
                Weights = new float[numVert];

                for (int i = 0; i < numVert; i++)
                {
                    GetNextLineCharSet(" ");
                    Vert[i] = int.Parse(CharSet[0]);
                }
                for (int i = 0; i < numVert; i++)
                {
                    GetNextLineCharSet(" ");
                    Weights[i] = float.Parse(CharSet[0]);
                }
                GetNextLineCharSet(" ");
                SkinWeight_OffsetMat.Add(tempString);
                GetNextLineCharSet(" ");
            }
        }

        /// <summary>
        /// Per-vertex result arrays: Index is written in hexadecimal and Blend holds three weights
        /// per vertex.
        /// </summary>
        public class SkinWeightsAfterCalc
        {
            public long[] Index = null;
            public float[,] Blend = null;
            //通る回数を記憶しておきます
            public int[] Count = null;
            public SkinWeightsAfterCalc(int numvert)
            {
                Index = new long[numvert];
                Blend = new float[numvert, 3];
                Count = new int[numvert];
                for (int i = 0; i < numvert; i++)
                {
                    Count[i] = 0;
                    Index[i] = 0;
                    Blend[i, 0] = 0f;
                    Blend[i, 1] = 0f;
                    Blend[i, 2] = 0f;
                }
            }
            /// <summary>
            /// Reads the static EG.SW, not this instance. Writes every index in lowercase hex
            /// without prefix (255 becomes "ff"), then all first weights, all second weights and
            /// all third weights, one line per vertex in each section.
            /// </summary>
            public void WriteAfterCalc()
            {
                Writer.WriteLine("SkinWeight");
                Writer.WriteLine("{");
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    Writer.WriteLine(Convert.ToString(EG.SW.Index[i],16));
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    Writer.WriteLine(EG.SW.Blend[i, 0].ToString());
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    Writer.WriteLine(EG.SW.Blend[i, 1].ToString());
                }
                for (int i = 0; i < EG.SW.Index.Length; i++)
                {
                    Writer.WriteLine(EG.SW.Blend[i, 2].ToString());
                }
                Writer.WriteLine("}");
            }
        }

        /// <summary>
        /// One node of a frame tree built in file order: childframe is the first frame nested
        /// inside, sibframe the next frame at the same level.
        /// </summary>
        public class FRAMEDATA
        {
            public string framename = "";
            public int kaisou = 0;
            /// <summary>
            /// Holds the frame's opening line and, once loaded, its closing line as the last entry.
            /// </summary>
            List<string> Mojidata;

            public bool mesh = false;
            public bool Bone = false;
            public TRANSFORMATIONMATRIX transmat = null;
            public MESHDATA meshdata = null;
            public FRAMEDATA sibframe = null;
            public FRAMEDATA childframe = null;

            public void Load()
            {
                // Called with CharSet on a frame's opening line, whose second token is the name
                // and fourth the nesting level.
                framename = CharSet[1];
                kaisou = int.Parse(CharSet[3]);
                Mojidata = new List<string>();
                Mojidata.Add(tempString);
                GetNextLineCharSet(" ");
                // A missing transform only shows a message box; loading continues and the
                // transform loader still consumes the next lines.
                if (CharSet[0] != "FrameTransformMatrix")
                    MessageBox.Show("FrameTransformationMatrixがありません。異常です:" + framename);
                transmat = new TRANSFORMATIONMATRIX();
                transmat.Load();

                // Moves past the transform's closing brace, which TRANSFORMATIONMATRIX.Load leaves
                // as the current line.
                GetNextLineCharSet(" ");

                if (CharSet[0] == "Mesh")
                {
                    mesh = true;
                    // Each mesh replaces the static EG.MeshData, so only the most recently loaded
                    // mesh stays there; its loader leaves the cursor past the mesh, ready for the
                    // checks below.
                    EG.MeshData = new MESHDATA();
                    EG.MeshData.Load();
                }
                // Checked after the mesh, so a frame can hold a mesh followed by a child frame;
                // the child call returns only after its own siblings are loaded, leaving the
                // cursor on the line after them.
                if (CharSet[0] == "Frame")
                {
                    childframe = new FRAMEDATA();
                    childframe.Load();
                }
                // The closing line must carry this frame's level; otherwise a message box is shown
                // and that line is not stored.
                if (CharSet[0] == "}" && int.Parse(CharSet[1]) == kaisou)
                {
                    Mojidata.Add(tempString);
                    // A third token "f" ends loading here: IsAnim is cleared and no sibling is
                    // read, with the cursor still on this closing line.
                    if (CharSet[2] == "f")
                    {
                        IsAnim = false;
                        return;
                    }
                    GetNextLineCharSet(" ");
                }
                else
                    MessageBox.Show("Frameの終了時の宣言が異常です:" + framename);

                // Siblings load recursively, so a chain of n siblings nests n calls deep.
                if (CharSet[0] == "Frame")
                {
                    sibframe = new FRAMEDATA();
                    sibframe.Load();
                }
            }

            //骨の情報とアニメーションの情報を書き込みます
            public void WriteBoneFrame()
            {
                // Both lookups fall back to index 0 when the name is absent, so an unlisted frame
                // takes FrameType[0] and offset entry 0.
                int FrameDataNumber = 0;
                int BoneMeshNumber = 0;

                for (int i = 0; i < FrameName.Count; i++)
                {
                    if (framename == FrameName[i])
                    {
                        FrameDataNumber = i;
                        break;
                    }
                }

                for (int i = 0; i < SkinWeightsName.Count; i++)
                {
                    if (framename == SkinWeightsName[i])
                    {
                        BoneMeshNumber = i;
                        break;
                    }
                }

                // ANIMATION writes a header and the transform's value line; BONE also writes the
                // SkinWeights block index (-1 when no block has this name) and the stored offset
                // line; other types write no header.
                switch (FrameType[FrameDataNumber])
                {
                    case "ANIMATION":
                        EG.Writer.WriteLine("ANIMATION {");
                        EG.Writer.WriteLine(transmat.Mojidata[1]);
                        break;
                    case "BONE":
                        int numSkinWeights = GetSkinWeightsNumber(framename);
                        EG.Writer.WriteLine("BONE { " + numSkinWeights.ToString());
                        EG.Writer.WriteLine(transmat.Mojidata[1]);
                        EG.Writer.WriteLine(SkinWeight_OffsetMat[BoneMeshNumber]);
                        break;
                }

                // Children are written before the closing brace so they nest inside this frame's
                // block; siblings are written after it, at the same level.
                if (childframe != null)
                    childframe.WriteBoneFrame();
                if (FrameType[FrameDataNumber] == "ANIMATION" || FrameType[FrameDataNumber] == "BONE")
                    EG.Writer.WriteLine("}");

                //boneメッシュのみmeshデータの存在(EndFrame)を書き込みます
                if (Bone)
                {
                    EG.Writer.WriteLine(Mojidata[Mojidata.Count - 1]);
                }

                if (sibframe != null)
                    sibframe.WriteBoneFrame();
            }
        }

        //これも保存しておく余分なデータです
        public class KeyData
        {
            public Vector4[] RotateKey;
            public Vector3[] ScaleKey;
            public Vector3[] TransKey;
        }

        /// <summary>
        /// Makes sure the tyuukan folder exists under the startup path, opens the source for
        /// reading and creates or overwrites writepath plus ".tco" in Shift_JIS.
        /// </summary>
        public static void OpenFile(string readpath, string writepath)
        {
            if (!Directory.Exists(Application.StartupPath + "/tyuukan"))
                Directory.CreateDirectory(Application.StartupPath + "/tyuukan");
            FileInfo fi = new FileInfo(readpath);
            Reader = fi.OpenText();

            Writer = new StreamWriter(writepath + ".tco", false, System.Text.Encoding.GetEncoding("shift_jis"));

            TagType = new string[50];
        }
        /// <summary>
        /// Like OpenFile, but writes a ".tcm" file and neither creates the folder nor allocates
        /// TagType.
        /// </summary>
        public static void OpenFileForAnimation(string readpath, string writepath)
        {
            FileInfo fi = new FileInfo(readpath);
            Reader = fi.OpenText();

            Writer = new StreamWriter(writepath + ".tcm", false, System.Text.Encoding.GetEncoding("shift_jis"));
        }

        /// <summary>
        /// Opens only a reader, so Writer keeps whatever the last pass left; the token state is
        /// reset so the first GetNextLineCharSet call fills it afresh.
        /// </summary>
        public static void OpenFileForLoadModel(string path)
        {
            FileInfo fi = new FileInfo(path);
            Reader = fi.OpenText();

            tempString = null; nextTempString = null; NextCharSet = null; CharSet = null; BeforeCharSet = null; TagType = null;
        }
        


        //////////////////////////////////////////////
        //行列を取得してみる
        //////////////////////////////////////////////
        public static Matrix GetTransformMatrix()
        {
            // Advances one line and reads its first 16 tokens row by row, tokens 0-3 into row 1,
            // 4-7 into row 2 and so on; a shorter line throws.
            GetNextLineCharSet(" ");
            Matrix mat = new Matrix();
            mat.M11 = float.Parse(CharSet[0]); mat.M12 = float.Parse(CharSet[1]); mat.M13 = float.Parse(CharSet[2]); mat.M14 = float.Parse(CharSet[3]);
            mat.M21 = float.Parse(CharSet[4]); mat.M22 = float.Parse(CharSet[5]); mat.M23 = float.Parse(CharSet[6]); mat.M24 = float.Parse(CharSet[7]);
            mat.M31 = float.Parse(CharSet[8]); mat.M32 = float.Parse(CharSet[9]); mat.M33 = float.Parse(CharSet[10]); mat.M34 = float.Parse(CharSet[11]);
            mat.M41 = float.Parse(CharSet[12]); mat.M42 = float.Parse(CharSet[13]); mat.M43 = float.Parse(CharSet[14]); mat.M44 = float.Parse(CharSet[15]);
            return mat;
        }

        public static int GetSkinWeightsNumber(string name)
        {
            // Linear search by name that skips the null slots of zero-vertex blocks; returns the
            // first match's index or -1.
            for (int i = 0; i < SWeightsBefore.Length; i++)
            {
                if (SWeightsBefore[i] == null)
                    continue;
                if (SWeightsBefore[i].Name == name)
                    return i;
            }
            return -1;
        }

        //////////////////////////////////////////////
        //不必要なタグを消してしまうのである
        //////////////////////////////////////////////
        public static void RemoveTag()
        {
            // Skips a whole nested block and must start with CharSet on its opening line. A
            // two-token line ending in "{" adds a level and a line that is only "}" removes one;
            // other lines, three-token openers included, leave the depth alone. The depth is
            // tested after each advance, so "Header {", "1;", "}" gives depths 1, 1, 0 and stops
            // with the fourth line current; a start line that opens nothing advances once and
            // stops.
            int KaisouNum = 0;
            while (true)
            {
                switch (CharSet.Length)
                {
                    case 1: if (CharSet[0] == "}") KaisouNum--; break;
                    case 2: if (CharSet[1] == "{") KaisouNum++; break;
                }

                GetNextLineCharSet(" ");
                if (KaisouNum == 0)
                    break;
            }
        }

        ///////////////////////////////////////////
        //情報ファイルは骨データのみのときこの関数は使いません
        //モデルのスキンメッシュ配列数とアニメーションのデータの配列数
        //が一致しないことがあるからです
        ///////////////////////////////////////////
        public static void SetAnimNumber()
        {
            // Both arrays take their size from SWeightsBefore, which must already be allocated.
            AnimationNumber = new int[SWeightsBefore.Length];
            FrameNumber = new int[SWeightsBefore.Length];
        }

        public static void CloseFile()
        {
            // Reader must be open; Writer is closed only when set, and all token state is cleared.
            Reader.Close(); Reader.Dispose();
            //アニメーション情報の出力ならWriterはクローズしない
            if (Writer != null) { Writer.Close(); Writer.Dispose(); }

            tempString = null; nextTempString = null; NextCharSet = null; CharSet = null; BeforeCharSet = null; TagType = null;
        }

        public static void SearchTag(string tagname)
        {
            while (true)
            {
                // Stops with the matching line as current; if none follows, CharSet becomes null
                // at end of file and indexing it throws NullReferenceException.
                EG.GetNextLineCharSet(" ");
                if (CharSet[0] == tagname) break;
            }
        }

        ////////////////////
        //１行分をバッファ１こ返します
        ////////////////////
        public static void GetNextLineCharSet(string bunkatumoji)
        {
            // Shifts the window one line, previous from current and current from lookahead, then
            // reads a new lookahead. When the shifted-in current is null, as on the first call
            // after opening, it shifts and reads once more so current and lookahead are both
            // filled; at end of file the current stays null.
            BeforeCharSet = CharSet;
            CharSet = NextCharSet;

            tempString = nextTempString;

            Bunkatu(bunkatumoji);

            if (CharSet != null)
                return;

            CharSet = NextCharSet;
            tempString = nextTempString;
            Bunkatu(bunkatumoji);
        }

        private static void Bunkatu(string bunkatumoji)
        {
            // Skips at most two blank lines (empty or a single space) before the lookahead; a null
            // read at any point clears NextCharSet.
            nextTempString = Reader.ReadLine();
            if (nextTempString == null) { NextCharSet = null; return; }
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
            // Replacing the separator with "@" and splitting on it is the tokenizer: with " ", "
            // Frame a { 1" becomes "@@Frame@a@{@1" and splits into "", "", "Frame", "a", "{", "1".
            string temp = nextTempString.Replace(bunkatumoji, "@");
            NextCharSet = temp.Split('@');

            //@']のような文字が出てきたときの処理
            while (NextCharSet[0] == "@" || NextCharSet[0] == "" || NextCharSet[0] == " ")
            {
                // Each pass drops the leading token and any later token that is a single space,
                // while empty tokens in the middle stay; the example above needs two passes to
                // reach "Frame", "a", "{", "1", and a line of only separators ends as one empty
                // token and returns here.
                if (NextCharSet.GetLength(0) == 1) return;
                
                List<string> temps = new List<string>();
                for (int i = 0; i < NextCharSet.GetLength(0) - 1; i++)
                {
                    if (NextCharSet[i + 1] != " ")
                        temps.Add(NextCharSet[i + 1]);
                }

                NextCharSet = new string[temps.Count];
                for (int i = 0; i < temps.Count; i++) NextCharSet[i] = temps[i];
            }
        }
    }
}
