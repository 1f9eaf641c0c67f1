using Microsoft.DirectX.DirectSound;
using WMPLib;//Media Player 用のdll
using AxWMPLib;//Media Player 用のdll

using System.IO;//Streamクラスをつかうよ
using System.Windows.Forms;//Openfilenameを使うよ

namespace Jalvirix
{
    public class SOUNDSYSTEM
    {

        public SOUNDSYSTEM()
        {
            // Building a SOUNDSYSTEM replaces any music controller already stored in the shared
            // globals.
            GV.VARIABLE.MControl = new MusicController();
        }
    }
}
