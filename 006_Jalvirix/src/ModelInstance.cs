/*
 * Poses and draws one copy of a loaded model with Direct3D each frame. The instances form a tree
 * that mirrors the model's bones through first-child and next-sibling links. The root, which
 * InitInstance sets up with isfirst true, holds the model data, motion controller and effect
 * state, and every recursive pass starts from it. Each Render(baseMat) call advances the motion
 * controller, builds the root transform from position, angle and size, and walks the bones so each
 * node stores its final Mat, blending from the previous animation while a change runs. It then
 * uploads those matrices as indexed world matrices and draws the mesh, with an enlarged outline
 * pass first for toon models.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
	public class ModelInstance:IDisposable
	{
		/// <summary>
		/// Final matrix of this node after the last pose pass; for skinned bones it includes the
		/// bone's offset matrix, and for unanimated models every node holds the same root matrix.
		/// </summary>
		public Matrix Mat;
		public Matrix EffectMat=Matrix.Identity;
		/// <summary>
		/// CalcAnimKey combines these as Scale(SizeVec) * RotationYawPitchRoll(RoteVec.X,
		/// RoteVec.Y, RoteVec.Z) * Translation(PosiVec), so X is yaw, Y pitch and Z roll.
		/// </summary>
		public Vector3 PosiVec;
		public Vector3 RoteVec;
		public Vector3 SizeVec=new Vector3(1.0f,1.0f,1.0f);
		/// <summary>
		/// Set in InitInstance only when isfirst is true; part nodes keep null and are handed the
		/// model as a parameter instead.
		/// </summary>
		public C_object ModelData=null;
		/// <summary>
		/// Bone this node mirrors; it is also the world matrix slot SetMatrix writes and the key
		/// GetMatrix searches for.
		/// </summary>
		public int BoneNum=0;
		public bool IsFirst=false;
		/// <summary>
		/// First-child and next-sibling links; every recursive method here visits the child before
		/// the sibling.
		/// </summary>
		public ModelInstance childInst=null;
		public ModelInstance sibInst=null;
		public int CurrentUseAnimNum=0;
		private int CurrentUseTexNum=0;
		/// <summary>
		/// -1 means no animation change is running; otherwise it is the animation being blended
		/// away from.
		/// </summary>
		private int LastUseAnimNum=-1;
		private float MaxChangeTime=10.0f;
		/// <summary>
		/// Blend progress from 0 to 1, gaining GetDeltaTime divided by MaxChangeTime per pass.
		/// </summary>
		private float CurrentChangeTime=0.0f;
		/// <summary>
		/// Key index and fraction toward the next key of the current animation; the fraction stays
		/// below 1 and the index wraps from 59 to 0.
		/// </summary>
		private int CurrentAnimKeyNum=0;
		/// <summary>
		/// Old pose captured at the moment of a change; it is not advanced while the blend runs.
		/// </summary>
		private int LastAnimKeyNum=0;
		private float CurrentAnimTime=0;
		private float LastAnimTime=0;
		/// <summary>
		/// 0 means no effect, 1 plays the effect once, 2 loops it.
		/// </summary>
		private int IsEffect=0;
		private int EffectAnimKeyNum=0;
		private float EffectAnimTime=0.0f;
		public int EffectAlpha=255;
		/// <summary>
		/// Index into ModelData.EffectData; it starts at -1, so SetMotionSystem must be called
		/// before an effect is calculated or drawn.
		/// </summary>
		private int CurrentMotionSystemNumber=-1;
		/// <summary>
		/// Alpha for the texture factor when no effect plays; Color.FromArgb rejects values outside
		/// 0 to 255.
		/// </summary>
		private float TexAlpha=255.0f;
		private Color TexColor=Color.White;
		private bool IsDest=false;
		public MotionController MController=null;		// モーションコントローラー
		private int MController_FrameNum=0;
		private float MController_FrameTime=0.0f;
		/// <summary>
		/// Set during the base pass of a toon model so the effect clock, the blend progress and the
		/// key clock do not advance twice in one frame.
		/// </summary>
		private bool HoldAnimTime=false;

		/// <summary>
		/// Creates a root node with a new MotionController, which InitInstance swaps for the
		/// model's MotionDataForFileEdit when present, and builds the bone nodes below it.
		/// </summary>
		public ModelInstance(C_object obj)
		{
			Mat=Matrix.Identity;
			EffectMat=Matrix.Identity;
			PosiVec=new Vector3(0,0,0);
			RoteVec=new Vector3(0,0,0);
			MController=new MotionController(60);
			InitInstance(obj, null,true);
		} // ModelInstance constructor

		/// <summary>
		/// Builds a part node for one bone; it gets no motion controller, and with isfirst false no
		/// model data.
		/// </summary>
		public ModelInstance(C_object obj, AnimBone bone, bool isfirst)
		{
			Mat=Matrix.Identity;
			EffectMat=Matrix.Identity;
			PosiVec=new Vector3(0,0,0);
			RoteVec=new Vector3(0,0,0);
			InitInstance(obj,bone,isfirst);
		} // ModelInstance constructor (パーツ時)

		public void SetUseTextureNum(int texnum)
		{
			CurrentUseTexNum=texnum;
		}

		public int GetUseTextureNum()
		{
			return CurrentUseTexNum;
		}

		/// <summary>
		/// Restarts this node and its whole subtree at key 0 of the new animation, keeping the
		/// current key and fraction as the frozen old pose for CalcKeyWithChange; CurrentChangeTime
		/// is left for ChangeAnim to reset.
		/// </summary>
		public void SetChangeAnimParam(int nextanimnum, int curanimnum)
		{
			CurrentUseAnimNum=nextanimnum;
			LastUseAnimNum=curanimnum;
			LastAnimKeyNum=CurrentAnimKeyNum;
			LastAnimTime=CurrentAnimTime;
			CurrentAnimKeyNum=0;
			CurrentAnimTime=0.0f;
			if(childInst!=null)	childInst.SetChangeAnimParam(CurrentUseAnimNum,LastUseAnimNum);
			if(sibInst!=null)	sibInst.SetChangeAnimParam(CurrentUseAnimNum,LastUseAnimNum);
		} // SetChangeAnimParam

		public void SetAlpha(int alpha)
		{
			TexAlpha=alpha;
		} // SetAlpha

		public void SetColor(int r, int g, int b)
		{
			TexColor=Color.FromArgb(r,g,b);
		} // SetColor

		public void SetColor(Color color)
		{
			TexColor=color;
		} // SetColor

		/// <summary>
		/// Lowers TexAlpha by 500 per unit of GetDeltaTime and returns true once it drops below
		/// zero, clamping it to 0; from 255 that takes a total delta of 0.51. With a motion
		/// controller, Render_Base replaces TexAlpha on each pass.
		/// </summary>
		public bool SetAlpahToZero()
		{
			TexAlpha-=(float)GV.P_System.GetDeltaTime(true)*500.0f;

			if(TexAlpha<0.0f)
			{
				TexAlpha=0.0f;
				return true;
			} // if

			return false;
		} // SetAlpahToZero

		public void SetDest(bool dest)
		{
			IsDest=dest;
		} // SetDest

		/// <summary>
		/// Ends any blend on the whole subtree; CalcAnimKey then sets the root's MaxChangeTime to
		/// 0, so the next ChangeAnim must restore it.
		/// </summary>
		public void ResetChangeAnimParam()
		{
			LastUseAnimNum=-1;
			MaxChangeTime=10.0f;
			CurrentChangeTime=0.0f;
			LastAnimKeyNum=0;
			LastAnimTime=0.0f;
			if(childInst!=null)	childInst.ResetChangeAnimParam();
			if(sibInst!=null)	sibInst.ResetChangeAnimParam();
		} // ResetChangeAnimParam

		public void SetEffect(bool isloop)
		{
			if(isloop)
				IsEffect=2;
			else
				IsEffect=1;
		} // SetEffect

		/// <summary>
		/// Returns identity when there is no effect data or none is playing. With an animation set
		/// the clock gains AnimSpeed*delta*60 per pass, otherwise a fixed EffectSpeed per call
		/// whatever the elapsed time; speed 1 and delta 1/60 add 1, moving one key.
		/// </summary>
		public Matrix EffectAnimCalc()
		{
			Matrix mat=Matrix.Identity;

			// エフェクトデータが入っていない場合は抜ける。
			if(ModelData.EffectData!=null)
			{
				// アニメーション中じゃない場合は抜ける。
				if(IsEffect!=0)
				{
					if(!HoldAnimTime)
					{
						if(ModelData.AnimSet!=null)	EffectAnimTime+=ModelData.AnimSet[CurrentUseAnimNum].AnimSpeed*(float)GV.P_System.GetDeltaTime(true)*60.0f;
						else						EffectAnimTime+=ModelData.EffectData[CurrentMotionSystemNumber].EffectSpeed;
					} // if
					// The loop steps several keys when a pass covers more than one; on wrapping to
					// key 0 a one-shot effect stops while a looping one continues.
					while(EffectAnimTime>=1)
					{
						EffectAnimTime-=1;
						EffectAnimKeyNum++;
						if(EffectAnimKeyNum>=60)
						{
							EffectAnimKeyNum=0;
							if(IsEffect==1)	IsEffect=0;
						} // if
					} // while
					mat=ModelData.EffectData[CurrentMotionSystemNumber].GetEffectMatrix(EffectAnimKeyNum,EffectAnimTime);
				} // if
			} // if

			return mat;
		} // EffectAnimCalc

		public void SetMotionSystem(int nummotion)
		{
			CurrentMotionSystemNumber=nummotion;
		} // SetMotionSystem

		public int GetMotionSystem()
		{
			return CurrentMotionSystemNumber;
		} // GetMotionSystem

		public void ChangePosition(float x, float y, float z)
		{
			PosiVec.X=x;	PosiVec.Y=y;	PosiVec.Z=z;
		} // ChangePositon

		public int GetKeyNum()
		{
			return CurrentAnimKeyNum;
		} // GetKeyNum

		public void PlusPosition(float dx, float dy, float dz)
		{
			PosiVec.X+=dx;	PosiVec.Y+=dy;	PosiVec.Z+=dz;
		} // PlusPosition

		public void ChangeAngle(float x, float y, float z)
		{
			RoteVec.X=x;	RoteVec.Y=y;	RoteVec.Z=z;
		} // ChangeAngle

		public void PlusAngle(float dx, float dy, float dz)
		{
			RoteVec.X+=dx;	RoteVec.Y+=dy;	RoteVec.Z+=dz;
		} // PlusAngle

		public void ChangeSize(float x, float y, float z)
		{
			SizeVec.X=x;	SizeVec.Y=y;	SizeVec.Z=z;
		} // ChangeSize

		public void PlusSize(float dx, float dy, float dz)
		{
			SizeVec.X+=dx;	SizeVec.Y+=dy;	SizeVec.Z+=dz;
		} // PlusSize

		/// <summary>
		/// Depth-first search for the node whose BoneNum is num, returning its Mat or identity if
		/// none matches; identity is also the not-found marker, so a match whose Mat is identity
		/// lets the search continue into siblings.
		/// </summary>
		public Matrix GetMatrix(int num)
		{
			Matrix m=Matrix.Identity;

			// ターゲットにすたら終了
			if(BoneNum==num)	return Mat;

			// 子供
			if(m==Matrix.Identity && childInst!=null)	m=childInst.GetMatrix(num);
			// 兄弟
			if(m==Matrix.Identity && sibInst!=null)	m=sibInst.GetMatrix(num);
			
			return m;
		} // GetMatrix

		/// <summary>
		/// With isfirst true this node becomes the root and recurses into itself with the model's
		/// first bone, so the root also stands for that bone; with isfirst false it takes the
		/// bone's number and builds child and sibling nodes, stopping at a null bone.
		/// </summary>
		protected void InitInstance(C_object obj, AnimBone bone, bool isfirst)
		{
			// フレーム初期化処理
			if(isfirst)
			{
				IsFirst=true;

				ModelData=obj;
				if(ModelData.MotionDataForFileEdit!=null)
					MController=ModelData.MotionDataForFileEdit;

				Mat=Matrix.Identity;
				InitInstance(obj,obj.FirstAnimFrame,false);
                
				if(ModelData.EffectData!=null)
					SetEffect(true);
			}
			else
			{
				// ボーン初期化処理
				if(bone==null)	return;
				BoneNum=bone.BoneNum;

				if(bone.ChildBone!=null)
					childInst=new ModelInstance(obj,bone.ChildBone,false);
				
				if(bone.SibBone!=null)
					sibInst=new ModelInstance(obj,bone.SibBone,false);
			} // if
		} // InitInstance

		/// <summary>
		/// Draws with the Mat values from the last pose pass, such as AnimCalc, without advancing
		/// the motion controller or the animation.
		/// </summary>
		public void Render()
		{
			// エフェクト設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				if(ModelData.EffectData[CurrentMotionSystemNumber].IsDest[CurrentAnimKeyNum]==1)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;

				GV.VARIABLE.GraphicDevice.SetTexture(0,ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]]);
			} // if
			else
			{
				if(IsDest)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
				
				if(ModelData.TexData!=null)
					GV.VARIABLE.GraphicDevice.SetTexture(0,ModelData.TexData[CurrentUseTexNum]);
			} // else

			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;

			// 透明度設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb((int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum],155,255,255).ToArgb();
			}
			else
			{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb((int)TexAlpha,155,255,255).ToArgb();
			} // else

			if(ModelData.AnimSet!=null)
			{
				if(ModelData.AnimSet[CurrentUseAnimNum].AnimData!=null)	RenderParts(this,true);
				else													RenderParts(this,false);
			}
			else
				GV.VARIABLE.GraphicDevice.Transform.World=Mat;

			ModelData.MeshData.RenderMesh();

			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.None;

			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb(255,255,255,255).ToArgb();
		} // Render

		// モデルをマトリックスを使用して描画
		public void Render(Matrix baseMat)
		{
			// For toon models the enlarged outline is drawn before the base model, with clockwise
			// culling, so only its back faces remain visible around the silhouette. Both passes
			// call CalcAnimKey, but only the outline pass advances the animation time when toon is on.
			if(ModelData.IsToon)
			{
				RenderShadow(baseMat);
				HoldAnimTime=true;
			} // if
			Render_Base(baseMat);
			HoldAnimTime=false;
		} // Render

		/// <summary>
		/// The motion controller runs 10 frames per unit of GetDeltaTime and wraps at GetNumFrame;
		/// its matrix is applied after baseMat, and its alpha replaces TexAlpha before the pose is
		/// built.
		/// </summary>
		private void Render_Base(Matrix baseMat)
		{
			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.CounterClockwise;
			Matrix motioncontroler=Matrix.Identity;

			// モーションコントローラー処理
			if(MController!=null)
			{
				// A delta of 0.25 adds 2.5, stepping two frames and leaving 0.5 as the fraction
				// passed to CalcData.
				MController_FrameTime+=(float)GV.P_System.GetDeltaTime(true)*10;
				while(MController_FrameTime>=1.0f)
				{
					MController_FrameTime-=1.0f;
					MController_FrameNum++;
					if(MController.GetNumFrame()<=MController_FrameNum)	MController_FrameNum=0;
				} // while
				MController.CalcData(MController_FrameNum,MController_FrameTime);
				motioncontroler=MController.GetCalcedMatrix();
				SetAlpha(MController.GetCalcedAlpha());
			} // if

			baseMat*= motioncontroler;
			CalcAnimKey(ModelData,baseMat,false);
			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.CounterClockwise;

			// エフェクト設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				// While an effect plays, the blend flag is read at CurrentAnimKeyNum and the
				// texture at EffectAnimKeyNum of the chosen effect; otherwise IsDest picks
				// DestinationAlpha over InvSourceAlpha.
				if(ModelData.EffectData[CurrentMotionSystemNumber].IsDest[CurrentAnimKeyNum]==1)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
				
				GV.VARIABLE.GraphicDevice.SetTexture(0,ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]]);
			} // if
			else
			{
				if(IsDest)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
				
				if(ModelData.TexData!=null)
				{
					GV.VARIABLE.GraphicDevice.SetTexture(0,ModelData.TexData[CurrentUseTexNum]);
				} // if
			} // else

			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;

			// 透明度設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				// Alpha comes from the texture factor: the effect's AlphaKey at the current effect
				// key, or TexAlpha, cast to int.
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb((int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum],155,255,255).ToArgb();
			} // if
			else
			{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb((int)TexAlpha,155,255,255).ToArgb();
			} // else

			// With animation data the bone matrices go into indexed world slots for vertex
			// blending; otherwise the whole mesh uses Mat as its single world matrix.
			if(ModelData.AnimSet!=null && ModelData.AnimSet.Count!=0)
			{
				if(ModelData.AnimSet[CurrentUseAnimNum].AnimData!=null)	RenderParts(this,true);
				else													RenderParts(this,false);
			}
			else
				GV.VARIABLE.GraphicDevice.Transform.World=Mat;

			ModelData.MeshData.RenderMesh();

			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.None;

			// Restores culling, texture arguments, blending and an opaque white texture factor so
			// later draws start from a known state.
			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1=TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb(255,255,255,255).ToArgb();
		} // Render_Base

		/// <summary>
		/// Outline pass for toon models: poses the bones with size enlarged by 1.5 and draws the
		/// shadow mesh with clockwise culling. When the model has textures and no effect plays, it
		/// draws untextured with alpha from the diffuse color; the motion controller is not
		/// applied.
		/// </summary>
		private void RenderShadow(Matrix baseMat)
		{
			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.CounterClockwise;
			Matrix motioncontroler=Matrix.Identity;
			CalcAnimKey(ModelData,baseMat,true);
			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.Clockwise;

			// エフェクト設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				if(ModelData.EffectData[CurrentMotionSystemNumber].IsDest[CurrentAnimKeyNum]==1)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
				
				GV.VARIABLE.GraphicDevice.SetTexture(0,ModelData.TexData[ModelData.EffectData[CurrentMotionSystemNumber].TexNum[EffectAnimKeyNum]]);
			} // if
			else
			{
				if(IsDest)
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.DestinationAlpha;
				else
					GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
				
				if(ModelData.TexData!=null)
				{
					GV.VARIABLE.GraphicDevice.SetTexture(0,null);
					GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.Diffuse;
				} // if
			} // else

			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;

			// 透明度設定
			if(ModelData.EffectData!=null && IsEffect!=0)
			{
				GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TFactor;
				GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb((int)ModelData.EffectData[CurrentMotionSystemNumber].AlphaKey[EffectAnimKeyNum],155,255,255).ToArgb();
			} // if

			if(ModelData.AnimSet!=null)
			{
				if(ModelData.AnimSet[CurrentUseAnimNum].AnimData!=null)	RenderParts(this,true);
				else													RenderParts(this,false);
			}
			else
				GV.VARIABLE.GraphicDevice.Transform.World=Mat;

			ModelData.MeshData.RenderShadowMesh();

			GV.VARIABLE.GraphicDevice.RenderState.CullMode=Cull.None;

			GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1=TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1=TextureArgument.TextureColor;
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.Disable;
			GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend=Blend.InvSourceAlpha;
			GV.VARIABLE.GraphicDevice.RenderState.TextureFactor=Color.FromArgb(255,255,255,255).ToArgb();
		} // RenderShadow

		/// <summary>
		/// Turns on three-weight vertex blending; bone matrices are uploaded only when isanim is
		/// true.
		/// </summary>
		private void RenderParts(ModelInstance originstance, bool isanim)
		{
			GV.VARIABLE.GraphicDevice.RenderState.VertexBlend=VertexBlend.ThreeWeights;
			if(isanim)
				SetMatrix();
		} // RenderParts

		/// <summary>
		/// Writes each node's Mat into world matrix slot BoneNum across the tree, so BoneNum has to
		/// match the bone indices the mesh's vertex blending uses.
		/// </summary>
		private void SetMatrix()
		{
			GV.VARIABLE.GraphicDevice.Transform.SetWorldMatrixByIndex(BoneNum,Mat);
			if(childInst!=null)	childInst.SetMatrix();
			if(sibInst!=null)	sibInst.SetMatrix();
		} // SetMatrix

		public void SetTexNum(int num)
		{
			CurrentUseTexNum=num;
		} // SetTexNum

		/// <summary>
		/// Begins a blend from the current animation to animnum that ends once GetDeltaTime has
		/// summed to MaxChangeTime, 10.
		/// </summary>
		public void ChangeAnim(int animnum)
		{
			SetChangeAnimParam(animnum,CurrentUseAnimNum);
			MaxChangeTime=10.0f;
			CurrentChangeTime=0.0f;
			CurrentChangeTime=0.0f;
		} // ChangeAnim

		/// <summary>
		/// Updates Mat on every node without drawing, so the parameterless Render can draw the
		/// current pose.
		/// </summary>
		public void AnimCalc(Matrix baseMat, int cAnimNum, float cDTime)
		{
			CalcAnimKey(ModelData,baseMat,false);
		} // AnimCalc
	
		/************************************************/
		/* Ｘファイルモデルアニメーション * キーの計算	*/
		/************************************************/
		private void CalcAnimKey(C_object model, Matrix baseMat, bool istoon)
		{
			// エフェクト
			Matrix eMat=Matrix.Identity;

			// エフェクト初期化
			if(IsEffect!=0)
			{
				// The effect matrix is multiplied in front of baseMat, so it acts before the
				// caller's transform.
				eMat=EffectAnimCalc();
				baseMat=Matrix.Multiply(eMat,baseMat);
			} // if

			// With MaxChangeTime 10 and delta 0.5, each pass adds 0.05, so 20 passes finish the
			// change; the MaxChangeTime check skips the division once it is 0.
			if(LastUseAnimNum!=-1 && MaxChangeTime!=0.0f && !HoldAnimTime)	CurrentChangeTime+=(float)GV.P_System.GetDeltaTime(true)/MaxChangeTime;
			if(LastUseAnimNum!=-1 && CurrentChangeTime>=1.0f)
			{
				ResetChangeAnimParam();
				LastUseAnimNum=-1;
				MaxChangeTime=0.0f;
				CurrentChangeTime=0.0f;
			} // if

			Matrix baseMat2,baseMat3,baseMat4;
			
			// The toon outline adds 1.5 to each size component, so (1,1,1) becomes (2.5,2.5,2.5).
			if(!istoon)
				baseMat4=Matrix.Scaling(SizeVec);
			else
			{
				Vector3 sizeadd=Vector3.Empty;
				sizeadd.X=SizeVec.X+1.5f;
				sizeadd.Y=SizeVec.Y+1.5f;
				sizeadd.Z=SizeVec.Z+1.5f;
				baseMat4=Matrix.Scaling(sizeadd);
			} // else

			baseMat2=Matrix.RotationYawPitchRoll(RoteVec.X,RoteVec.Y,RoteVec.Z);
			baseMat3=Matrix.Translation(PosiVec);
			// Row-vector order: scale, then rotation, then translation, then the caller's base
			// matrix.
			Mat=Matrix.Multiply(baseMat4,baseMat2);		// 拡大、回転
			Mat=Matrix.Multiply(Mat,baseMat3);					// 移動
			Mat=Matrix.Multiply(Mat,baseMat);					// モデル
	
			// Static models, or ones with an empty animation set, give every node the same matrix
			// and skip key evaluation.
			if(ModelData!=null && (!ModelData.IsAnimation || ModelData.AnimSet.Count==0))
			{
				SetMatToNoAnimFrame(Mat);
				return;
			}// if

			// Key time for this pass: 60*delta*AnimSpeed, so delta 1/60 at speed 1 moves exactly
			// one key; it is 0 during a held toon base pass.
			float d=HoldAnimTime?0.0f:60*(float)GV.P_System.GetDeltaTime(true)*model.AnimSet[CurrentUseAnimNum].AnimSpeed;
			if(LastUseAnimNum==-1)
				PlusTime(model.FirstAnimFrame,model,d,ref Mat);
			else
				PlusTimeWithChange(model.FirstAnimFrame,model,d,ref Mat,LastAnimTime,LastAnimKeyNum,CurrentChangeTime);
		} // CalcAnimKey

		private void SetMatToNoAnimFrame(Matrix m)
		{
			Mat=m;
			if(childInst!=null)	childInst.SetMatToNoAnimFrame(m);
			if(sibInst!=null)	sibInst.SetMatToNoAnimFrame(m);
		} // SetMatToNoAnimFrame

		/// <summary>
		/// Advances this node's key clock, evaluates its key and recurses: the child gets this
		/// node's matNoOffset as its parent matrix, while the sibling gets the same parent matrix
		/// m. Every node receives the same time, so the nodes' clocks move together, and the key
		/// index wraps at 60 whatever the animation's key count.
		/// </summary>
		private void PlusTime(AnimBone bone, C_object obj, float time, ref Matrix m)
		{
			Matrix matNoOffset=Matrix.Identity;

			if(!IsFirst)
				Mat=m;	//作成した行列セット
			CurrentAnimTime+=time;
			while(CurrentAnimTime>=1.0f)
			{
				CurrentAnimTime-=1.0f;
				CurrentAnimKeyNum++;
				if(CurrentAnimKeyNum==60)
					CurrentAnimKeyNum=0;
			} // while
			CalcKey(bone,obj.AnimSet[CurrentUseAnimNum].AnimData[bone.BoneNum],ref m,ref matNoOffset);

			if(childInst!=null)	childInst.PlusTime(bone.ChildBone,obj,time,ref matNoOffset);
			if(sibInst!=null)	sibInst.PlusTime(bone.SibBone,obj,time,ref m);
		} // PlusTime

		/// <summary>
		/// Same walk as PlusTime, but each node mixes its current key with the frozen old pose by
		/// cTime.
		/// </summary>
		private void PlusTimeWithChange(AnimBone bone, C_object obj, float time, ref Matrix m,float ltimeDelta, int ltimeKey, float cTime)
		{
			Matrix matNoOffset=Matrix.Identity;

			if(!IsFirst)
				Mat=m;	//作成した行列セット
			CurrentAnimTime+=time;
			while(CurrentAnimTime>=1.0f)
			{
				CurrentAnimTime-=1.0f;
				CurrentAnimKeyNum++;
				if(CurrentAnimKeyNum==60)
					CurrentAnimKeyNum=0;
			} // while

			CalcKeyWithChange(bone,obj.AnimSet[CurrentUseAnimNum].AnimData[bone.BoneNum],ref m,ref matNoOffset,obj.AnimSet[LastUseAnimNum].AnimData[bone.BoneNum],ltimeDelta,ltimeKey,cTime);

			if(childInst!=null)
				childInst.PlusTimeWithChange(bone.ChildBone,obj,time,ref matNoOffset,ltimeDelta,ltimeKey,cTime);

			if(sibInst!=null)
				sibInst.PlusTimeWithChange(bone.SibBone,obj,time,ref m,ltimeDelta,ltimeKey,cTime);
		} // PlusTimeWithChange
		
		/****************************************/
		/* X ファイルモデルのキーの計算			*/
		/****************************************/
		private void CalcKey(AnimBone bone, Animation aniFra, ref Matrix m, ref Matrix matNoOffset)
		{
			Matrix matPosi,matScale,matRot;
			Quaternion key;
			Matrix matR;
			
			// On the last key the target wraps to key 0; with 60 keys, key 59 and fraction 0.25
			// weight key 59 by 0.75 and key 0 by 0.25. Position and scale keys are weighted and
			// summed, and rotation uses slerp.
			if(CurrentAnimKeyNum==aniFra.Key.NumKey-1)
			{
				matPosi=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[0],CurrentAnimTime);
				matScale=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[0],CurrentAnimTime);
				key=Quaternion.Slerp(aniFra.Key.rotaKey[CurrentAnimKeyNum],aniFra.Key.rotaKey[0],CurrentAnimTime);
			}// if
			else
			{
				matPosi=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum+1],CurrentAnimTime);
				matScale=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum+1],CurrentAnimTime);
				key=Quaternion.Slerp(aniFra.Key.rotaKey[CurrentAnimKeyNum],aniFra.Key.rotaKey[CurrentAnimKeyNum+1],CurrentAnimTime);
			}// else

			// The local bone transform is scale, then rotation, then position, then the parent
			// matrix m.
			matR=Matrix.RotationQuaternion(key);
			matR=Matrix.Multiply(matScale,matR);
			matNoOffset=Matrix.Multiply(matR,matPosi);

			Matrix trans=Matrix.Invert(bone.MatTrans);	//パーツのオフセットマトリックスの逆数を作っておく。
			matNoOffset=Matrix.Multiply(matNoOffset,m);
			if(BoneNum==-1 || BoneNum==0)	//頭
				matNoOffset=Matrix.Multiply(trans,matNoOffset);

			// Skinned bones put their offset matrix in front for uploading, while matNoOffset,
			// without it, is what the child builds on.
			if(bone.IsBone)	Mat=Matrix.Multiply(bone.MatOffset,matNoOffset);	//最初の基準はオフセットマトリックス
			else			Mat=matNoOffset;
		} // CalcKey

		/****************************************/
		/* X ファイルモデルのキーの計算			*/
		/****************************************/
		public void CalcKeyWithChange(AnimBone bone, Animation aniFra, ref Matrix m, ref Matrix matNoOffset, Animation lAniFra, float ltimeDelta, int ltimeKey, float cTime)
		{
			Matrix matPosi,matScale,matRot;
			Quaternion key;
			Matrix matR;

			// 変化前の変化率を計算する。

			Matrix lmatPosi,lmatScale;
			Quaternion lkey;

			// The old animation is sampled at the key and fraction frozen by SetChangeAnimParam,
			// wrapping at its last key in the same way.
			if(LastAnimKeyNum==lAniFra.Key.NumKey-1)
			{
				lmatPosi=GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[LastAnimKeyNum],1-LastAnimTime)+
						 GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[0],LastAnimTime);
				lmatScale=GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[LastAnimKeyNum],1-LastAnimTime)+
						  GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[0],LastAnimTime);
				lkey=Quaternion.Slerp(lAniFra.Key.rotaKey[LastAnimKeyNum],lAniFra.Key.rotaKey[0],LastAnimTime);
			}// if
			else
			{
				lmatPosi=GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[LastAnimKeyNum],1-LastAnimTime)+
						 GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.posiKey[LastAnimKeyNum+1],LastAnimTime);
				lmatScale=GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[LastAnimKeyNum],1-LastAnimTime)+
						  GV.P_Graphic.MatrixMultipltWithFloat(lAniFra.Key.scaleKey[LastAnimKeyNum+1],LastAnimTime);
				lkey=Quaternion.Slerp(lAniFra.Key.rotaKey[LastAnimKeyNum],lAniFra.Key.rotaKey[LastAnimKeyNum+1],LastAnimTime);
			}// else

			// キー計算

			if(CurrentAnimKeyNum==aniFra.Key.NumKey-1)
			{
				matPosi=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[0],CurrentAnimTime);
				matScale=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[0],CurrentAnimTime);
				key=Quaternion.Slerp(aniFra.Key.rotaKey[CurrentAnimKeyNum],aniFra.Key.rotaKey[0],CurrentAnimTime);
			}// if
			else
			{
				matPosi=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.posiKey[CurrentAnimKeyNum+1],CurrentAnimTime);
				matScale=GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum],1-CurrentAnimTime)+
						GV.P_Graphic.MatrixMultipltWithFloat(aniFra.Key.scaleKey[CurrentAnimKeyNum+1],CurrentAnimTime);
				key=Quaternion.Slerp(aniFra.Key.rotaKey[CurrentAnimKeyNum],aniFra.Key.rotaKey[CurrentAnimKeyNum+1],CurrentAnimTime);
			}// else

			// 計算後の変化処理
			matPosi	=GV.P_Graphic.MatrixMultipltWithFloat(lmatPosi,1-cTime)+	GV.P_Graphic.MatrixMultipltWithFloat(matPosi,cTime);
			// The two poses are mixed by cTime: at 0.3, position and scale keep 70% of the old
			// pose and rotation is slerped 30% toward the new one.
			matScale=GV.P_Graphic.MatrixMultipltWithFloat(lmatScale,1-cTime)+	GV.P_Graphic.MatrixMultipltWithFloat(matScale,cTime);
			key		=Quaternion.Slerp(lkey,key,cTime);

			matR=Matrix.RotationQuaternion(key);
			matR=Matrix.Multiply(matScale,matR);
			matNoOffset=Matrix.Multiply(matR,matPosi);

			Matrix trans=Matrix.Invert(bone.MatTrans);	//パーツのオフセットマトリックスの逆数を作っておく。
			matNoOffset=Matrix.Multiply(matNoOffset,m);
			if(BoneNum==-1 || BoneNum==0)	//頭
				matNoOffset=Matrix.Multiply(trans,matNoOffset);

			if(bone.IsBone)	Mat=Matrix.Multiply(bone.MatOffset,matNoOffset);	//最初の基準はオフセットマトリックス
			else			Mat=matNoOffset;
		} // CalcKeyWithChange

		/// <summary>
		/// Ends the child and sibling subtrees before this node.
		/// </summary>
		public void End()
		{
			if(childInst!=null)	childInst.End();
			if(sibInst!=null)	sibInst.End();

			Dispose();
		} // End

		public void Dispose() { /* 解放は呼び出し側で行っている。 */}
	} // ModelInstance
}
