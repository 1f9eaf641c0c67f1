/*
 * Converts an X model file into the program's own mesh files through a chain of numbered temporary
 * .tct files in a folder under the executable's startup path. Each converter copies the source
 * line by line and adds nesting-depth numbers to brace lines, while it collects frame, skin-weight
 * and animation names into static fields on CG. Henkan then re-splits the copy once per separator
 * (space, ';', ',', '"'), and each pass writes the next numbered file. ConvertRokdeboneXFile also
 * drops one frame block, classifies frames, packs per-vertex bone indices and weights, and writes
 * animation data. All steps share CG's reader, writer and fields, so the calls must run in the
 * order shown.
 */
using System;

namespace Jalvirix
{
    /// <summary>
    /// 3Dモデルデータを変換するメソッドをまとめたクラスです。
    /// </summary>
    /// <remarks>
    /// Xファイルを独自形式のメッシュデータに変換します。
    /// </remarks>
    public class ModelConvert
    {
        /// <summary>
        /// Metasequoia(メタセコイア)で出力したXファイルを変換します。(対応確認済み)
        /// </summary>
        /// <param name="xfilepath">検索パスが必要です。「Mesh」ではじまるファイルでなければ使用できない場合があります。</param>
        /// <param name="temppath">qt_temp拡張ファイルの置き場所</param>
        /// <param name="texpath">テクスチャを置く場所</param>
        /// <param name="convertfilepath">変換時 保存するファイルのパス</param>
        /// <returns></returns>
        public static bool ConvertMetasequoiaXFile(string xfilepath, string temppath, string texpath, string convertfilepath)
        {
            // CurrentCulture is changed on the calling thread itself and is not restored before
            // returning, so later number formatting on that thread also uses the invariant
            // culture.
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;//Xファイルの小数は"."区切り
            // The path is relative to the executable folder, not the working directory, and the
            // trailing slash lets the temp file names below be appended directly.
            string convertFilePath = System.Windows.Forms.Application.StartupPath + "/" + temppath + "/";//この形式のバッグスラッシュ"/"じゃないと処理せん
            int tag;//タグを探すよりも前の「{」の数をカウントして数えようかと思ったけど面倒なんで単位行ごとに行う
            // The temp folder is wiped recursively and recreated, so numbered files left by an
            // earlier run cannot be picked up by a later pass as if they were fresh output.
            if (System.IO.Directory.Exists(convertFilePath) == false) System.IO.Directory.CreateDirectory(convertFilePath);
            else
            {
                System.IO.Directory.Delete(convertFilePath, true);
                System.IO.Directory.CreateDirectory(convertFilePath);
            }
            //事前にファイルのスキャンテキストファイルを作成
            CG.OpenFile(xfilepath, convertFilePath + "temp1.tct");
            CG.SearchTag("Mesh");
            // A bare "Mesh" line is written ahead of every copied line.
            CG.Writer.WriteLine("Mesh");
            // tag is the current nesting depth; -1 means outside every block, so the first opener
            // gets depth 0.
            tag = -1;
            CG.IsSkinnedMesh = false;
            CG.IsAnim = false;
            CG.numMesh = 0;
            CG.FrameName = new System.Collections.Generic.List<string>();
            CG.SkinWeightsName = new System.Collections.Generic.List<string>();
            CG.SkinWeight_OffsetMat = new System.Collections.Generic.List<string>();
            while (CG.tempString != null)//1行分だけ読み込んでその行だけ検索していくスタイル
            {
                if (CG.CharSet[0] == "Mesh")//Meshがあったら...
                {
                    // Only tempString is replaced; CharSet still holds the original tokens, so the
                    // switch below still matches "Mesh {" or "Mesh name {" and appends the depth,
                    // giving e.g. "Mesh a { 0".
                    CG.tempString = "Mesh a {";//argumentを1削減
                }
                if (CG.CharSet[0] == "MeshMaterialList") CG.RemoveTag();//この行及び必要な行を削除 ここがあるのとないのでは挙動が違う
                // Worked example: "MeshNormals {" at depth 0 becomes "MeshNormals { 1" and
                // TagType[1] = "MeshNormals"; its "}" followed by another "}" becomes "} 1 e" and
                // depth returns to 0. Lines with other token counts, or whose last token is not
                // "{", pass through unchanged.
                switch (CG.CharSet.Length)//2か3要素しか考えていない
                {
                    case 1:
                        if (CG.CharSet[0] == "}")//「}」の場合で
                        {
                            // Closer suffixes: f when no line follows, s when the next line opens
                            // the same tag type that was just closed, e when the next line is
                            // another closer, n otherwise. The depth is read before the decrement,
                            // so a closer carries the same number as its opener.
                            if (CG.NextCharSet == null) CG.tempString += " " + tag.ToString() + " f";
                            else if (CG.NextCharSet[0] == CG.TagType[tag]) CG.tempString += " " + tag.ToString() + " s";//前のタグと同じ場合と「}」で終わった場合とで処理を分ける
                            else if (CG.NextCharSet[0] == "}") CG.tempString += " " + tag.ToString() + " e"; else CG.tempString += " " + tag.ToString() + " n";
                            tag--;
                        }
                        break;
                    case 2:
                        if (CG.CharSet[1] == "{")//「{」の場合
                        {//1つのタグのみ書き込みタグの数を増やす
                            tag++;
                            CG.TagType[tag] = CG.CharSet[0];
                            CG.tempString += " " + tag.ToString();
                        }
                        break;
                    case 3://3以上ならどうすんだよって話
                        if (CG.CharSet[2] == "{")//「{」の場合
                        {//1つのタグのみ書き込みタグの数を増やす
                            tag++;
                            CG.TagType[tag] = CG.CharSet[0];
                            CG.tempString += " " + tag.ToString();
                        }
                        break;
                }

                // Every line, changed or not, is copied out; GetNextLineCharSet then loads the
                // next line and its space-split tokens, and the loop ends once tempString is null.
                CG.Writer.WriteLine(CG.tempString);
                CG.GetNextLineCharSet(" ");
            }
            CG.Writer.WriteLine("END");//書き込みの終わり
            // The array is sized only after the scan, since the number of SkinWeights names is
            // known only once every line has been read.
            CG.SWeightsBefore = new CG.SkinWeightsBeforeCalc[CG.SkinWeightsName.Count];

            CG.CloseFile();//ストリームのクローズ
            // Each call reads temp{n}.tct and writes temp{n+1}.tct, so the order fixes the result:
            // spaces, then semicolons, then commas, then quotes, ending in temp5.tct.
            Henkan(convertFilePath + "temp", 1, " ");//ファイル変換を行う
            Henkan(convertFilePath + "temp", 2, ";");//↑
            Henkan(convertFilePath + "temp", 3, ",");//↑
            Henkan(convertFilePath + "temp", 4, "\"");//↑
            
            CG.CloseFile();//ストリームのクローズ 一時ファイルは「.tct」で終わる

            // The 5 is the number of the last temp file the chain wrote.
            CG.LastDirectoryMakeFromXFile(convertfilepath, convertFilePath, texpath, 5);//テンポラリファイルたちや材質ファイルをフォルダ一つにまとめる

            return true;
        }
        /// <summary>
        /// ロクデボーン2で出力したXファイルを変換します。(未対応 スキニングメッシュは対応したがメッシュアニメーションが対応してない)
        /// </summary>
        /// <param name="xfilepath">検索パスが必要です。「Mesh」ではじまるファイルでなければ使用できない場合があります。</param>
        /// <param name="temppath">qt_temp拡張ファイルの置き場所</param>
        /// <param name="texpath">テクスチャを置く場所</param>
        /// <param name="convertfilepath">変換時 保存するファイルのパス</param>
        /// <returns></returns>
        public static bool ConvertRokdeboneXFile(string xfilepath, string temppath, string texpath, string convertfilepath)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;//Xファイルの小数は"."区切り
            string convertFilePath = System.Windows.Forms.Application.StartupPath + "/" + temppath + "/";//この形式のバッグスラッシュ"/"じゃないと処理せん
            int tag;//タグを探すよりも前の「{」の数をカウントして数えようかと思ったけど面倒なんで単位行ごとに行う
            // tempname follows the latest Frame name; meshname keeps the frame name current when a
            // second Mesh appears and selects the block the second pass drops.
            string tempname, meshname;//Meshの親Frame名を探して保存
            // Once true, later SkinWeights blocks are no longer recorded.
            bool ismesh;//メッシュ発見でTrue
            if (System.IO.Directory.Exists(convertFilePath) == false) System.IO.Directory.CreateDirectory(convertFilePath);
            else
            {
                System.IO.Directory.Delete(convertFilePath, true);
                System.IO.Directory.CreateDirectory(convertFilePath);
            }
            //事前にファイルのスキャンテキストファイルを作成
            CG.OpenFile(xfilepath, convertFilePath + "temp1.tct");
            // Reading starts at a Frame line rather than a Mesh line, because in this layout
            // meshes sit inside frames.
            CG.SearchTag("Frame");//最初はFrame
            tag = -1;
            tempname = "";
            meshname = "";
            CG.IsSkinnedMesh = false;
            CG.IsAnim = false;
            CG.numMesh = 0;
            ismesh = false;
            CG.FrameName = new System.Collections.Generic.List<string>();
            CG.SkinWeightsName = new System.Collections.Generic.List<string>();
            CG.SkinWeight_OffsetMat = new System.Collections.Generic.List<string>();
            while (CG.tempString != null)//1行分だけ読み込んでその行だけ検索していくスタイル
            {
                if (CG.CharSet[0] == "Mesh")//Meshがあったら...
                {//文字はメッシュという文字ではなく Meshと言う文字
                    // The first Mesh only sets MeshFrameName; from the second on, ismesh is set
                    // and meshname takes the latest frame name.
                    if (CG.numMesh != 0)
                    {
                        ismesh = true;
                        meshname = tempname;

                    }
                    // Warns from the third Mesh on but keeps converting.
                    if (CG.numMesh >= 2) System.Windows.Forms.MessageBox.Show("このデータに含まれるMeshの数が多すぎます。プログラムを書き換えるか、元データのチェックをしてください");
                    // MeshFrameName is overwritten at each Mesh, so it ends as the frame before
                    // the last Mesh; FrameName must hold at least one name here or the index is
                    // out of range.
                    CG.MeshFrameName = CG.FrameName[CG.FrameName.Count - 1];//1つ前にあるFrameの名前を取得
                    CG.numMesh++;
                }
                // After the block is passed, the new current line is tested by the remaining
                // checks in this same iteration.
                if (CG.CharSet[0] == "RDB2ExtInfo1")//ロクデボーンの拡張情報 ここがあるのとないのでは挙動が違う
                {
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                }
                if (CG.CharSet[0] == "XSkinMeshHeader")//XSkinMeshHeader を読み飛ばす
                {
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                }
                if (CG.CharSet[0] == "MeshMaterialList") CG.RemoveTag();//この行及び必要な行を削除 ここがあるのとないのでは挙動が違う
                // Unlike the two skips above, this one bypasses the else, so the line after the
                // block is handled on the next loop iteration.
                if (CG.CharSet[0] == "VertexDuplicationIndices")//VertexDuplicationIndices を読み飛ばす
                {
                    CG.SearchTag("}");
                    CG.GetNextLineCharSet(" ");
                }
                else
                {
                    if (CG.CharSet[0] == "AnimationSet")
                    {
                        CG.IsAnim = true;
                        CG.AnimationName = new System.Collections.Generic.List<string>();
                    }
                    if (CG.CharSet[0] == "SkinWeights" && ismesh == false)//SkinWeightsのFrameNameを取得
                    {
                        // The bone name comes from the next line's first token: trailing spaces,
                        // NULs, quotes and semicolons are counted off the end and the first
                        // character is dropped. Example: "\"Bone01\";" ends in ';' and '"', so
                        // start = 2 and indexes 1 to 6 give Bone01.
                        char[] sp = CG.NextCharSet[0].ToCharArray();
                        string name = "";
                        int start = 0;
                        for (start = 0; true; start++) if (!(sp[sp.Length - start - 1] == ' ' || sp[sp.Length - start - 1] == '\0' || sp[sp.Length - start - 1] == '"' || sp[sp.Length - start - 1] == ';')) break;//末尾の空白,'"',';' を飛ばす
                        for (int i = 1; i < sp.Length - start; i++) name += sp[i];
                        CG.SkinWeightsName.Add(name);
                        CG.IsSkinnedMesh = true;
                    }
                    if (CG.CharSet[0] == "Frame")
                    {
                        // CharSet[1] is the frame's name token; names are stored in file order.
                        CG.FrameName.Add(CG.CharSet[1]);
                        tempname = CG.CharSet[1];//複数あると不定
                    }
                    if (CG.IsAnim == true && CG.CharSet[0] == "{")
                    {
                        //AnimationSet のFrame名は「{」の中に直接Frame名の記述があり、2要素の行になるのでこういう判定
                        CG.AnimationName.Add(CG.CharSet[1]);
                    }
                    // Same depth annotation as in ConvertMetasequoiaXFile.
                    switch (CG.CharSet.Length)//2か3要素しか考えていない
                    {
                        case 1:
                            if (CG.CharSet[0] == "}")//「}」の場合で
                            {
                                if (CG.NextCharSet == null) CG.tempString += " " + tag.ToString() + " f";
                                else if (CG.NextCharSet[0] == CG.TagType[tag]) CG.tempString += " " + tag.ToString() + " s";//前のタグと同じ場合と「}」で終わった場合とで処理を分ける
                                else if (CG.NextCharSet[0] == "}") CG.tempString += " " + tag.ToString() + " e"; else CG.tempString += " " + tag.ToString() + " n";
                                tag--;
                            }
                            break;
                        case 2:
                            if (CG.CharSet[1] == "{")//「{」の場合
                            {//1つのタグのみ書き込みタグの数を増やす
                                tag++;
                                CG.TagType[tag] = CG.CharSet[0];
                                CG.tempString += " " + tag.ToString();
                            }
                            break;
                        case 3://3以上ならどうすんだよって話
                            if (CG.CharSet[2] == "{")//「{」の場合
                            {//1つのタグのみ書き込みタグの数を増やす
                                tag++;
                                CG.TagType[tag] = CG.CharSet[0];
                                CG.tempString += " " + tag.ToString();
                            }
                            break;
                    }

                    CG.Writer.WriteLine(CG.tempString);
                    CG.GetNextLineCharSet(" ");
                }
            }
            CG.SWeightsBefore = new CG.SkinWeightsBeforeCalc[CG.SkinWeightsName.Count];
            CG.CloseFile();//ストリームのクローズ

