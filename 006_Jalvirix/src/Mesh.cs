/*
 * Builds Direct3D vertex and index buffers from values taken through successive
 * EG.GetNextLineCharSet calls, then draws them as indexed triangle lists.
 * LoadSkinnedMeshFromCOFile fills skinned vertices with positions, texture coordinates, a
 * hex-parsed index and three blend weights. LoadNormalMeshFromCOFile fills normal vertices and can
 * also keep a sea copy for UV scrolling and build a black shadow buffer. Each loader depends on
 * the exact number and order of its calls, so adding or dropping one shifts every later parse.
 * RenderMesh rebuilds the sea buffers through SetWaterUV before drawing, and End releases the
 * vertex buffers.
 */
using Direct3D = Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System;

namespace Jalvirix
{
	/// <summary>
	/// メッシュ
	/// </summary>
	public class Mesh : System.IDisposable
	{
        public string					Name;
        /// <summary>
        /// Vertex count of the last loaded mesh. It is also the vertex range passed to
        /// DrawIndexedPrimitives and the length of SeaMesh.
        /// </summary>
        public int						nVert;
        public Vector3[]				Vertices;
        public int						nFace;
        public long[]					Index;
        /// <summary>
        /// Makes RenderMesh use SkinnedMesh.Format instead of NormalMesh.Format. Neither loader
        /// sets it, so the caller must set it to match the loader it used.
        /// </summary>
        public bool						IsSkin = false;
        public string					TexName = "";

        public int						numBone  = 0;
        /// <summary>
        /// Always nFace * 3 after loading; this is the length of the 16-bit index buffer and of
        /// SeaFace.
        /// </summary>
        public int						numIndex = 0;

        public Direct3D.VertexBuffer	vertexBuffer          = null;
        public Direct3D.VertexBuffer	vertexBufferForShadow = null;
        public Direct3D.IndexBuffer		indexBuffer           = null;

        public float[,] TempBlendInfo = null;
        public long[]   TempIndexInfo = null;
        public int[]    TempBoneNum   = null;

        /// <summary>
        /// Non-null only for sea meshes. It holds the unscrolled vertices that SetWaterUV copies
        /// and shifts on each call.
        /// </summary>
        public NormalMesh[] SeaMesh = null;
        public short[] SeaFace = null;
        /// <summary>
        /// Scroll offset, kept at 0 or above and below 1 by SetWaterUV.
        /// </summary>
        public float WaterAnimTime = 0;

