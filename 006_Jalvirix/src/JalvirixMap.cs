/*
 * Holds an editable 3D map: a list of objects, each one model with any number of placed instances,
 * and a list of named scenes. Each instance carries position, rotation, size, alpha, a scene
 * number and four NearInstNum slots. Every method addresses instances by object index and instance
 * index. Load and Save read and write the whole map as all.cma, one value per line in Shift-JIS,
 * in the same field order. Save also copies the source folders. Render draws every instance or
 * only those of the current scene, and End ends each model and instance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Jalvirix
{
    public class JalvirixMap :IDisposable
    {
        /// <summary>
        /// These integers are written to all.cma, so renumbering them changes how existing files
        /// load.
        /// </summary>
        public enum OBJ_TYPE
        { 
            FIELD = 0,
            FIELDPARTS = 1,
            POINT = 2,
            LINE = 3,
            OTHER = 4,
        }

        /*
         * オブジェクト配列要素格納クラス
         */ 
        public class MapParts :IDisposable
        {
            /// <summary>
            /// Save writes this name for every part. For an object, it is also the folder or file
            /// name under the map path that Load opens.
            /// </summary>
            protected string Name = "";

            public string GetName()
            {
                return Name;
            }

            public void SetName(string name)
            {
                Name = name;
            }

            public void Dispose()
            {
            }
        }

        /*
         * オブジェクトデータクラス
         */ 
        public class ObjectData:MapParts
        {
            /// <summary>
            /// The model is loaded once from the path. Each InstData added through AddInstData
            /// wraps this same object in its own ModelInstance.
            /// </summary>
            private C_object Object = null;
            public List<InstData> Inst = null;

            /// <summary>
            /// The type stays OTHER until Load or SetObjType sets it.
            /// </summary>
            private OBJ_TYPE Type = OBJ_TYPE.OTHER;

            public ObjectData(string path,string objname)
            {
                Object = new C_object(path,false,false);
                Name = objname;
                Inst = new List<InstData>();
            }

            public void SetObjType(OBJ_TYPE type)
            {
                Type = type;
            }

            public OBJ_TYPE GetObjType()
            {
                return Type;
            }

            public void AddInstData(string name,int scenenum)
            {
                Inst.Add(new InstData(Object, name,scenenum));
            }

            public void Render(int currentscene)
            {
                for (int i = 0; i < Inst.Count; i++)
                {
                    Inst[i].Render(currentscene);
                }
            }

            //解放しきります
            public void End()
            {
                // Instances are ended before Object, the model they were built from. The count is
                // taken once, before the loop starts.
                for (int i = Inst.Count, j = 0; j < i; j++)
                {
                    Inst[j].End();
                }
                Inst.Clear();
                Object.End();
                Object = null;
                Dispose();
            }
        }

        /*
         * インスタンスデータ
         */
        public class InstData : MapParts
        {
            public enum DATA_TYPE
            {
                POSI = 0,
                ROTE = 1,
                SIZE = 2,
                POSI_X = 3,
                POSI_Y = 4,
                POSI_Z = 5,
                ROTE_Y = 6,
                ROTE_P = 7,
                ROTE_R = 8,
                SIZE_X = 9,
                SIZE_Y = 10,
                SIZE_Z = 11,
                ALPHA = 12,
                SCENENUM = 13
            }

            /// <summary>
            /// Load writes these public fields directly. Rote holds yaw, pitch and roll in X, Y and
            /// Z, the order in which Render passes them to RotateYawPitchRoll.
            /// </summary>
            public Microsoft.DirectX.Vector3 Position;
            public Microsoft.DirectX.Vector3 Rote;
            public Microsoft.DirectX.Vector3 Size;
            private ModelInstance Inst = null;
            /// <summary>
            /// Alpha starts at 255. Render casts it to int for the model and skips drawing when it
            /// is exactly 0.
            /// </summary>
            private float Alpha = 0;
            /// <summary>
            /// SceneNum is an index into the map's SceneData. The value -1 matches no scene index,
            /// so such an instance is drawn only when Render gets -1.
            /// </summary>
            private int SceneNum = -1;
            /// <summary>
            /// There are exactly four slots, each -1 until set. Get/SetNextInstNum take a slot
            /// index from 0 to 3, and any other index throws IndexOutOfRangeException.
            /// </summary>
            private int[] NearInstNum = null;
            private bool IsSelected = false;

            //アニメーション用
            private int CurrentFrame = 0;
            private float CurrentTime = 0;


            public InstData(C_object obj, string name, int scenenum)
            {
                Inst = new ModelInstance(obj);
                Alpha = 255;
                Name = name;
                Position = new Microsoft.DirectX.Vector3(0, 0, 0);
                Rote = new Microsoft.DirectX.Vector3(0, 0, 0);
                Size = new Microsoft.DirectX.Vector3(1, 1, 1);
                Alpha = 255;
                SceneNum = scenenum;
                NearInstNum = new int[4];
                for (int i = 0; i < 4; i++)
                {
                    NearInstNum[i] = -1;
                }
            }

            public void SetSelected(bool isselect)
            {
                IsSelected = isselect;
            }

            public int GetNextInstNum(int num)
            {
                return NearInstNum[num];
            }

            public void SetNextInstNum(int datanum, int instnum)
            {
                NearInstNum[datanum] = instnum;
            }

            /// <summary>
            /// Reads one scalar field. The vector kinds POSI, ROTE and SIZE fall to the default
            /// branch, which shows a message box and returns 0. ROTE_Y, ROTE_P and ROTE_R read
            /// Rote.X, Y and Z, matching the yaw, pitch and roll order used in Render.
            /// </summary>
            public float GetParam(DATA_TYPE type)
            {
                float ret = 0;
                switch (type)
                {
                    case DATA_TYPE.POSI_X:
                        ret = Position.X;
                        break;
                    case DATA_TYPE.POSI_Y:
                        ret = Position.Y;
                        break;
                    case DATA_TYPE.POSI_Z:
                        ret = Position.Z;
                        break;
                    case DATA_TYPE.ROTE_Y:
                        ret = Rote.X;
                        break;
                    case DATA_TYPE.ROTE_P:
                        ret = Rote.Y;
                        break;
                    case DATA_TYPE.ROTE_R:
                        ret = Rote.Z;
                        break;
                    case DATA_TYPE.SIZE_X:
                        ret = Size.X;
                        break;
                    case DATA_TYPE.SIZE_Y:
                        ret = Size.Y;
                        break;
                    case DATA_TYPE.SIZE_Z:
                        ret = Size.Z;
                        break;
                    case DATA_TYPE.ALPHA:
                        ret = Alpha;
                        break;
                    case DATA_TYPE.SCENENUM:
                        ret = SceneNum;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()");
                        break;
                }
                return ret;
            }

            public Microsoft.DirectX.Vector3 GetParamVec3(DATA_TYPE type)
            {
                // ret starts as Position, so an unsupported type returns Position after the
                // message. Vector3 is a struct, so changing the returned value leaves the instance
                // unchanged.
                Microsoft.DirectX.Vector3 ret = Position;

                switch (type)
                {
                    case DATA_TYPE.POSI:
                        ret = Position;
                        break;
                    case DATA_TYPE.ROTE:
                        ret = Rote;
                        break;
                    case DATA_TYPE.SIZE:
                        ret = Size;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()");
                        break;
                }
                return ret;
            }

            /// <summary>
            /// Sets a whole vector at once. Only POSI, ROTE and SIZE are accepted.
            /// </summary>
            public void SetParam(DATA_TYPE type, float x, float y, float z)
            {
                switch (type)
                {
                    case DATA_TYPE.POSI:
                        Position.X = x;
                        Position.Y = y;
                        Position.Z = z;
                        break;
                    case DATA_TYPE.ROTE:
                        Rote.X = x;
                        Rote.Y = y;
                        Rote.Z = z;
                        break;
                    case DATA_TYPE.SIZE:
                        Size.X = x;
                        Size.Y = y;
                        Size.Z = z;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()");
                        break;
                }
            }

            /// <summary>
            /// データセット関数
            /// </summary>
            /// <param name="type"></param>
            /// <param name="num"></param>
            public void SetParam(DATA_TYPE type, float num)
            {
                switch (type)
                {
                    case DATA_TYPE.POSI_X:
                        Position.X = num;
                        break;
                    case DATA_TYPE.POSI_Y:
                        Position.Y = num;
                        break;
                    case DATA_TYPE.POSI_Z:
                        Position.Z = num;
                        break;
                    case DATA_TYPE.ROTE_Y:
                        Rote.X = num;
                        break;
                    case DATA_TYPE.ROTE_P:
                        Rote.Y = num;
                        break;
                    case DATA_TYPE.ROTE_R:
                        Rote.Z = num;
                        break;
                    case DATA_TYPE.SIZE_X:
                        Size.X = num;
                        break;
                    case DATA_TYPE.SIZE_Y:
                        Size.Y = num;
                        break;
                    case DATA_TYPE.SIZE_Z:
                        Size.Z = num;
                        break;
                    case DATA_TYPE.ALPHA:
                        Alpha = num;
                        break;
                    case DATA_TYPE.SCENENUM:
                        // The scene number arrives as a float and is truncated, so 2.0 gives 2 and
                        // 2.9 also gives 2.
                        SceneNum = (int)num;
                        break;
                    default:
                        MessageBox.Show("この関数に対応していない値です:SetParam()");
                        break;
                }
            }

            public void Render(int currentscene)
            {
                // A currentscene of -1 draws the instance whatever its SceneNum. Any other value
                // draws only instances with exactly that scene number.
                if (currentscene != -1 && SceneNum != currentscene) return;

                // The world matrix is scale, then rotation, then translation. With DirectX row
                // vectors, mat1 *= mat2 applies mat1 first, so the model is scaled about its own
                // origin before it is turned and moved.
                Microsoft.DirectX.Matrix mat1 = Microsoft.DirectX.Matrix.Identity;
                mat1.Scale(Size);
                Microsoft.DirectX.Matrix mat2 = Microsoft.DirectX.Matrix.Identity;
                mat2.RotateYawPitchRoll(Rote.X, Rote.Y, Rote.Z);
                mat1 *= mat2;
                mat2 = Microsoft.DirectX.Matrix.Identity;
                mat2.Translate(Position);
                mat1 *= mat2;

                Inst.SetAlpha((int)Alpha);

                // The selected instance is tinted yellow, and every other instance is reset to
                // white on each render.
                if (IsSelected)
                {
                    Inst.SetColor(System.Drawing.Color.Yellow);
                }
                else
                {
                    Inst.SetColor(System.Drawing.Color.White);
                }

                if (Alpha != 0) Inst.Render(mat1);
            }

            //解放します
            public void End()
            {
                Inst.End();
                Inst = null;
                Dispose();
            }
        }

        /*
         * シーンデータクラス
         */ 
        public class Scene : MapParts
        {
            /// <summary>
            /// A scene holds only a name. Its number is its index in SceneData, which is what
            /// InstData.SceneNum refers to and what DataMove keeps in step when scenes are
            /// reordered.
            /// </summary>
            public Scene(string name)
            {
                Name = name;
            }

            //解放します
            public void End()
            {
                Dispose();
            }
        }

        //オブジェクトデータ格納
        private List<ObjectData> ObjData = null;

        //シーンデータ格納
        private List<Scene> SceneData = null;

        //リストの全描画をするかどうかのフラグ
        private bool IsAllDraw = true;

        //選択している設定対象のオブジェクト番号とインスタンス番号
        private int TargetObjNum = -1;
        private int TargetInstNum = -1;

        //現在のシーン番号
        private int CurrentSceneNum = -1;

        //コンストラクタ
        public JalvirixMap(bool isedit)
        {
            // Both lists exist from construction, so Render and the count getters work on an empty
            // map.
            ObjData = new List<ObjectData>();
            SceneData = new List<Scene>();
        }

        //ファイル読み込み
        public void Load(string path)
        {
            // File layout, one value per line: the object count; then for each object its name,
            // type number and instance count; then for each instance its name, position x y z,
            // rotation x y z, size x y z, alpha, scene number and four NearInstNum slots; then the
            // scene count and the scene names.
            StreamReader SR = new StreamReader(path + "/all.cma", Encoding.GetEncoding("shift_jis"));

            int num = int.Parse(SR.ReadLine());

            // Objects are addressed by the loop index i. This matches ObjData only when the map
            // was empty before loading, as after construction or Init.
            for (int i = 0; i < num; i++)
            {
                string name = SR.ReadLine();
                AddObjData(path + "/" + name, name);
                SetObjType(i, (OBJ_TYPE)int.Parse(SR.ReadLine()));
                int ins = int.Parse(SR.ReadLine());
                for (int j = 0; j < ins; j++)
                {
                    // Each instance is added with scene -1 and receives its scene number from the
                    // file a few lines below.
                    AddInstance(i, SR.ReadLine(),-1);

                    Microsoft.DirectX.Vector3 posi = new Microsoft.DirectX.Vector3();
                    // float.Parse and Save's ToString both use the current culture, so a file
                    // written under one decimal separator may not read back under another.
                    posi.X = float.Parse(SR.ReadLine());
                    posi.Y = float.Parse(SR.ReadLine());
                    posi.Z = float.Parse(SR.ReadLine());
                    ObjData[i].Inst[j].Position = posi;

                    Microsoft.DirectX.Vector3 rote = new Microsoft.DirectX.Vector3();
                    rote.X = float.Parse(SR.ReadLine());
                    rote.Y = float.Parse(SR.ReadLine());
                    rote.Z = float.Parse(SR.ReadLine());
                    ObjData[i].Inst[j].Rote = rote;

                    Microsoft.DirectX.Vector3 size = new Microsoft.DirectX.Vector3();
                    size.X = float.Parse(SR.ReadLine());
                    size.Y = float.Parse(SR.ReadLine());
                    size.Z = float.Parse(SR.ReadLine());
                    ObjData[i].Inst[j].Size = size;

                    ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.ALPHA, float.Parse(SR.ReadLine()));
                    // SCENENUM is parsed as a float because Save writes it from GetParam's float
                    // value.
                    ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.SCENENUM, float.Parse(SR.ReadLine()));

                    for (int k = 0; k < 4; k++)
                    {
                        ObjData[i].Inst[j].SetNextInstNum(k, int.Parse(SR.ReadLine()));
                    }
                }
            }
            int scenenum = int.Parse(SR.ReadLine());
            for (int i = 0; i < scenenum; i++)
            {
                AddScene(SR.ReadLine());
            }

            SR.Close();
            SR.Dispose();
        }

        /*
         * ファイル書き出し
         */
        public void Save(string fromdatapath,string todatapath)
        {
            // all.cma is overwritten, not appended, and the fields are written in exactly the
            // order Load reads them.
            StreamWriter SW = new StreamWriter(todatapath + "/all.cma", false, Encoding.GetEncoding("shift_jis"));

            SW.WriteLine(ObjData.Count.ToString());

            for (int i = 0; i < ObjData.Count; i++)
            {
                SW.WriteLine(ObjData[i].GetName());
                SW.WriteLine((int)GetObjType(i));
                int ins = GetInstNum(i);
                SW.WriteLine(ins.ToString());
                for (int j = 0; j < ins; j++)
                {
                    SW.WriteLine(GetInstName(i,j));
                    InstData data = ObjData[i].Inst[j];
                    SW.WriteLine(data.Position.X.ToString());
                    SW.WriteLine(data.Position.Y.ToString());
                    SW.WriteLine(data.Position.Z.ToString());
                    SW.WriteLine(data.Rote.X.ToString());
                    SW.WriteLine(data.Rote.Y.ToString());
                    SW.WriteLine(data.Rote.Z.ToString());
                    SW.WriteLine(data.Size.X.ToString());
                    SW.WriteLine(data.Size.Y.ToString());
                    SW.WriteLine(data.Size.Z.ToString());
                    SW.WriteLine(data.GetParam(InstData.DATA_TYPE.ALPHA).ToString());
                    // A whole-number float such as 2 prints as "2" with no decimals, so Load reads
                    // the scene number back unchanged.
                    SW.WriteLine(data.GetParam(InstData.DATA_TYPE.SCENENUM).ToString());
                    for (int k = 0; k < 4; k++)
                    {
                        SW.WriteLine(data.GetNextInstNum(k).ToString());
                    }
                }
            }
            int scenenum = GetSceneNum();
            SW.WriteLine(scenenum.ToString());
            for (int i = 0; i < scenenum; i++)
            {
                SW.WriteLine(GetSceneName(i));
            }
            SW.Close();
            SW.Dispose();

            // After the data file is written, each subfolder of the source path is copied into the
            // destination under its own folder name.
            string[] folders = Directory.GetDirectories(fromdatapath);

            for (int i = 0; i < folders.Length; i++)
            {
                GV.P_System.CopyFolder(folders[i], todatapath, Path.GetFileName(folders[i]));
            }
        }

        //初期化
        public void Init()
        {
            // End frees all models and instances and empties the lists. Fresh lists follow, so the
            // map can be loaded or filled again.
            End();
            ObjData = new List<ObjectData>();
            SceneData = new List<Scene>();
        }

        //設定変更地
        public void SetIsAllDraw(bool isdraw)
        {
            IsAllDraw = isdraw;
        }

        public void SetTargetInst(int objnum, int instnum)
        {
            TargetObjNum = objnum;
            TargetInstNum = instnum;
        }

        //オブジェクトデータ追加
        public void AddObjData(string path,string name)
        {
            ObjData.Add(new ObjectData(path,name));
        }

        public void SetObjType(int objnum, OBJ_TYPE type)
        {
            ObjData[objnum].SetObjType(type);
        }

        public OBJ_TYPE GetObjType(int objnum)
        {
            return ObjData[objnum].GetObjType();
        }

        /// <summary>
        /// Clears the flag on every instance of every object, then sets it on one, so after a
        /// successful call exactly one instance is selected. With a bad index, the clearing has
        /// already happened when the exception is thrown.
        /// </summary>
        public void SelectInst(int objnum,int instnum)
        {
            //一旦全解除
            for (int i = 0; i < GetObjNum(); i++)
            {
                int instncnt = GetInstNum(i);
                for (int j = 0; j < instncnt; j++)
                {
                    ObjData[i].Inst[j].SetSelected(false);
                }
            }
            ObjData[objnum].Inst[instnum].SetSelected(true);
        }

        //インスタンスデータ追加
        public void AddInstance(int objnum, string name,int scenenum)
        {
            // objnum must index an existing object. The new instance goes to the end of that
            // object's list, so its index equals the old count.
            ObjData[objnum].AddInstData(name,scenenum);
        }

        //シーンデータ追加
        public void AddScene(string name)
        {
            SceneData.Add(new Scene(name));
        }

        //シーン番号指定
        public void SetSceneNum(int numscene)
        {
            CurrentSceneNum = numscene;
        }


        public int GetObjNum()
        {
            return ObjData.Count;
        }

        public InstData GetInst(int objnum, int instnum)
        {
            return ObjData[objnum].Inst[instnum];
        }

        public int GetInstNum(int objnum)
        {
            return ObjData[objnum].Inst.Count;
        }

        public string GetObjName(int objnum)
        {
            return ObjData[objnum].GetName();
        }

        public void SetObjName(int objnum, string name)
        {
            ObjData[objnum].SetName(name);
        }

        public int GetSceneNum()
        {
            return SceneData.Count;
        }

        public string GetSceneName(int scenenum)
        {
            return SceneData[scenenum].GetName();
        }

        public void SetSceneName(int scenenum, string name)
        {
            SceneData[scenenum].SetName(name);
        }
        
        public string GetInstName(int objnum, int instnum)
        {
            return ObjData[objnum].Inst[instnum].GetName();
        }

        public void SetInstName(int objnum, int instnum, string name)
        {
            ObjData[objnum].Inst[instnum].SetName(name);
        }

        /*
         * 汎用関数
         */

        /*
         * データの移動
         * bool isup -> true なら target2 が 配列 0になるように
         *              false なら target2が この配列の一番下になるように移動
         * int dataype -> 0オブジェクト 1インスタンス 2シーン
         */
        public void DataMove(int datatype, int target1, int target2,bool isup)
        {
            MapParts[] data = null;
            MapParts cashe = null;

            int copynum1 = 0;
            int copynum2 = 0;
            // A move is one swap with a neighbour. isup swaps target2 with target2 - 1, otherwise
            // with target2 + 1; for example, isup with target2 = 3 swaps entries 3 and 2.
            if (isup)
            {
                copynum1 = target2;
                copynum2 = target2 - 1;
            }
            else
            {
                copynum1 = target2;
                copynum2 = target2 + 1;
            }

            // target1 is read only for type 1, where it names the object whose instances are
            // reordered.
            switch (datatype)
            {
                case 0:
                    data = ObjData.ToArray();
                    break;
                case 1:
                    data = ObjData[target1].Inst.ToArray();
                    break;
                case 2:
                    data = SceneData.ToArray();
                    break;
                default:
                    MessageBox.Show("値が無効です JalvirixMap:DataMove()");
                    break;
            }

            // No swap happens for a list of fewer than two entries, for moving the first entry up
            // or for moving the last entry down. This keeps both swap indices inside the array.
            if (data.Length <= 1) return;
            if (target2 == 0 && isup) return;
            if (target2 == data.Length - 1 && !isup) return;

            // The swap works on the ToArray copy. The list is then cleared and refilled from it,
            // so the same list object holds the new order.
            cashe = data[copynum1];
            data[copynum1] = data[copynum2];
            data[copynum2] = cashe;

            switch (datatype)
            {
                case 0:
                    ObjData.Clear();
                    for (int i = 0; i < data.Length; i++)
                    {
                        ObjData.Add((ObjectData)data[i]);
                    }
                    break;
                case 1:
                    ObjData[target1].Inst.Clear();
                    for (int i = 0; i < data.Length; i++)
                    {
                        ObjData[target1].Inst.Add((InstData)data[i]);
                    }
                    break;
                case 2:
                    SceneData.Clear();
                    for (int i = 0; i < data.Length; i++)
                    {
                        SceneData.Add((Scene)data[i]);
                    }
                    // Scene numbers are list indices, so swapping two scenes also swaps the
                    // numbers stored on instances, which keeps each instance in the scene it
                    // belonged to.
                    ResetSceneNumForInstanse(copynum1, copynum2);
                    break;
            }
        }

        //シーンナンバーをずらします
        public void ResetSceneNumForInstanse(int num1, int num2)
        {
            // Swaps num1 and num2 on every instance of every object. For example, with 2 and 3,
            // instances in scene 2 move to 3, those in scene 3 move to 2, and all others keep
            // their number.
            int objnum = GetObjNum();
            int scenenum = -1;

            for (int i = 0; i < objnum; i++)
            {
                int instnum = GetInstNum(i);

                for (int j = 0; j < instnum; j++)
                {
                    scenenum = (int)ObjData[i].Inst[j].GetParam(InstData.DATA_TYPE.SCENENUM);
                    if (scenenum == num1) ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.SCENENUM, (float)num2);
                    else if (scenenum == num2) ObjData[i].Inst[j].SetParam(InstData.DATA_TYPE.SCENENUM, (float)num1);
                }
            }
        }

        //描画をします
        public void Render()
        {
            // When IsAllDraw is set, -1 is passed and every instance draws. Otherwise only
            // instances whose scene equals CurrentSceneNum draw, and a CurrentSceneNum still at -1
            // also draws all of them.
            for (int i = 0; i < ObjData.Count; i++)
            {
                if (IsAllDraw) ObjData[i].Render(-1);
                else ObjData[i].Render(CurrentSceneNum);
            }
        }

        //解放します
        public void End()
        {
            // Each object ends its own instances and model. The lists are cleared, not set to
            // null, so a later Render finds them empty.
            int num = ObjData.Count;
            for (int i = 0; i < num; i++)
            {
                ObjData[i].End();
            }
            ObjData.Clear();

            num = SceneData.Count;
            for (int i = 0; i < num; i++)
            {
                SceneData[i].End();
            }
            SceneData.Clear();

            Dispose();
        }

        public void Dispose()
        {
        }
    }
}
