/*
 * IntarfaceSequence implements IDisposable with an empty Dispose, so disposing it releases
 * nothing.
 */
using System;

namespace Jalvirix
{
    public class IntarfaceSequence : IDisposable
    {

        /// <summary>
        /// 破棄処理
        /// </summary>
        public void Dispose()
        {
        }
    }
}