        /// <summary>
        /// スキンあり非固定メッシュの初期化
        /// </summary>
        public void LoadSkinnedMeshFromCOFile()
        {
            //頂点数の取得
            EG.GetNextLineCharSet(" ");     //頂点数の宣言
            EG.GetNextLineCharSet(" ");     //頂点数
            // nVert sizes every per-vertex loop below. Positions, texture coordinates, indices and
            // each blend weight must therefore supply exactly nVert entries.
            nVert = int.Parse(EG.CharSet[0]);

            //頂点リストを作成
            SkinnedMesh[] V = new SkinnedMesh[nVert];

            for(int i=0; i<nVert; i++)      //メッシュデータの受け取り
            {
                EG.GetNextLineCharSet(" ");
                V[i].p.X = float.Parse(EG.CharSet[0]);
                V[i].p.Y = float.Parse(EG.CharSet[1]);
                V[i].p.Z = float.Parse(EG.CharSet[2]);
            }
            //面数の取得
            EG.GetNextLineCharSet(" ");     //面数
            nFace = int.Parse(EG.CharSet[0]);

            //インデックスバッファの確定・書き込み
            numIndex = nFace * 3;
            // Indices are 16-bit, so each value must fit in a short; short.Parse throws
            // OverflowException above 32767.
            indexBuffer = new Direct3D.IndexBuffer(typeof(short), numIndex,
                GV.VARIABLE.GraphicDevice, 0, Direct3D.Pool.Managed);

            short[] indexSet = new short[numIndex];
			
            for(int i=0; i<nFace; i++)
            {
                EG.GetNextLineCharSet(" ");
                // Entry 0 of a face entry is not used; entries 1 to 3 are the three vertex
                // indices, so face 2 fills indexSet[6] to indexSet[8].
                indexSet[i*3]     = short.Parse(EG.CharSet[1]);
                indexSet[i*3 + 1] = short.Parse(EG.CharSet[2]);
                indexSet[i*3 + 2] = short.Parse(EG.CharSet[3]);
            }

            indexBuffer.SetData( indexSet, 0, 0 );
			
            // Normals are read past, not stored: one header line, the normal count line, that many
            // normal lines, one header line, then nFace face-normal lines.
            EG.GetNextLineCharSet(" ");     //法線の宣言
			
            //読み飛ばし
            EG.GetNextLineCharSet(" ");
            int normalNumber = int.Parse(EG.CharSet[0]);
            for( int i=0; i<normalNumber; i++ )
            {
                EG.GetNextLineCharSet(" ");
            }

            EG.GetNextLineCharSet( " " );
            for( int i=0; i<nFace; i++ )
            {
                EG.GetNextLineCharSet(" ");
            }

            // Three calls pass over the entries between the face normals and the texture
            // coordinates.
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
			
            //テクスチャ座標の取得
            for( int i=0; i<nVert; i++ )
            {
                EG.GetNextLineCharSet(" ");
                V[i].tex1.X = float.Parse(EG.CharSet[0]);
                V[i].tex1.Y = float.Parse(EG.CharSet[1]);
            }
			
            //----------------------
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
            EG.GetNextLineCharSet(" ");
			
            for( int i=0; i<nVert; i++ )
            {
                EG.GetNextLineCharSet(" ");
                // Parsed as hexadecimal, so "1A" gives 26 and "10" gives 16.
                V[i].index = Convert.ToInt32(EG.CharSet[0], 16);
            }

            for( int i=0; i<nVert; i++ )
            {
                EG.GetNextLineCharSet(" ");
                // The three blend weights arrive as three separate blocks of nVert single-value
                // entries, one block per weight, not as three values per vertex.
                V[i].blend1 = float.Parse(EG.CharSet[0]);
            }

            for( int i=0; i<nVert; i++ )
            {
                EG.GetNextLineCharSet(" ");
                V[i].blend2 = float.Parse(EG.CharSet[0]);
            }

            for( int i=0; i<nVert; i++ )
            {
                EG.GetNextLineCharSet(" ");
                V[i].blend3 = float.Parse(EG.CharSet[0]);
            }

            for( int i=0; i<nVert; i++ )
            {
                // Every skinned vertex is given opaque white.
                V[i].col = Color.FromArgb(255,255,255,255).ToArgb();
            }
			
            //新メッシュバッファの確定・書き込み
            vertexBuffer = new Direct3D.VertexBuffer(typeof(SkinnedMesh), 
                nVert, GV.VARIABLE.GraphicDevice, 
                0, SkinnedMesh.Format, Direct3D.Pool.Managed);

            // A lock with zero offset and zero size covers the whole buffer; Unlock runs before
            // the using block disposes the stream.
            using( Microsoft.DirectX.GraphicsStream stream =
					   vertexBuffer.Lock(0, 0, 0 ) )
            {    
                stream.Write( V );
                vertexBuffer.Unlock();
            }
			
            //1フレーム終了
            EG.GetNextLineCharSet(" ");
            // These two calls consume the entries that close this mesh block.
            EG.GetNextLineCharSet(" ");

        }
		
