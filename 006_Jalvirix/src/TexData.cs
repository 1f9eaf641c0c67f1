/*
 * Wraps a Direct3D texture loaded from a file and draws it as a four-vertex triangle strip from
 * the vertex buffer held by a Tex2D, BillBoard or BillBoardFix. Each draw method returns early
 * when there is no device or texture, sets the texture and stream source, picks the vertex format
 * for that buffer's layout and draws two triangles. When the buffer's dest_one flag is set, the
 * destination blend is switched to One for that draw and then set to InvSourceAlpha.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
	public class TexData: System.IDisposable
	{
		private string Path;
		public Microsoft.DirectX.Direct3D.Texture Tex = null;
		private int Width = 0;
		private int Height = 0;


		/// <summary>
		/// Parameters come as height then width; GetWidth and GetHeight return these stored values,
		/// not the size of the loaded texture.
		/// </summary>
		public TexData(string path, int hei, int wid)
		{
			Path = path;
			Width = wid;
			Height = hei;

			System.IO.Stream TexStream = new System.IO.FileStream(this.Path, System.IO.FileMode.Open, System.IO.FileAccess.Read);
			// Width and height 0 let the loader take the size from the image file, one mip level
			// is created, and the Managed pool lets Direct3D restore the texture after a device
			// reset. A missing file throws from the FileStream before anything is loaded.
			Tex = Microsoft.DirectX.Direct3D.TextureLoader.FromStream(GV.VARIABLE.GraphicDevice, TexStream, 0, 0, 1, Microsoft.DirectX.Direct3D.Usage.None, Microsoft.DirectX.Direct3D.Format.Unknown, Microsoft.DirectX.Direct3D.Pool.Managed, Microsoft.DirectX.Direct3D.Filter.Linear, Microsoft.DirectX.Direct3D.Filter.Linear, 0);
			TexStream.Dispose();
		}

		public int GetWidth()
		{
			return Width;
		}

		public int GetHeight()
		{
			return Height;
		}

		public void Draw(Tex2D vdata)
		{
			//テクスチャの描画
			if(GV.VARIABLE.GraphicDevice == null)
				return;
			if(this.Tex == null)
				return;
			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.One;
			GV.VARIABLE.GraphicDevice.SetTexture(0, this.Tex);
			GV.VARIABLE.GraphicDevice.SetStreamSource(0, vdata.vertexBuffer, 0);
			// Transformed vertices carry screen positions, so this quad bypasses the world, view
			// and projection transforms.
			GV.VARIABLE.GraphicDevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Transformed | Microsoft.DirectX.Direct3D.VertexFormats.Diffuse | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;
			GV.VARIABLE.GraphicDevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);
			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
		}

		public void Draw(BillBoard vdata)
		{
			//テクスチャの描画
			if(GV.VARIABLE.GraphicDevice == null)
				return;
			if(this.Tex == null)
				return;
			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.One;
			GV.VARIABLE.GraphicDevice.SetTexture(0, this.Tex);
			GV.VARIABLE.GraphicDevice.SetStreamSource(0, vdata.vertexBuffer, 0);
			// These sampler settings stay on stage 0 after this call, so later draws inherit them
			// unless they set their own.
			GV.VARIABLE.GraphicDevice.SetSamplerState(0, Microsoft.DirectX.Direct3D.SamplerStageStates.MinFilter, 2);
			GV.VARIABLE.GraphicDevice.SetSamplerState(0, Microsoft.DirectX.Direct3D.SamplerStageStates.MipFilter, 2);
			GV.VARIABLE.GraphicDevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Position | Microsoft.DirectX.Direct3D.VertexFormats.Diffuse | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;
			GV.VARIABLE.GraphicDevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);

			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
		}

		public void DrawBill(BillBoard vdata)
		{
			//テクスチャの描画
			if(GV.VARIABLE.GraphicDevice == null)
				return;
			if(this.Tex == null)
				return;
			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.One;
			GV.VARIABLE.GraphicDevice.SetTexture(0, this.Tex);
			GV.VARIABLE.GraphicDevice.SetStreamSource(0, vdata.vertexBuffer, 0);
			// This format has no Diffuse component, so the buffer's vertices hold only position
			// and texture coordinates.
			GV.VARIABLE.GraphicDevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Position | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;
			GV.VARIABLE.GraphicDevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);

			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
		}

		public void Draw(BillBoardFix vdata)
		{
			//テクスチャの描画
			if(GV.VARIABLE.GraphicDevice == null)
				return;
			if(this.Tex == null)
				return;
			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.One;
			GV.VARIABLE.GraphicDevice.SetTexture(0, this.Tex);
			GV.VARIABLE.GraphicDevice.SetStreamSource(0, vdata.vertexBuffer, 0);
			GV.VARIABLE.GraphicDevice.VertexFormat = Microsoft.DirectX.Direct3D.VertexFormats.Position | Microsoft.DirectX.Direct3D.VertexFormats.Texture1;
			GV.VARIABLE.GraphicDevice.DrawPrimitives(Microsoft.DirectX.Direct3D.PrimitiveType.TriangleStrip, 0, 2);

			if(vdata.dest_one == true)
				GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Microsoft.DirectX.Direct3D.Blend.InvSourceAlpha;
		}

		/// <summary>
		/// テクスチャの後始末
		/// </summary>
		public void End()
		{
			// End is the call that releases the texture; Dispose by itself does nothing.
			if(Tex != null)
				Tex.Dispose();
			Dispose();
		}

		public void Dispose()
		{
		}
	}
}
