/*
 * Builds a bone hierarchy as a first-child/next-sibling tree of AnimBone nodes. LoadAnimBone fills
 * each node from the entries in EG.CharSet and EG.NextCharSet, and End walks the same links to
 * release it.
 */
using System;

using Microsoft.DirectX;

namespace Jalvirix
{
	/// <summary>
	/// アニメーションとともに使われるボーン情報
	/// </summary>
	public class AnimBone : System.IDisposable
	{
        /// <summary>
        /// False for an ANIMATION entry and true only for BONE, which is the one case that also
        /// sets BoneNum and MatOffset.
        /// </summary>
        public bool				IsBone    = false;
        public int				BoneNum   = 0;
        public Matrix			MatTrans;
        public Matrix			MatOffset;
        public AnimBone		ChildBone = null;
        public AnimBone		SibBone   = null;

        /// <summary>
        /// 初期化
        /// </summary>
        public void LoadAnimBone()
        {   
            //アニメーションとボーンの位置を取得
            EG.GetNextLineCharSet(" ");
            if( EG.CharSet[0] == "ANIMATION" )
            {
                IsBone   = false;
                MatTrans = EG.GetTransformMatrix();
            }
            else if( EG.CharSet[0] == "BONE" )
            {
                IsBone   = true;
                BoneNum  = int.Parse(EG.CharSet[2]);
                MatTrans = EG.GetTransformMatrix();
                MatOffset= EG.GetTransformMatrix();
            }
            else
                System.Windows.Forms.MessageBox.Show("LoadAnimBone:アニメーションフレームの宣言が異常です");

            // A following BONE entry becomes this node's child, and recursion loads its whole
            // subtree before this node checks for its closing "}".
            if( EG.NextCharSet[0] == "BONE" )
            {
                ChildBone = new AnimBone();
                ChildBone.LoadAnimBone();
            }
            
            if( EG.NextCharSet[0] == "}" )
            {
                // After the "}" is passed, a further BONE entry becomes the next sibling, so
                // siblings are chained through SibBone rather than kept in a list.
                EG.GetNextLineCharSet(" ");

                if( EG.NextCharSet[0] == "BONE" )
                {
                    SibBone = new AnimBone();
                    SibBone.LoadAnimBone();
                }
            }
            else
                System.Windows.Forms.MessageBox.Show("LoadAnimBone:}がありません");
        }

        /// <summary>
        /// 解放
        /// </summary>
        public void End()
        {
            // Releases the child subtree first and then the sibling chain, recursing through both.
            if( ChildBone != null ) ChildBone.End();
            if( SibBone   != null ) SibBone.End();
            
            Dispose();
        }


        #region IDisposable メンバ

        public void Dispose()
        {
        }

		#endregion

	}
}