        /// <summary>
        /// 水あり、影あり対応済みの非固定メッシュの初期化
        /// </summary>
        /// <param name="issea">海（水使用モデル）か？（sea.mod）</param>
        /// <param name="istoon">トゥーンフラグ</param>
        public void LoadNormalMeshFromCOFile(bool issea, bool istoon)
        {
            //頂点数の取得
            EG.GetNextLineCharSet(" ");     //頂点数の宣言
            EG.GetNextLineCharSet(" ");     //頂点数
            nVert = int.Parse(EG.CharSet[0]);

            //頂点リストを作成
            vertexBuffer = new Direct3D.VertexBuffer(typeof(NormalMesh),
                nVert, GV.VARIABLE.GraphicDevice, 0,
                NormalMesh.Format, Direct3D.Pool.Managed);

            NormalMesh[] V;

            // The buffer is locked before any vertex is parsed and stays locked while every later
            // section is read, until the final Write and Unlock.
            using( GraphicsStream stream = vertexBuffer.Lock( 0, 0, 0 ) ){    

                V = new NormalMesh[nVert];

                for( int i = 0; i < nVert; i++ )      //メッシュデータの受け取り
                {
                    EG.GetNextLineCharSet(" ");
                    V[i].p.X = float.Parse( EG.CharSet[0] );
                    V[i].p.Y = float.Parse( EG.CharSet[1] );
                    V[i].p.Z = float.Parse( EG.CharSet[2] );
                }
			
                //面数の取得
                EG.GetNextLineCharSet(" ");                     //面数
                nFace = int.Parse( EG.CharSet[0] );

                //インデックスバッファの確定・書き込み
                numIndex = nFace * 3;
                indexBuffer = new Direct3D.IndexBuffer(typeof(short), numIndex,
                    GV.VARIABLE.GraphicDevice,0,Direct3D.Pool.Managed);

                // When issea is true, SeaFace keeps a copy of the indices, because SetWaterUV
                // recreates the index buffer from it on each call.
                short[] indexSet = new short[numIndex];

                //海専用インデックス作成
                if( issea ) SeaFace = new short[numIndex];

                for( int i = 0; i < nFace; i++ )
                {
                    EG.GetNextLineCharSet( " " );
                    indexSet[ i * 3     ] = short.Parse( EG.CharSet[ 1 ] );
                    indexSet[ i * 3 + 1 ] = short.Parse( EG.CharSet[ 2 ] );
                    indexSet[ i * 3 + 2 ] = short.Parse( EG.CharSet[ 3 ] );

                    if( issea ) //海
                    {
                        SeaFace[ i * 3     ] = short.Parse( EG.CharSet[ 1 ] );
                        SeaFace[ i * 3 + 1 ] = short.Parse( EG.CharSet[ 2 ] );
                        SeaFace[ i * 3 + 2 ] = short.Parse( EG.CharSet[ 3 ] );
                    }
                }

                    indexBuffer.SetData(indexSet, 0, 0);

                EG.GetNextLineCharSet( " " );     //法線の宣言

                //法線数を取得
                EG.GetNextLineCharSet( " " );                     //法線数
                int normalNumber = int.Parse( EG.CharSet[ 0 ] );

                Vector3[] nor = new Vector3[normalNumber];

                //法線を記録する
                for( int i = 0; i < normalNumber; i++ )
                {
                    EG.GetNextLineCharSet( " " );

                    // Normals are assigned to vertices by order, normal i to vertex i. Normals
                    // beyond nVert are read past, and vertices without one keep a zero normal.
                    if( i < V.Length )
                    {
                        V[ i ].n.X = float.Parse( EG.CharSet[ 0 ] );
                        V[ i ].n.Y = float.Parse( EG.CharSet[ 1 ] );
                        V[ i ].n.Z = float.Parse( EG.CharSet[ 2 ] );
                    }
                }
                //----------------------	

                EG.GetNextLineCharSet( " " );

                //法線面取得の準備
                int[,] faceNormal = new int[ nFace, 3 ];
                for( int face = 0; face < nFace; face++ )
                {
                    EG.GetNextLineCharSet(" ");

                    for( int i = 0; i < 3; i++ )
                        faceNormal[ face, i ] = int.Parse( EG.CharSet[ i ] );
                }

                EG.GetNextLineCharSet(" ");
                EG.GetNextLineCharSet(" ");
                EG.GetNextLineCharSet(" ");
			
                //テクスチャ座標の取得
                for( int i = 0; i < nVert; i++ )
                {
                    EG.GetNextLineCharSet( " " );
                    V[i].tex1.X = float.Parse( EG.CharSet[ 0 ] );
                    V[i].tex1.Y = float.Parse( EG.CharSet[ 1 ] );
                }

                //海専用メッシュ作成
                if( issea )
                {
                    // Copies each vertex's position, normal and texture coordinate before the
                    // buffer is written, giving SetWaterUV an unshifted base to offset from.
                    SeaMesh = new NormalMesh[ V.Length ];
                    for( int i = 0; i < V.Length; i++ )
                    {
                        SeaMesh[ i ] = new NormalMesh();
                        SeaMesh[ i ].tex1 = V[ i ].tex1;
                        SeaMesh[ i ].p    = V[ i ].p;
                        SeaMesh[ i ].n    = V[ i ].n;
                    }
                }
			
                //新メッシュバッファの確定・書き込み
                stream.Write( V );
                vertexBuffer.Unlock();

            }

            //1フレーム終了
            EG.GetNextLineCharSet( " " );
            EG.GetNextLineCharSet( " " );

            //影書き込み
            if( istoon )
            {
                // Shadow vertices reuse each position and normal with opaque black color, and
                // RenderShadowMesh draws them with the mesh's current index buffer.
                vertexBufferForShadow = new Direct3D.VertexBuffer(typeof(NormalMeshShadow),
                    nVert, GV.VARIABLE.GraphicDevice, 0,
                    NormalMeshShadow.Format, Direct3D.Pool.Managed);

                using( GraphicsStream stream = vertexBufferForShadow.Lock(0, 0, 0) ){

                    NormalMeshShadow[] W = new NormalMeshShadow[nVert];
                    for( int i = 0; i < nVert; i++ )      //メッシュデータの受け取り
                    {
                        W[i].p   = V[i].p;
                        W[i].n   = V[i].n;
                        W[i].col = Color.FromArgb(255, 0, 0, 0).ToArgb();
                    }

                    stream.Write( W );
                    vertexBufferForShadow.Unlock();

                }
            }

        }