            //保存した1枚を再び取得
            CG.OpenFile(convertFilePath + "temp1.tct", convertFilePath + "temp2.tct");
            CG.GetNextLineCharSet(" ");
            while (CG.tempString != null)
            {//Meshの親Frameの部分を読み飛ばす
                if (CG.CharSet[0] == "Frame")
                {
                    if (CG.CharSet[1] == meshname)
                    {
                        // Lines now carry the depth tokens added above, so the counts are one
                        // higher than in the first pass: "X { 3" and "} 3 n" have 3 tokens, "Frame
                        // name { 2" has 4. tag starts at 1 for the Frame line and the loop stops
                        // when its closer brings it to 0.
                        tag = 1;
                        CG.GetNextLineCharSet(" ");
                        while (tag != 0)
                        {
                            switch (CG.CharSet.Length)
                            {
                                case 3:
                                    if (CG.CharSet[0] == "}") tag--;
                                    if (CG.CharSet[1] == "{") tag++;
                                    break;
                                case 4:
                                    if (CG.CharSet[2] == "{") tag++;
                                    break;
                            }
                            CG.GetNextLineCharSet(" ");
                        }
                    }
                }
                // After a skip, tempString already holds the first line past the dropped block, so
                // that line is written here and the Frame line itself never is.
                CG.Writer.WriteLine(CG.tempString);
                CG.GetNextLineCharSet(" ");
            }
            CG.CloseFile();
            // The frame-skip pass already produced temp2, so this chain runs temp2 to temp6. The
            // frame pass below reads temp6.
            Henkan(convertFilePath + "temp", 2, " ");//ファイル変換を行う
            Henkan(convertFilePath + "temp", 3, ";");//ファイル変換を行う
            Henkan(convertFilePath + "temp", 4, ",");//ファイル変換を行う
            Henkan(convertFilePath + "temp", 5, "\"");//"を検索削除
            // FrameType is filled in FrameName order by the classification below.
            CG.FrameType = new System.Collections.Generic.List<string>();
            bool isNoUse = true;
            for (int i = 0; i < CG.FrameName.Count; i++)
            {
                isNoUse = true;
                // The frame named in MeshFrameName is tagged MESH whether or not there is
                // animation.
                if (CG.MeshFrameName == CG.FrameName[i])
                {
                    CG.FrameType.Add("MESH");
                    continue;
                }
                // Without animation, other frames add nothing to FrameType; a single SkinWeights
                // name makes the model count as unskinned, and the null check keeps later
                // iterations from touching the cleared list.
                if (CG.IsAnim == false)
                {
                    if (CG.SkinWeightsName != null)
                    {
                        if (CG.SkinWeightsName.Count == 1)//ロクデボーンの場合は一つ多いから違う(と思う)
                        {
                            CG.SkinWeightsName.Clear();
                            CG.SkinWeightsName = null;
                            CG.IsSkinnedMesh = false;
                        }
                    }
                }
                else
                {
                    // With animation, a frame named in an AnimationSet becomes BONE if it also
                    // names a SkinWeights block and ANIMATION if not; a frame in no AnimationSet
                    // becomes NOUSE.
                    for (int AnimFrameCheck = 0; AnimFrameCheck < CG.AnimationName.Count; AnimFrameCheck++)
                    {
                        if (CG.FrameName[i] == CG.AnimationName[AnimFrameCheck])
                        {
                            for (int BoneFrameCheck = 0; BoneFrameCheck < CG.SkinWeightsName.Count; BoneFrameCheck++)
                            {
                                if (CG.FrameName[i] == CG.SkinWeightsName[BoneFrameCheck])
                                {
                                    CG.FrameType.Add("BONE");
                                    isNoUse = false;
                                }
                                else { }
                            }
                            if (isNoUse == true)
                            {//ボーンでなければアニメーション
                                CG.FrameType.Add("ANIMATION");
                                isNoUse = false;
                            }
                            else { }
                        }
                        else { }
                    }
                    if (isNoUse == true) CG.FrameType.Add("NOUSE");//ボーンでもアニメーションでもなければ不要
                }
            }
            // The final mesh pass reads temp6 and writes temp7.
            CG.OpenFile(convertFilePath + "temp6.tct", convertFilePath + "temp7.tct");
            CG.FRAMEDATA data = new CG.FRAMEDATA();
            CG.GetNextLineCharSet(" ");
            System.Collections.Generic.List<string> animsetlines = new System.Collections.Generic.List<string>();
            System.Collections.Generic.List<string> animmatch_Debug2 = new System.Collections.Generic.List<string>();
            // Both checks look only at the current line: a leading Frame is loaded into data, and
            // if the line current after that begins AnimationSet, every line from there to the end
            // is kept.
            if (CG.CharSet[0] == "Frame")//メッシュのFrameの抽出(アニメーションの為に追加)
            {
                data = new CG.FRAMEDATA();
                data.Load();//フレームの情報を設定
            }
            if (CG.CharSet[0] == "AnimationSet")
            {
                // Lines are kept as read for temp1.tcm; the loop ends when CharSet comes back
                // null.
                animsetlines.Add(CG.tempString);//AnimationSetの数を登録
                while (true)
                {
                    CG.GetNextLineCharSet(" ");
                    if (CG.CharSet == null) break;
                    if (CG.CharSet[0] == "{")
                    {
                        animmatch_Debug2.Add(CG.CharSet[1]);
                    }
                    animsetlines.Add(CG.tempString);
                }
            }
            if (CG.IsAnim == true && CG.IsSkinnedMesh == true) CG.SetAnimNumber();
            if (CG.IsSkinnedMesh == true)
            {
                // SW holds one entry per mesh vertex: an influence Count, a packed Index and up to
                // four Blend weights.
                CG.SW = new CG.SkinWeightsAfterCalc(CG.MeshData.NumVert);
                // A null slot at index 0 is skipped.
                for (int i = 0; i < CG.SWeightsBefore.Length; i++)
                {
                    if (CG.SWeightsBefore[i] == null) if (i != 0) System.Windows.Forms.MessageBox.Show("無効なSkinWeightsの位置に問題があります。コードの修正を行ってください");
                        else continue;
                    for (int j = 0; j < CG.SWeightsBefore[i].Vert.Length; j++)
                    {
                        int vertnum = CG.SWeightsBefore[i].Vert[j];
                        // Count picks the byte of Index for the bone number: first influence in
                        // bits 0-7, second times 256 in bits 8-15, third times 65536 in bits
                        // 16-23; a fourth stores only its weight. Example: bones 2 then 5 give
                        // Index = 2 | 1280 = 1282. Bone numbers above 255 would overlap the next
                        // byte.
                        switch (CG.SW.Count[vertnum])
                        {
                            case 0:
                                CG.SW.Index[vertnum] |= i;
                                CG.SW.Blend[vertnum, 0] = CG.SWeightsBefore[i].Weights[j];
                                break;
                            case 1:
                                CG.SW.Index[vertnum] |= i * 16 * 16;
                                CG.SW.Blend[vertnum, 1] = CG.SWeightsBefore[i].Weights[j];
                                break;
                            case 2:
                                CG.SW.Index[vertnum] |= i * 16 * 16 * 16 * 16;
                                CG.SW.Blend[vertnum, 2] = CG.SWeightsBefore[i].Weights[j];
                                break;
                            case 3:
                                CG.SW.Blend[vertnum, 3] = CG.SWeightsBefore[i].Weights[j];
                                break;
                            default:
                                System.Windows.Forms.MessageBox.Show("Blendの値に異常があります");
                                break;
                        }
                        // Count rises even after the default case, so a vertex with five or more
                        // influences shows the message once per extra influence.
                        CG.SW.Count[vertnum]++;
                    }
                }
            }
            // Mesh data goes to temp7 before the branch, with or without skin fields.
            CG.MeshData.WriteMeshData(CG.IsSkinnedMesh);
            if (CG.IsAnim == false)
            {
                CG.Writer.WriteLine("END");
                CG.CloseFile();
                // Both branches write the model to temp7.
                CG.LastDirectoryMakeFromXFile(convertfilepath, convertFilePath, texpath, 7);
                return true;
            }
            else
            {
                if (CG.IsSkinnedMesh == true)
                    data.WriteBoneFrame();
                CG.Writer.WriteLine("END");
                // temp1.tcm collects the kept AnimationSet lines for a separate animation pass,
                // written in Shift_JIS.
                System.IO.StreamWriter sw = new System.IO.StreamWriter(convertFilePath + "temp1.tcm", false, System.Text.Encoding.GetEncoding("shift_jis"));
                // The first line holds the animation count. It is parsed back as KeyNum below.
                sw.WriteLine(CG.AnimationName.Count.ToString());
                for (int i = 0; i < animsetlines.Count; i++) sw.WriteLine(animsetlines[i]);
                // After this marker, one line per AnimationName gives the SkinWeights number found
                // for that name, with -1 written as 0.
                sw.WriteLine("AnimationNumber");//ここでアニメーションに該当するボーンであるかの数字テーブルを設定
                for (int i = 0; i < CG.AnimationName.Count; i++)
                {
                    int findnum = CG.GetSkinWeightsNumber(CG.AnimationName[i]);
                    if (findnum == -1) sw.WriteLine("0"); else sw.WriteLine(findnum.ToString());
                }
                sw.Close();
                sw.Dispose();
                // Closes temp7 before the shared streams move to the animation files.
                CG.CloseFile();
                CG.OpenFileForAnimation(convertFilePath + "temp1.tcm", convertFilePath + "temp2.tcm");
                CG.GetNextLineCharSet(" ");//次の行を取得
                // The count written first is read back here; the next read moves on to the first
                // AnimationSet line.
                int KeyNum = int.Parse(CG.CharSet[0]);
                CG.GetNextLineCharSet(" ");//次の行を取得

                // One KeyData slot per animation, filled by CalcAndWriteAnimData as k runs from 0.
                CG.Key = new CG.KeyData[KeyNum];
                CG.Writer.WriteLine("AnimationSet");//アニメーション数
                CG.Writer.WriteLine(KeyNum.ToString());//アニメーション数
                for (int k = 0; k < KeyNum; k++) CG.CalcAndWriteAnimData(k);//キー枚に関して 計算を行い 書き込みを行う
                CG.CloseFile();
                // Same final step as the non-animated branch; the 7 refers to temp7.tct.
                CG.LastDirectoryMakeFromXFile(convertfilepath, convertFilePath, texpath, 7);
                return true;
            }
        }
        /// <summary>
        /// Reads temp{num}.tct, splits each line on kugiri, and writes the tokens to
        /// temp{num+1}.tct joined by single spaces, dropping empty and single-space tokens. Example
        /// with ";": "1.0;2.0;;" becomes "1.0 2.0". It holds the shared CG streams while it runs
        /// and closes them at the end.
        /// </summary>
        public static void Henkan(string path, int num, string kugiri)
        {
            CG.OpenFile(path + num.ToString() + ".tct",
                        path + (num + 1).ToString() + ".tct");
            string plartex = "";
            CG.GetNextLineCharSet(kugiri);
            while (CG.tempString != null)
            {
                plartex = "";
                for (int i = 0; i < CG.CharSet.Length; i++)//初めが""は変換を行わない
                {
                    // Only a kept token after index 0 gets a space before it; if the first token
                    // is empty, the next kept token still receives one, so that line starts with a
                    // space.
                    if (i != 0 && CG.CharSet[i] != "" && CG.CharSet[i] != " ") plartex += " ";
                    if (CG.CharSet[i] != "" && CG.CharSet[i] != " ") plartex += CG.CharSet[i];
                }
                CG.Writer.WriteLine(plartex);
                CG.GetNextLineCharSet(kugiri);
            }
            CG.CloseFile();//ストリームのクローズ
        }
    }
}
