/*
 * Shared program state that the subsystems reach through GV.VARIABLE: the window, the input,
 * graphics and sound devices, the text drawers, camera and view-volume data, fade values, model
 * streams and interface lists. The subsystems fill most fields after construction: the text
 * system's Init builds the font and text drawers, and the input constructor creates the mouse
 * device. The window must be set before the input system is built.
 */
using System.Windows.Forms;
using Microsoft.DirectX;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX.DirectSound;
using Microsoft.DirectX.DirectInput;
using DirectX = Microsoft.DirectX;
using System.IO;            //Streamクラスをつかうよ

using System.Collections.Generic;

namespace Jalvirix
{
    public class G_VARIABLE
    {
        public JalvirixWindow Window = null;                          //アプリケーションのウィンドウの初期化
        public JalvirixDialog Dialog = null;                        //ダイアログボックスの初期化
        public DirectX.DirectInput.Device MouseDevice = null;  //マウスデバイスの変数
        public DirectX.Direct3D.Device GraphicDevice = null;   //Direct3Dデバイスの変数
        public TextFont Font = null;                                //フォントの情報
        /// <summary>
        /// Four entries built by Init: even indices draw text, odd ones draw a shadow one pixel
        /// down and right. Entries 0/1 are the white pair and 2/3 the yellow pair.
        /// </summary>
        public TextDraw[] MainText = null;
        public TextDraw EventText = null;
        public TexData[] SystemTexture = null;

        public MusicController MControl = null;
        public DirectX.DirectSound.Device SoundDevice = null;

        public DirectX.Vector3[] CameraParam = null;            //直行行列をつくるのに必要な変数の位置 
        public DirectX.Vector3 CameraRotateParam = DirectX.Vector3.Empty;      //カメラの回転行列を作るのに必要な変数 xyzの数値= 度

        /// <summary>
        /// Six normalized planes in order near, far, up, bottom, left, right, written by
        /// CalcViewVolume. IsTargetSphereInView reads all six, so they must be computed first.
        /// </summary>
        public DirectX.Plane[] ViewVolume = null;


        public int FadeInOutAlpha = -1;             //画面フェードイン,アウトで使うα値のデータ -1は何もしていない状態
        public int FadeInOutStatus = -1;            //フェードの状態 -1なにもない状態。



        public System.IO.StreamReader Model_Reader;	//　モデルデータ読み込みStream
        public System.IO.StreamWriter Model_Writer;	//　モデルデータ書き込みStream
        public string Model_tempString;	//　一行の文字格納変数
        public string[] Model_tempCharSet;	//　一行からの読み込み仮想変数

        public List<string[]>  InterfaceData = null;         //インターフェースに使うデータのリスト
        public List<int[]> InterfaceFlagData = null;        //インターフェースフラグのデータリスト
        public int CurIFMode = 0;                           //どのインターフェースを使っているかのデータ 

        public List<DataSet> DSet = null;


        //LoadData 0;値で更新  1;常時表示 2;他のデータ場所へ更新 (2は1とセットでしか使わない)
        //FlagData 1,1,0,0,1 =  Left,Right,Up,Down : BeforeSceneChange

        public G_VARIABLE()
        {
            // Only DSet is created here.
            DSet = new List<DataSet>();
        }



    }//G_VARIABLE
}