        /// <summary>
        /// 水を揺らすメソッド
        /// </summary>
        private void SetWaterUV()
        {
            // Time advances at 0.02 per unit of GetDeltaTime and wraps back below 1.
            WaterAnimTime += ( (float)GV.P_System.GetDeltaTime(true) * 0.02F );
            // For example, 0.99 plus a step of 0.02 gives 1.01, which wraps to 0.01.
            if( WaterAnimTime >= 1 ) WaterAnimTime -= 1;

            // Both the vertex and index buffers are disposed and recreated on every call, and
            // RenderMesh makes one call per draw of a sea mesh.
            vertexBuffer.Dispose();
            //新メッシュバッファの確定・書き込み
            vertexBuffer = new Direct3D.VertexBuffer(typeof(NormalMesh),
                nVert, GV.VARIABLE.GraphicDevice, 0,
                NormalMesh.Format, Direct3D.Pool.Managed);

            using( GraphicsStream stream = vertexBuffer.Lock( 0, 0, 0 ) ){    
                NormalMesh[]  V = new NormalMesh[nVert];

                // Requires SeaMesh and SeaFace, which are both set only when
                // LoadNormalMeshFromCOFile ran with issea true.
                for( int i = 0; i < SeaMesh.Length; i++ )
                {
                    V[ i ] = SeaMesh[ i ];
                    V[ i ].tex1.X += WaterAnimTime;
                    // Only one wrap is applied: 0.7 plus 0.5 gives 1.2, stored as 0.2, but a
                    // coordinate that starts at or above 1 can stay above 1.
                    if( V[ i ].tex1.X >= 1 ) V[ i ].tex1.X -= 1;
                }

                if( indexBuffer != null ) indexBuffer.Dispose();
                indexBuffer = new Direct3D.IndexBuffer(typeof(short), numIndex,
                    GV.VARIABLE.GraphicDevice,0,Direct3D.Pool.Managed);

                indexBuffer.SetData(SeaFace, 0, 0);

                stream.Write( V );
                vertexBuffer.Unlock();
            }

        }

        /// <summary>
        /// シャドウメッシュ描画
        /// </summary>
        public void RenderShadowMesh()
        {
            // Returns without drawing unless the mesh was loaded with istoon true, the only case
            // that creates the shadow buffer.
            if( vertexBufferForShadow == null ) return;

            GV.P_Graphic.SetCamera();

            GV.VARIABLE.GraphicDevice.SetStreamSource(0, vertexBufferForShadow, 0);
            GV.VARIABLE.GraphicDevice.VertexFormat = NormalMeshShadow.Format;
            GV.VARIABLE.GraphicDevice.Indices = this.indexBuffer;
            GV.VARIABLE.GraphicDevice.DrawIndexedPrimitives(
                Direct3D.PrimitiveType.TriangleList, 0, 0, this.nVert, 0, this.nFace);
        }

        /// <summary>
        /// メッシュ描画
        /// </summary>
        public void RenderMesh()
        {
            GV.P_Graphic.SetCamera();

            //波モデルだったら
            if( this.SeaMesh != null ) this.SetWaterUV();

            // The sea rebuild above runs first, so the freshly created buffers are the ones bound
            // here.
            GV.VARIABLE.GraphicDevice.SetStreamSource(0, vertexBuffer, 0);
            if( IsSkin )
                GV.VARIABLE.GraphicDevice.VertexFormat = SkinnedMesh.Format;
            else
                GV.VARIABLE.GraphicDevice.VertexFormat = NormalMesh.Format;

            GV.VARIABLE.GraphicDevice.Indices = this.indexBuffer;
            // Draws nFace triangles over the nVert vertices, starting at index 0.
            GV.VARIABLE.GraphicDevice.DrawIndexedPrimitives(
                Direct3D.PrimitiveType.TriangleList, 0, 0, this.nVert, 0, this.nFace);
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void End()
        {
            //VertexBufferの解放
            vertexBuffer.Dispose();

            // The shadow buffer exists only for toon meshes, hence this check; vertexBuffer above
            // is disposed without a check, so End needs a prior load.
            if( this.vertexBufferForShadow != null )
                vertexBufferForShadow.Dispose();

            Dispose();
        }

        #region IDisposable メンバ

        public void Dispose()
        {
        }

		#endregion
	}
}
