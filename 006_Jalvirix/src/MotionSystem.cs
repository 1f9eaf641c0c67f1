/*
 * Holds no state; End and Dispose are both empty, so calling either has no effect.
 */
using System;

namespace Jalvirix
{
	/// <summary>
	/// アニメーションを実際に動かしたりするシステム
	/// </summary>
	public class MotionSystem : System.IDisposable
	{

        /// <summary>
        /// 解放処理
        /// </summary>
        public void End()
        {
        }
	
        #region IDisposable メンバ

        public void Dispose()
        {
        }

		#endregion

	}
}
