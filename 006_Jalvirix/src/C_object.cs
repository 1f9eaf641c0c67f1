/*
 * Loads a model from a data folder and writes its all.ad file back. The constructor reads the
 * header of model.tco to choose a skinned or plain mesh, reading bones after a skinned mesh, and
 * then calls LoadAdFile. LoadAdFile reads all.ad, which gives the texture count, the animation
 * count and an edit-data flag. It then loads tex{n}.png and model{n}.tcm in index order, followed
 * by optional per-animation speeds and motion data. MakeAdFile writes the same lines in the same
 * order, and End releases what the loaders built.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;
using System.Collections.Generic;

using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    public class C_object:IDisposable
    {
        public List<Texture> TexData;				//テクスチャデータ
        public Mesh MeshData;				//Xファイルのメッシュデータ
        public AnimBone FirstAnimFrame;			//Xファイルのアニメーションデータ
        public MotionController MotionData;			//アニメーションの統括データ
        public bool IsAnimation;			//アニメーションを持っているかのフラグ
        public AnimParam AniParam;			//アニメーションのパラメータデータ
        public List<AnimationSet> AnimSet;         //各アニメーションの情報
        public List<ModelEffect> EffectData;                           //モデルのエフェクトデータ
        public string DataFolderPath = "";                              //各データファイルが入っているフォルダパス
        public List<MotionSystem> MotionSystem;
        public MotionController MotionDataForFileEdit;                  //ファイル編集用の予測モーションデータクラス
        public bool IsToon;                                             //このオブジェクトがトゥーンレンダリングをするかどうか

        //-------------------------------------------------------
		//データファイルよりデータ取得
		//-------------------------------------------------------
        public C_object(string modelpath,bool iswater,bool istoon)
        {
            //データフォルダパスを取得
            DataFolderPath = modelpath;
            IsToon = istoon;

            AniParam = new AnimParam();
            MotionSystem = new List<MotionSystem>();
            // The first token of this file's first line selects the mesh kind. The mesh and bone
            // loaders run while this file is still open, and it is closed only after them.
            EG.OpenFileForLoadModel(DataFolderPath + "/model.tco");
            EG.GetNextLineCharSet(" ");
          
            if (EG.CharSet[0] == "SkinnedMesh")
            {
                MeshData = new Mesh();
                IsAnimation = true;
                MeshData.IsSkin = true;
                MeshData.LoadSkinnedMeshFromCOFile();
            }
            else if (EG.CharSet[0] == "Mesh")
            {
                MeshData = new Mesh();
                MeshData.IsSkin = false;
                MeshData.LoadNormalMeshFromCOFile(iswater,IsToon);
            }
            else
                MessageBox.Show("LoadFormCOFile:メッシュ宣言において異常な値が入っています");

            // Only a skinned mesh is followed by bone data, so the bones are read after the mesh,
            // in the order they come in the file.
            if (MeshData.IsSkin)
            {
                FirstAnimFrame = new AnimBone();
                FirstAnimFrame.LoadAnimBone();
            }
            EG.GetNextLineCharSet(" ");
            EG.CloseFile();

            //外部アニメーションが存在した時読む必要あり
            LoadAdFile();
        }

        //-------------------------------------------------------
        //全Adファイルからトータルなデータをつくる
        //-------------------------------------------------------
        public void LoadAdFile()
        {
            //必要な変数
            FileInfo finfo;
            string[] chandle;
            string cdata;
            int numhensyuDataexsist = 0;
            StreamReader sr;

            // The header is three lines of "key value", and only the second token of each is
            // parsed. For example, "TexNum 2" sets NumTex to 2, and tex0.png and tex1.png are then
            // loaded.
            finfo = new System.IO.FileInfo(DataFolderPath + "/all.ad");
            sr  = finfo.OpenText();
            cdata = sr.ReadLine();
            chandle = cdata.Split(' ');
            AniParam.NumTex = int.Parse(chandle[1]);
            cdata = sr.ReadLine();
            chandle = cdata.Split(' ');
            AniParam.NumAnim = int.Parse(chandle[1]);
            cdata = sr.ReadLine();
            chandle = cdata.Split(' ');
            numhensyuDataexsist = int.Parse(chandle[1]);

            //各テクスチャデータの取得
            for(int cnt = 0;cnt < AniParam.NumTex;cnt++)
                this.LoadTexture(DataFolderPath + "/tex" + cnt.ToString() + ".png");

            //各アニメーションセットデータの取得
            for(int ccnt = 0;ccnt < AniParam.NumAnim;ccnt ++)
                LoadAnimationFromCMFile(DataFolderPath + "/model" + ccnt.ToString() + ".tcm");
            
            //アニメスピードの取得
            cdata = sr.ReadLine();
            // The next line is either "AnimSpeed" followed by one float per animation, or another
            // word such as the "NoAnim" written by MakeAdFile, in which case no speeds are set
            // here.
            if (cdata == "AnimSpeed")
            {
                for (int ccnt = 0; ccnt < AniParam.NumAnim; ccnt++)
                    AnimSet[ccnt].AnimSpeed = float.Parse(sr.ReadLine());
            }

            // A nonzero third header value means motion data follows the speed block. The reader
            // is passed by ref, so that loader continues from the current line.
            if (numhensyuDataexsist == 0)
            {
                sr.Close();
                sr.Dispose();
                return;
            }
            MotionDataForFileEdit = new MotionController(1);
            MotionDataForFileEdit.LoadDataFromAdFile(ref sr);
            sr.Close();
            sr.Dispose();
        }

        public void MakeAdFile()
        {
            StreamWriter sw;
            // Passing false overwrites any existing all.ad, and the text is written as Shift_JIS.
            sw = new StreamWriter(DataFolderPath + "/all.ad", false, System.Text.Encoding.GetEncoding("shift_jis"));
            
            sw.WriteLine("TexNum " + AniParam.NumTex.ToString());
            sw.WriteLine("AnimNum " + AniParam.NumAnim.ToString());
            // LoadAdFile reads this third header value as its edit-data flag, so 1 is written
            // exactly when motion data is saved below.
            if (MotionDataForFileEdit == null)
                sw.WriteLine("EffectNum 0");
            else
                sw.WriteLine("EffectNum 1");
            if (AnimSet != null)
            {
                sw.WriteLine("AnimSpeed");
                // One speed is written per AnimSet entry, while the reader expects AnimNum speeds,
                // so the two counts must agree.
                for (int cnt = 0; cnt < this.AnimSet.Count; cnt++)
                    sw.WriteLine(AnimSet[cnt].AnimSpeed.ToString());
            }
            else
                sw.WriteLine("NoAnim");

            if (MotionDataForFileEdit != null)
            {
                this.MotionDataForFileEdit.SaveDataForAdFile(ref sw);
            }
            sw.Close();
            sw.Dispose();
        }



        public void LoadTexture(string texpath)
        {
            if (this.TexData == null)
                this.TexData = new List<Texture>();

            Stream myStream;
            // Width and height 0 with one level and the managed pool take the size from the image
            // and load a single mip level.
            myStream = new FileStream(texpath , FileMode.Open, FileAccess.Read);
            Texture newTex = TextureLoader.FromStream(
                GV.VARIABLE.GraphicDevice, myStream, 0, 0, 1, Usage.None, Format.Unknown,
                Pool.Managed, Filter.Linear, Filter.Linear, 0);
            // Textures are appended, so when TexData starts empty, the index of each one matches
            // its tex{n} number.
            TexData.Add(newTex);
            myStream.Close();
            myStream.Dispose();
        }

        public void LoadAnimationFromCMFile(string cmfilepath)
        {
            int frame_nummax;
            // Each call appends one AnimationSet and fills the last entry, so sets keep the order
            // of the calls.
            if (AnimSet == null)
                AnimSet = new List<AnimationSet>();

            IsAnimation = true;

			EG.OpenFileForLoadModel(cmfilepath);
			EG.GetNextLineCharSet(" ");
			// The first token of the second line is the frame count. For example, "30" allocates
			// 30 Animation slots.
			EG.GetNextLineCharSet(" ");
			frame_nummax = int.Parse(EG.CharSet[0]);
            AnimationSet animset = new AnimationSet();
            AnimSet.Add(animset);
            int animindex = AnimSet.Count - 1;
            AnimSet[animindex].AnimData = new Animation[frame_nummax];

            for(int cnt = 0;cnt < frame_nummax;cnt ++)
			{
				// If a frame lacks its "Animation" declaration, its slot stays null, a message is
				// shown and the loop goes on.
				if(EG.NextCharSet[0] == "Animation")
				{
					AnimSet[animindex].AnimData[cnt] = new Animation();
                    AnimSet[animindex].AnimData[cnt].LoadFrameDataForAnimation();
				}
				else
					MessageBox.Show("LoadAnimationFrameCMFile:Animationの宣言がありません");

			}
			EG.CloseFile();
        }

        public void LoadEffectFile(string effectpath)
        {
            if (EffectData == null)
                EffectData = new List<ModelEffect>();
            // Effects are appended in load order and are not read by LoadAdFile or the
            // constructor.
            ModelEffect effect = new ModelEffect();
            effect.LoadFile(effectpath);
            EffectData.Add(effect);
        }



        //-------------------------------------------------------
		//テクスチャ用データを解放
		//-------------------------------------------------------
		public void End()
		{
            // Each texture is disposed before the list is cleared. The list itself is kept, so a
            // later LoadTexture adds to it.
            if (this.TexData != null)
            {
                for (int cnt = 0; cnt < this.TexData.Count; cnt++)
                    this.TexData[cnt].Dispose();
                TexData.Clear();
            }

            if (FirstAnimFrame != null)
                this.FirstAnimFrame.End();

            if (MeshData != null)
                this.MeshData.End();

            if (AnimSet != null)
            {
                for (int cnt = 0; cnt < AnimSet.Count; cnt++)
                    AnimSet[cnt].End();
                AnimSet.Clear();
                // Setting AnimSet to null makes the next LoadAnimationFromCMFile start a fresh
                // list.
                AnimSet = null;
            }

            if (EffectData != null)
            {
                for (int cnt = 0; cnt < EffectData.Count; cnt++)
                {
                    EffectData.Clear();
                }
            }
            
            // Dispose has an empty body, so everything is released by the steps above.
            this.Dispose();
		}

        public void Dispose()
        {
        }
    }
}
