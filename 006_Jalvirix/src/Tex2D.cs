/*
 * Draws one textured screen-space quad with Direct3D, either from a global system texture, a
 * script texture or its own loaded image. The quad can show one of several UV rectangles
 * ("vertices", used as animation frames), and can be tinted, faded and rotated about its centre.
 * Setters only store values and mark the object dirty; ParamSet rebuilds a four-vertex buffer from
 * them, and Draw calls it before handing this object to the chosen texture's Draw. Draw also
 * advances either a frame-stepping animation or an alpha cross-fade between frames 0 and 1. End
 * releases the buffer and any owned texture.
 */
using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
	/// <summary>
	/// 2D描画用テクスチャ
	/// </summary>
	public class Tex2D : IDisposable
	{
		// 頂点バッファ
		public VertexBuffer vertexBuffer = null;

		// 頂点のテクスチャＵＶ
		float [] tex_su;
		float [] tex_sv;
		float [] tex_eu;
		float [] tex_ev;

		// 提供するバーテックスの数
		int NumUseVert = 0;
		/// <summary>
		/// UseVertNum is the index of the UV rectangle now shown; NumUseVert above is how many
		/// rectangles the four tex_ arrays hold, and every index must stay below it.
		/// </summary>
		int UseVertNum = 0;

		// テクスチャの色を塗る色 rgb
		System.Drawing.Color TexColor;

		// 自分が描画するオリジナルテクスチャ
		public TexData OrigTexture = null;
		// 目印
		int GlobalTexNum = -1;
		// 描写位置
		float Posi_X = 0;
		float Posi_Y = 0;
		int Width = 0;
		int Height = 0;
		/// <summary>
		/// cut_width and cut_height are the quad size ParamSet actually draws; the constructors and
		/// ChangeSize keep them equal to Width and Height.
		/// </summary>
		int cut_width = 0;
		int cut_height = 0;

		// 現在のテキストアルファ値
		int alpha = 255;

		// 回転
		float Rote = 0;
		// 回転先インデックス
		public bool dest_one = false;

		// ステータスが変更されたかどうか
		bool IsChangeStatus = false;

		// グローバルテクスチャを使用するか否か
		bool IsUseGlobalGraph = true;

		public int Mode = 0;
		public float Alpha_Control = 0;

		// ----アニメーション変数

		// 1フレーム再生時間
		float AnimTimeSpan = 0f;

		// 現在のフレーム
		int CurrentFrameNum = 0;
		// このフレームの現在の経過時間
		float CurrentAnimTime = 0f;
		// アニメーションタイプ
		bool IsAlphaAnim = false;
		// アニメーションモードフラグ
		bool AlphaAnimModeTimeUp = true;

		/// <summary>
		/// コンストラクタ
		/// グローバルテクスチャ用
		/// img_num→使用するグローバル画像のインデックス
		/// numvert→使用する頂点数
		/// p_x,p_y→貼り付け位置
		/// width,height→表示分のサイズ
		/// </summary>
		public Tex2D(int g_texnum, int numvert,
			float p_x, float p_y,
			int width, int height)
		{
			// With IsUseGlobalGraph true and a non-negative GlobalTexNum, Draw and SetTexUV use
			// GV.VARIABLE.SystemTexture[GlobalTexNum].
			IsUseGlobalGraph = true;
			GlobalTexNum = g_texnum;

			// 頂点数セット
			NumUseVert = numvert;

			// 座標セット
			Posi_X = p_x;
			Posi_Y = p_y;

			// 表示分サイズセット
			Width = width;
			Height = height;

			// 切り取りサイズをセットする
			cut_height = Height;
			cut_width = Width;

			// One slot per frame: start U/V and end U/V of that frame's rectangle, as fractions of
			// the texture size.
			tex_su = new float[NumUseVert];
			tex_sv = new float[NumUseVert];
			tex_eu = new float[NumUseVert];
			tex_ev = new float[NumUseVert];

			// すべての座標をからっぽに
			for (int a = 0; a < NumUseVert; a++)
			{
				// Until SetTexUV is called, every frame maps the whole texture (0 to 1 on both
				// axes).
				tex_su[a] = 0f;
				tex_sv[a] = 0f;
				tex_eu[a] = 1f;
				tex_ev[a] = 1f;
			}

			// Marked dirty so the first Draw builds the vertex buffer.
			IsChangeStatus = true;

			Mode = 0;
			Alpha_Control = 0;

			TexColor = System.Drawing.Color.FromArgb(255, 255, 255);
		}
		/// <summary>
		/// コンストラクタ
		/// オリジナルテクスチャ用
		/// numvert→使用する頂点数
		/// texpath→画像パス
		/// origtex_width,origtex_height→画像サイズ
		/// p_x,p_y→貼り付け位置
		/// s_x,s_y→表示分のサイズ
		/// </summary>
		public Tex2D(int numvert, string texpath,
			int origtex_width, int origtex_height,
			float p_x, float p_y, int s_x, int s_y)
		{
			// GlobalTexNum of -1 sends Draw to OrigTexture; SetTexUV picks OrigTexture because it
			// is non-null.
			IsUseGlobalGraph = true;
			OrigTexture = new TexData(texpath, origtex_width, origtex_height);
			GlobalTexNum = -1;

			// 頂点数セット
			NumUseVert = numvert;

			// 座標セット
			Posi_X = p_x;
			Posi_Y = p_y;

			// 表示分サイズセット
			Width = s_x;
			Height = s_y;

			// 切り取りサイズをセットする
			cut_height = Height;
			cut_width = Width;

			tex_su = new float[NumUseVert];
			tex_sv = new float[NumUseVert];
			tex_eu = new float[NumUseVert];
			tex_ev = new float[NumUseVert];

			// すべての座標をからっぽに
			for (int a = 0; a < NumUseVert; a++)
			{
				tex_su[a] = 0f;
				tex_sv[a] = 0f;
				tex_eu[a] = 1f;
				tex_ev[a] = 1f;
			}

			IsChangeStatus = true;

			TexColor = System.Drawing.Color.FromArgb(255, 255, 255);
		}
		/// <summary>
		/// コンストラクタ
		/// スクリプト展開用
		/// グローバルテクスチャ用
		/// img_num→使用するグローバル画像のインデックス
		/// numvert→使用する頂点数
		/// p_x,p_y→貼り付け位置
		/// width,height→表示分のサイズ
		/// </summary>
		public Tex2D(int g_texnum, int numvert,
			float p_x, float p_y,
			int width, int height, bool isscript)
		{
			// IsUseGlobalGraph false makes Draw and SetTexUV index GV.Script_V.Tex instead of the
			// system texture table.
			IsUseGlobalGraph = false;
			GlobalTexNum = g_texnum;

			// 頂点数セット
			NumUseVert = numvert;

			// 座標セット
			Posi_X = p_x;
			Posi_Y = p_y;

			// 表示分サイズセット
			Width = width;
			Height = height;

			// 切り取りサイズをセットする
			cut_height = Height;
			cut_width = Width;

			tex_su = new float[NumUseVert];
			tex_sv = new float[NumUseVert];
			tex_eu = new float[NumUseVert];
			tex_ev = new float[NumUseVert];

			// すべての座標をからっぽに
			for (int a = 0; a < NumUseVert; a++)
			{
				tex_su[a] = 0f;
				tex_sv[a] = 0f;
				tex_eu[a] = 1f;
				tex_ev[a] = 1f;
			}

			IsChangeStatus = true;

			TexColor = System.Drawing.Color.FromArgb(255, 255, 255);
		}

		/// <summary>
		/// アニメーション用パラメータセット
		/// isanim→0=全体描画アニメ、1=αアニメ
		/// span→１フレームの描画時間
		/// </summary>
		public void SetAnimParam(int isanim, float span)
		{
			// Any isanim other than 0 or 1 sets the span to 0, which turns off both animation
			// branches in Draw.
			switch (isanim)
			{
				case 0:
					AnimTimeSpan = span;
					IsAlphaAnim = false;
					break;
				case 1:
					AnimTimeSpan = span;
					IsAlphaAnim = true;
					break;
				default:
					AnimTimeSpan = 0f;
					IsAlphaAnim = false;
					break;
			}
		}

		/// <summary>
		/// 描画前の情報セット
		/// </summary>
		public void ParamSet()
		{
			// パラメータ チェック
			if (vertexBuffer != null)
				vertexBuffer.Dispose();

			// バーテックスバッファ生成
			vertexBuffer = new VertexBuffer(
			typeof(CustomVertex.TransformedColoredTextured), 4, GV.VARIABLE.GraphicDevice,
				Usage.None, CustomVertex.TransformedColoredTextured.Format, Pool.Default);

			// バーテックスバッファロック
			GraphicsStream gs = vertexBuffer.Lock(0, 0, LockFlags.None);

			// Each call disposes and recreates the buffer, locks it, then clamps alpha to 0..255
			// and stores the clamped value back, so GetAlpha reports it after the next rebuild.
			CustomVertex.TransformedColoredTextured[] verts = new CustomVertex.TransformedColoredTextured[4];

			// 透明度制限する
			if (alpha > 255)
				alpha = 255;
			else if (alpha < 0)
				alpha = 0;

			// 座標の位置をずらします
			if (Rote == 0)
			{
				// Corners go top-left, top-right, bottom-left, bottom-right; Rhw 1 marks them as
				// already in screen pixels, and the UVs come from the current frame's rectangle.
				verts[0].X = Posi_X;
				verts[0].Y = Posi_Y;
				verts[0].Z = 0.5f;
				verts[0].Rhw = 1;
				// The tint's RGB is kept and its alpha replaced by the current alpha.
				verts[0].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[0].Tu = tex_su[UseVertNum];
				verts[0].Tv = tex_sv[UseVertNum];

				verts[1].X = Posi_X + cut_width;
				verts[1].Y = Posi_Y;
				verts[1].Z = 0.5f;
				verts[1].Rhw = 1;
				verts[1].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[1].Tu = tex_eu[UseVertNum];
				verts[1].Tv = tex_sv[UseVertNum];

				verts[2].X = Posi_X;
				verts[2].Y = Posi_Y + cut_height;
				verts[2].Z = 0.5f;
				verts[2].Rhw = 1;
				verts[2].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[2].Tu = tex_su[UseVertNum];
				verts[2].Tv = tex_ev[UseVertNum];

				verts[3].X = Posi_X + cut_width;
				verts[3].Y = Posi_Y + cut_height;
				verts[3].Z = 0.5f;
				verts[3].Rhw = 1;
				verts[3].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[3].Tu = tex_eu[UseVertNum];
				verts[3].Tv = tex_ev[UseVertNum];

			}
			else
			{
				// Same corners and UVs, but each position is first turned about the quad centre by
				// RotePoint.
				Vector2 v;
				v = RotePoint(Posi_X, Posi_Y);
				verts[0].X = v.X;
				verts[0].Y = v.Y;
				verts[0].Z = 0.5f;
				verts[0].Rhw = 1;
				verts[0].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[0].Tu = tex_su[UseVertNum];
				verts[0].Tv = tex_sv[UseVertNum];

				v = RotePoint(Posi_X + cut_width, Posi_Y);
				verts[1].X = v.X;
				verts[1].Y = v.Y;
				verts[1].Z = 0.5f;
				verts[1].Rhw = 1;
				verts[1].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[1].Tu = tex_eu[UseVertNum];
				verts[1].Tv = tex_sv[UseVertNum];

				v = RotePoint(Posi_X, Posi_Y + cut_height);
				verts[2].X = v.X;
				verts[2].Y = v.Y;
				verts[2].Z = 0.5f;
				verts[2].Rhw = 1;
				verts[2].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[2].Tu = tex_su[UseVertNum];
				verts[2].Tv = tex_ev[UseVertNum];

				v = RotePoint(Posi_X + cut_width, Posi_Y + cut_height);
				verts[3].X = v.X;
				verts[3].Y = v.Y;
				verts[3].Z = 0.5f;
				verts[3].Rhw = 1;
				verts[3].Color = System.Drawing.Color.FromArgb(alpha, TexColor).ToArgb();
				verts[3].Tu = tex_eu[UseVertNum];
				verts[3].Tv = tex_ev[UseVertNum];
			}

			// データ書き込み
			gs.Write(verts);
			// アンロック
			vertexBuffer.Unlock();

			// Cleared so Draw skips the rebuild until a setter marks a change again.
			IsChangeStatus = false;
			return;
		}

		/// <summary>
		/// 回転先の座標を計算する
		/// </summary>
		protected Vector2 RotePoint(float x, float y)
		{
			// Finds where point (x, y) lands when turned by Rote radians about the quad centre;
			// the centre uses integer halves, so a width of 5 gives an offset of 2.
			Matrix ma = Matrix.Identity;
			Matrix m_center = Matrix.Identity;
			Vector2 ret = Vector2.Empty;

			// 現在の位置を平行移動
			ma.Translate(x, y, 0.5f);

			// 画像の現在の中心座標を平行移動
			m_center.Translate(Posi_X + cut_width / 2, Posi_Y + cut_height / 2, 0.5f);

			// Subtracting the centre matrix leaves the point's offset from the centre in the
			// translation row M41/M42.
			ma -= m_center;

			// 回転行列生成
			Matrix mb = Matrix.Identity;
			// For example, with Rote equal to pi a corner at offset (-50, -25) becomes (50, 25).
			mb.RotateZ(Rote);

			// 回転行列を平行移動する行列に掛算
			ma *= mb;

			// Adding the centre back gives screen coordinates: a 100x50 quad at (0, 0) turned by
			// pi puts its top-left corner at (100, 50).
			ma += m_center;

			ret.X = ma.M41;
			ret.Y = ma.M42;
			return ret;
		}

		/// <summary>
		/// 現在表示するテクスチャバーテックスにUVをセットして、描画する座標を変更する
		/// </summary>
		public void SetTexUV(int vertnum, int te_su, int te_sv, int wid, int hei)
		{
			// 存在する頂点数かチェック
			if (vertnum >= tex_eu.Length || vertnum < 0)
				System.Windows.Forms.MessageBox.Show("SetTexUVにおけるバーテックス番号が不正です");

			// テクスチャを使い分ける
			if (OrigTexture == null)
			{
				// Pixel rectangle to UV fractions: on a 256-pixel-wide texture, te_su 64 and wid
				// 32 give start U 0.25 and end U 0.375.
				TexData tex = IsUseGlobalGraph ? GV.VARIABLE.SystemTexture[GlobalTexNum] : GV.Script_V.Tex[GlobalTexNum];
				tex_su[vertnum] = (float)te_su / (float)tex.GetWidth();
				tex_sv[vertnum] = (float)te_sv / (float)tex.GetHeight();
				tex_eu[vertnum] = ((float)te_su + (float)wid) / (tex.GetWidth());
				tex_ev[vertnum] = ((float)te_sv + (float)hei) / (tex.GetHeight());
			}
			else
			{
				tex_su[vertnum] = (float)te_su / (float)OrigTexture.GetWidth();
				tex_sv[vertnum] = (float)te_sv / (float)OrigTexture.GetHeight();
				tex_eu[vertnum] = ((float)te_su + (float)wid) / (OrigTexture.GetWidth());
				tex_ev[vertnum] = ((float)te_sv + (float)hei) / (OrigTexture.GetHeight());
			}

		}

		/// <summary>
		/// 画像アルファ値セット
		/// </summary>
		public void ChangeAlpha(int a)
		{
			// Values outside 0..255 are accepted here and only clamped when ParamSet runs.
			alpha = a;
			IsChangeStatus = true;
		}

		/// <summary>
		/// 画像アルファ値ゲット
		/// </summary>
		public int GetAlpha()
		{
			return alpha;
		}

		/// <summary>
		/// テクスチャの色を塗る
		/// </summary>
		public void SetTexColor(int red, int green, int blue)
		{
			// The alpha from FromArgb is not used, since ParamSet substitutes the current alpha.
			TexColor = System.Drawing.Color.FromArgb(red, green, blue);
			IsChangeStatus = true;
		}
		/// <summary>
		/// テクスチャの色を塗る
		/// </summary>
		public void TexTexColor(System.Drawing.Color color)
		{
			TexColor = color;
			IsChangeStatus = true;
		}

		/// <summary>
		/// 描画位置変更
		/// </summary>
		public void ChangePosition(float x, float y)
		{
			// Only stored; the new position takes effect when Draw next rebuilds the buffer.
			Posi_X = x;
			Posi_Y = y;
			IsChangeStatus = true;
		}

		/// <summary>
		/// 描画位置の相対移動
		/// </summary>
		public void ChangePositionPlus(float dx, float dy)
		{
			Posi_X += dx;
			Posi_Y += dy;
			IsChangeStatus = true;
		}

		/// <summary>
		/// 回転させるときにはここを！
		/// </summary>
		public void ChangeRoteAngle(float angle)
		{
			// The angle is in radians, as passed on to Matrix.RotateZ; zero makes ParamSet use the
			// unrotated path.
			Rote = angle;
			IsChangeStatus = true;
		}
		public void ChangeRoteAnglePlus(float dangle)
		{
			Rote += dangle;
			IsChangeStatus = true;
		}
		public float GetAngle()
		{
			return Rote;
		}

		/// <summary>
		/// X座標ゲット
		/// </summary>
		public int GetPosi_X()
		{
			// The cast drops the fraction toward zero, so 10.7 returns 10 and -1.5 returns -1.
			return (int)Posi_X;
		}

		public int GetVertNum()
		{
			return UseVertNum;
		}
		/// <summary>
		/// Y座標ゲット
		/// </summary>
		public int GetPosi_Y()
		{
			return (int)Posi_Y;
		}

		/// <summary>
		/// 使用するバーテックスの指定
		/// </summary>
		public void ChangeUseVertexNum(int num)
		{
			// チェック
			if (NumUseVert <= num || num < 0)
				System.Windows.Forms.MessageBox.Show("使用するバーテックスの数字が異常です");
			UseVertNum = num;
			IsChangeStatus = true;
		}

		/// <summary>
		/// サイズ（表示するテクスチャの幅）変更
		/// </summary>
		public void ChangeSize(int x, int y)
		{
			// Passing NOCHANGE keeps the current size on that axis.
			if (x != CO_CONST.NOCHANGE)
			{
				// Both the nominal and drawn sizes change together; Width itself is not read when
				// drawing.
				Width = x;
				cut_width = x;
			}
			if (y != CO_CONST.NOCHANGE)
			{
				Height = y;
				cut_height = y;
			}
			IsChangeStatus = true;
		}

		/// <summary>
		/// 描画
		/// </summary>
		public void Draw()
		{
			// swap_alpha stays 0 unless the alpha animation branch below computes it.
			int swap_alpha = 0;
			float a_swap = 0;
			// アニメーションの更新
			if (AnimTimeSpan != 0 && IsAlphaAnim == false)
			{
				// 時間からみた各フレームへの移動
				CurrentAnimTime += (float)GV.P_System.GetDeltaTime(true);
				// Delta time accumulates until a whole span has passed, then at most one frame is
				// advanced per Draw call.
				if (CurrentAnimTime >= AnimTimeSpan)
				{
					// Subtracting keeps the leftover time, so a span of 0.1 and an accumulated
					// 0.13 leave 0.03 toward the next frame.
					CurrentAnimTime -= AnimTimeSpan;

					// 変更
					if (UseVertNum != NumUseVert - 1)
						ChangeUseVertexNum(UseVertNum + 1);
					else
						ChangeUseVertexNum(0);
				}
			}
			else if (AnimTimeSpan != 0 && IsAlphaAnim == true)
			{
				// Ａｌｐｈａアニメ
				a_swap = (float)GV.P_System.GetAllTime() % (AnimTimeSpan * 2);
				// The remainder over twice the span forms a triangle wave: with span 1, total time
				// 2.5 gives 0.5 and 3.25 gives 2 - 1.25 = 0.75.
				if (a_swap < AnimTimeSpan)
				{
					CurrentAnimTime = a_swap;
				}
				else
				{
					CurrentAnimTime = AnimTimeSpan * 2 - a_swap;
				}
				// Those values become alpha (int)(0.5 * 255) = 127 and (int)(0.75 * 255) = 191.
				swap_alpha = (int)((CurrentAnimTime / AnimTimeSpan) * 255);
			}

			// 全体表示モード
			if (IsAlphaAnim == false)
			{
				// 描画前のパラメータセット処理
				if (IsChangeStatus == true)
					ParamSet();
				// 描画
				if (IsUseGlobalGraph == false)
					GV.Script_V.Tex[GlobalTexNum].Draw(this);
				else if (GlobalTexNum != -1)
					GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
				else
					OrigTexture.Draw(this);
			}
			else
			{
				// 一枚目
				ChangeUseVertexNum(0);
				// Frame 0 is drawn fully opaque underneath, and the buffer is rebuilt for each
				// layer, so the alpha mode needs at least two frames or ChangeUseVertexNum shows
				// its warning.
				ChangeAlpha(255);
				ParamSet();
				if (IsUseGlobalGraph == false)
					GV.Script_V.Tex[GlobalTexNum].Draw(this);
				else if (GlobalTexNum != -1)
					GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
				else
					OrigTexture.Draw(this);

				// 二枚目
				ChangeUseVertexNum(1);
				// Frame 1 is drawn over it with the triangle-wave alpha, fading in and out once
				// every two spans.
				ChangeAlpha(swap_alpha);
				ParamSet();
				if (IsUseGlobalGraph == false)
					GV.Script_V.Tex[GlobalTexNum].Draw(this);
				else if (GlobalTexNum != -1)
					GV.VARIABLE.SystemTexture[GlobalTexNum].Draw(this);
				else
					OrigTexture.Draw(this);
			}
		}

		public void Dispose()
		{
		}

		/// <summary>
		/// Releases the vertex buffer and, if this object loaded its own image, that texture too; a
		/// global or script texture is left alone.
		/// </summary>
		public void End()
		{
			if (vertexBuffer != null)
				vertexBuffer.Dispose();

			if (OrigTexture != null)
				OrigTexture.Dispose();

			Dispose();
		}
	}		// ENDS クラスＤＸ９画像制御
}
