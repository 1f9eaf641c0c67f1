using System;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;

namespace Jalvirix
{
    //通常オブジェクト用の頂点構造体
    public struct NormalMesh
    {
        //位置
        public Vector3 p;
        //法線
        public Vector3 n;
        //テクスチャ
        public Vector2 tex1;
        /// <summary>
        /// Second UV set, matching Texture2 in Format.
        /// </summary>
        public Vector2 tex2;

        /// <summary>
        /// The field order p, n, tex1, tex2 must match the order these flags imply, or Direct3D
        /// reads the wrong bytes.
        /// </summary>
        static public readonly VertexFormats Format = VertexFormats.Position | VertexFormats.Normal | VertexFormats.Texture2;
    }

    //影用の頂点構造体
    public struct NormalMeshShadow
    {
        //位置
        public Microsoft.DirectX.Vector3 p;
        //法線
        public Microsoft.DirectX.Vector3 n;
        //カラー
        public int col;

        /// <summary>
        /// The flags list Diffuse first, but the FVF layout is fixed as position, normal, diffuse,
        /// which is the field order here.
        /// </summary>
        static public readonly VertexFormats Format = VertexFormats.Diffuse | VertexFormats.Position | VertexFormats.Normal;
    }

    //このスケルトンメッシュは各頂点が最大４つの影響力を持っている
    public struct SkinnedMesh
    {
        public Vector3 p;
        public float blend1;
        public float blend2;
        public float blend3;
        public int index;
        public Int32 col;
        public Vector2 tex1;	//あくまでもダミー
        /// <summary>
        /// Position plus three blend weights come first under PositionBlend4, with the last beta
        /// read as four bytes of matrix indices; tex1 only fills the Texture1 slot.
        /// </summary>
        static public readonly VertexFormats Format =
			VertexFormats.LastBetaUByte4 |
			VertexFormats.PositionBlend4 |
			VertexFormats.Diffuse |
			VertexFormats.Texture1;
    }
}
