/*
 * Holds every Animation of a set plus a speed factor that defaults to 1. End releases each
 * Animation and clears the array, so calling End again does nothing further.
 */
using System;

namespace Jalvirix
{
	/// <summary>
	/// 全アニメーションを含んだクラス
	/// </summary>
	public class AnimationSet : System.IDisposable
	{
        public Animation[] AnimData   = null;
        public float       AnimSpeed  = 1;

		#region IDisposable メンバ

		public void Dispose()
		{
		}

		#endregion

        /// <summary>
        /// 解放
        /// </summary>
        public void End()
        {
            if( AnimData != null )
            {
                for( int i=0; i<AnimData.Length; i++ )
                {
                    // Every element must be non-null and already loaded, since Animation.End calls
                    // Key.End.
                    AnimData[i].End();
                }
                AnimData = null;
            }
            Dispose();
        }
	}
}
