/*
 * Sets up and runs the game. GV keeps the subsystems in static fields. GameStart creates them in
 * dependency order, opens the window and runs the frame loop, then calls End to release the
 * Direct3D, font, mouse, texture and sound resources. WINDOWSYSTEM keeps the draw size, window
 * mode, end flag and base folder, plus a rolling frame-time average with two time-rate
 * multipliers, and has folder copy and empty helpers. GRAPHICSYSTEM creates the Direct3D device
 * and its render states, loads the system textures and parses the interface CSV. It also rebuilds
 * the camera target, view and projection from values stored in GV.VARIABLE, so members that use
 * GraphicDevice or CameraParam depend on P_Graphic.Init having run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Microsoft.DirectX.Direct3D;
using Microsoft.DirectX;
using System.Drawing;
using System.Media;
using System.IO;
using System.Diagnostics;

namespace Jalvirix
{
    //全ゲームシステムのグローバルクラスです。


    /// <summary>
    /// グローバルにアクセスするためのクラス
    /// </summary>
    public class GV
    {
        /// <summary>
        /// Static references filled in by GameStart; until it runs they are null, and Save stays
        /// null when save support is off.
        /// </summary>
        static public G_VARIABLE VARIABLE = null;
        static public Script_Varuable Script_V = null;
        static public WINDOWSYSTEM P_System = null;
        static public INPUTSYSTEM P_Input = null;
        static public GRAPHICSYSTEM P_Graphic = null;
        static public FONTANDTEXTSYSTEM P_FontAndText = null;
        static public EVENTSCRIPT P_Event = null;
        static public SOUNDSYSTEM Sound = null;
        static public SAVESYSTEM Save = null;

        /// <summary>
        /// ゲームスタート
        /// </summary>
        /// <param name="width">横の画面サイズ</param>
        /// <param name="height">縦の画面サイズ</param>
        /// <param name="iswindow">ウィンドウモードか</param>
        /// <param name="param">タスクパラメータ</param>
        /// <param name="texname">基壇となるテクスチャー情報</param>
        /// <param name="firsttask">最初に起動するタスク</param>
        /// <param name="firsttask_prio">最初のタスクの優先度</param>
        /// <param name="Dialog">サブとして起動するフォームクラス</param>
        /// <param name="isuse_savesystem">データセーブは使うかどうか</param>
        /// <param name="title">タイトルバーの名前</param>
        static public void GameStart(int width, int height, bool iswindow, InitTaskParam param,
            string[] texname, Task firsttask, int firsttask_prio, JalvirixDialog Dialog, bool isuse_savesystem, string title)
        {
            //多重起動防止
            if (System.Diagnostics.Process.GetProcessesByName(
                System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1)
            {
                // GetProcessesByName counts this process too, so a length above 1 means another
                // process with the same name is running; this one then returns before creating
                // anything.
                return;
            }

            //小数を含むデータファイルはどの環境でも同じ書式で読み書きする
            System.Threading.Thread.CurrentThread.CurrentCulture = System.Globalization.CultureInfo.InvariantCulture;
            VARIABLE = new G_VARIABLE();//グローバル変数のインスタンス化
            Script_V = new Script_Varuable();//スクリプト用変数のインスタンス化
            // P_System is created and given its size and mode before the window, because the
            // window constructor arguments and P_Graphic.Init read them back through GV.
            P_System = new WINDOWSYSTEM();//システム関係を使うためのインスタンス化

            P_Event = new EVENTSCRIPT();

            P_System.SetDrawSize(width, height);//表示するサイズの決定
            P_System.SetIsWindow(iswindow);//表示方法を決定

            // The base folder is the process's current directory at start-up, which need not be
            // the executable's folder.
            P_System.SetBaseFolderPath(Directory.GetCurrentDirectory());

            //セーブシステムを使うかどうか
            if (isuse_savesystem)
                Save = new SAVESYSTEM(8);//セーブ処理を使用するためのインスタンス化

            // The window must exist before P_Graphic.Init, which builds the Direct3D device on it;
            // the icon path is relative to the current directory.
            VARIABLE.Window = new JalvirixWindow(P_System.GetDrawAreaWidth(), P_System.GetDrawAreaHeight(),
                iswindow, title, "data\\other\\icon-2.ico");//描画エリア用のウィンドウを作成
            // The using block disposes the window when the loop ends or an exception leaves the
            // block; on a normal exit GV.End has already run by then.
            using (JalvirixWindow GameWindow = VARIABLE.Window)
            {
                //各システム使用準備
                P_Input = new INPUTSYSTEM();//入力システムを使うためのインスタンス化
                P_Graphic = new GRAPHICSYSTEM();//グラフィックシステムを使うためのインスタンス化
                P_FontAndText = new FONTANDTEXTSYSTEM();//文字列を表示するクラスとフォント準備クラスのインスタンス化
                Sound = new SOUNDSYSTEM();//音を使うためのインスタンス化

                // Init reads GV.VARIABLE.Window and the P_System size, so it must follow both; in
                // full-screen mode with no matching display mode it sets the end flag and returns
                // without creating a device.
                P_Graphic.Init(texname);//Direct3Dの使用を開始する
                P_FontAndText.Init();//文字表示システムを使うための準備を行う            
                // A false result only shows a message; start-up continues regardless.
                if (!TaskManager.SetSystemPrioAndInit(param))//タスク起動の優先度を決める
                {
                    MessageBox.Show("未入力のタスクパラメータがあります。 GV:GameStart");
                }
                //サブウィンドウがあるかどうか
                if (Dialog != null)
                {
                    // Stored so GV.End can close the dialog later.
                    VARIABLE.Dialog = Dialog;
                    // With the game window as owner, the dialog stays above it.
                    Dialog.Owner = VARIABLE.Window;
                    Dialog.MaximizeBox = false;
                    Dialog.MinimizeBox = false;
                    Dialog.FormBorderStyle = FormBorderStyle.FixedSingle;

                    P_Input.SetIsUseOrogCursol(false);
                    Dialog.Show();
                }
                //最初のタスクを起動
                TaskManager.Add(firsttask, TaskType.GAMEPARTS, firsttask_prio);

                //ゲームループ
                while (VARIABLE.Window.Created)
                {
                    // Count is read on every pass, so entries added during an UpDate call are also
                    // updated in the same frame.
                    for (int i = 0; i < VARIABLE.DSet.Count; i++)
                    {
                        VARIABLE.DSet[i].UpDate();
                    }

                    // Per frame the order is DSet entries, then tasks, then Windows messages; the
                    // end flag is checked last, so a task that calls SetEndFlag still completes
                    // the current frame.
                    TaskManager.Loop();//タスクの処理を行う
                    Application.DoEvents();//Windowのメッセージ配信
                    if (P_System.GetEndFlag())
                        break;
                }
                // Tasks are deleted before GV.End releases the devices they draw with.
                TaskManager.AllTaskKillAndDelete();//タスクの全削除
                GV.End();//ゲームの終了処理
            }
        }

        /// <summary>
        /// ゲームのタイトル名を変更する
        /// </summary>
        /// <param name="title">変更対象文字列</param>
        static public void SetWindowTitle(string title)
        {
            // Needs VARIABLE.Window, so it only works after GameStart has created the window.
            VARIABLE.Window.Text = title;
        }

        /// <summary>
        /// DirectXを使用終了する
        /// </summary>
        static public void End()
        {
            // Releases in a fixed order: draw list, device, font, mouse, textures, sound, script
            // channels and dialog; each nullable reference is skipped when null and set to null
            // after release.
            int i;
            //描画データの参照を削除
            if (VARIABLE.DSet != null)
            {
                VARIABLE.DSet.Clear();
            }
            //Direct3Dのデバイスを開放
            if (VARIABLE.GraphicDevice != null)
            {
                VARIABLE.GraphicDevice.Dispose();
                VARIABLE.GraphicDevice = null;
            }
            //フォントの終了処理
            if (VARIABLE.Font != null)
            {
                VARIABLE.Font.End();
                VARIABLE.Font = null;
            }
            //マウスデバイスを開放
            if (VARIABLE.MouseDevice != null)
            {
                VARIABLE.MouseDevice.Dispose();
                VARIABLE.MouseDevice = null;
            }
            //テクスチャーの開放
            if (VARIABLE.SystemTexture != null)
            {
                for (i = 0; i < VARIABLE.SystemTexture.Length; i++)
                {
                    // Each slot is disposed and cleared, but the array itself stays assigned.
                    VARIABLE.SystemTexture[i].Dispose();
                    VARIABLE.SystemTexture[i] = null;
                }
            }
            //サウンドデバイスを開放
            if (VARIABLE.SoundDevice != null)
            {
                VARIABLE.SoundDevice.Dispose();
                VARIABLE.SoundDevice = null;
            }

            //チャンネルに確保していたデータを開放する
            Script_V.End();

            //サブウィンドウがあるかどうか
            if (VARIABLE.Dialog != null)
            {
                // The dialog is closed last, after the devices are released.
                VARIABLE.Dialog.Close();
                VARIABLE.Dialog = null;
            }
        }
    }

    /// <summary>
    /// システム情報を管理するクラスです。
    /// </summary>
    public class WINDOWSYSTEM
    {
        //クラス内変数

        /// <summary>
        /// ゲームが終了しているかどうか
        /// </summary>
        bool IsEnd = false;

        /// <summary>
        /// ウィンドウにするかどうか
        /// </summary>
        bool IsWindow = true;

        /// <summary>
        /// 画面サイズWIDTH = 0 HEIGHT = 1
        /// </summary>
        int Width_DrawArea = 0;
        /// <summary>
        /// Set by SetDrawSize and used for the window size, the full-screen back buffer and the
        /// projection aspect ratio.
        /// </summary>
        int Height_DrawArea = 0;

        /// <summary>
        /// FPS計測用
        /// </summary>
        int FPS = 0;
        /// <summary>
        /// Sw times the gap since the previous CalcTime call; DeltaTimeForCalc holds the last 120
        /// gaps in seconds, newest at index 0, with 0.0 marking slots not yet filled; DeltaTime is
        /// their average and AllTime their running total.
        /// </summary>
        Stopwatch Sw = null;
        double[] DeltaTimeForCalc = null;
        double DeltaTime = 0.0;
        double AllTime = 0.0;
        /// <summary>
        /// Index 0 is the main multiplier and index 1 the sub multiplier, both starting at 1.0.
        /// </summary>
        float[] TimeRate = null;

        /// <summary>
        /// アプリケーションが起動しているフォルダのパス
        /// </summary>
        string BaseFolder = "";

        /// <summary>
        /// Five entries, each created in the constructor so none starts null.
        /// </summary>
        SaveDataParam[] SaveDataParam = null;

        /// <summary>
        /// システムの値を初期化する
        /// </summary>
        public WINDOWSYSTEM()
        {
            SaveDataParam = new SaveDataParam[5];
            for (int i = 0; i < SaveDataParam.Length; i++)
            {
                SaveDataParam[i] = new SaveDataParam();
            }

            Sw = new Stopwatch();
            // Starting here makes the first CalcTime sample cover the time since construction.
            Sw.Start();//時刻の保存開始
            DeltaTimeForCalc = new double[120];
            //初期化
            for (int i = 0; i < DeltaTimeForCalc.Length; i++)
            {
                DeltaTimeForCalc[i] = 0.0;
            }

            TimeRate = new float[2];//メインとサブで分ける
            TimeRate[0] = 1.0f;
            TimeRate[1] = 1.0f;
        }




        /// <summary>
        /// 処理間隔を取得します。
        /// </summary>
        /// <returns>処理間隔</returns>
        public double GetDeltaTime(bool istimerate)
        {
            // true selects the main rate at index 0 and false the sub rate, as in GetTimeRate;
            // e.g. DeltaTime 0.02 with rate 0.5 returns 0.01.
            if (istimerate)
                return DeltaTime * TimeRate[0];
            else
                return DeltaTime * TimeRate[1];
        }

        /// <summary>
        /// 1秒辺りの更新フレーム数を取得
        /// </summary>
        public float GetFPS()
        {
            // Returns the int computed in CalcTime.
            return FPS;
        }

        /// <summary>
        /// アプリケーション開始から経過した時間を取得
        /// </summary>
        public double GetAllTime()
        {
            // Sum of every sample CalcTime has taken, in seconds, not scaled by the time rates.
            return AllTime;
        }

        /// <summary>
        /// 時間の倍率を取得する
        /// </summary>
        /// <param name="ismain">メインの倍率かどうか</param>
        /// <returns>時間の倍率</returns>
        public float GetTimeRate(bool ismain)
        {
            if (ismain)
                return TimeRate[0];
            else
                return TimeRate[1];
        }

        /// <summary>
        /// 時間の倍率を設定する
        /// </summary>
        /// <param name="ismain">メインの倍率かどうか</param>
        /// <param name="rate">設定する倍率</param>
        public void SetTimeRate(bool ismain, float rate)
        {
            // No range check: zero or negative rates pass straight through to GetDeltaTime.
            if (ismain)
                TimeRate[0] = rate;
            else
                TimeRate[1] = rate;
        }

        /// <summary>
        /// 処理時間管理を行う
        /// </summary>
        public void CalcTime()
        {
            // k counts the samples that go into the average.
            int k = 0;
            //計測し終わったらアップデートを行います。
            for (int i = DeltaTimeForCalc.Length - 2; i >= 0; i--)
            {
                // Shifting from the end backwards moves each sample one slot older without
                // overwriting; the oldest, at index 119, is dropped.
                DeltaTimeForCalc[i + 1] = DeltaTimeForCalc[i];
            }
            // Elapsed ticks divided by ticks per second gives the seconds since the last reset.
            DeltaTimeForCalc[0] = (double)Sw.ElapsedTicks / Stopwatch.Frequency;

            //今までの処理時間を総計する
            AllTime += DeltaTimeForCalc[0];

            //直近の平均処理時間を求める
            DeltaTime = 0.0;
            // Averaging stops at the first 0.0, so while fewer than 120 samples exist only the
            // filled ones count; e.g. samples 0.016 and 0.018 give k = 2 and DeltaTime = 0.017.
            for (int i = 0; i < DeltaTimeForCalc.Length; i++)
            {
                if (DeltaTimeForCalc[i] == 0.0)
                    break;

                DeltaTime += DeltaTimeForCalc[i];
                k++;
            }
            DeltaTime /= (double)k;

            // Truncated to int; with DeltaTime 0.02 the result is 30.
            FPS = (int)(0.6 / DeltaTime);

            // Reset and restart so the next sample measures only the time from here.
            Sw.Reset();//リセット
            Sw.Start();//スタート開始
        }

        /// <summary>
        /// ゲーム終了フラグを真にする
        /// </summary>
        public void SetEndFlag()
        {
            // Read by the game loop in GameStart, which breaks after finishing the current frame.
            IsEnd = true;
        }

        /// <summary>
        /// ゲーム終了かどうか
        /// </summary>
        public bool GetEndFlag()
        {
            return IsEnd;
        }

        /// <summary>
        /// ウィンドウにするかどうかを取得する
        /// </summary>
        /// <returns>ウィンドウフラグ</returns>
        public bool GetIsWindow()
        {
            return IsWindow;
        }

        /// <summary>
        /// ウィンドウかしないかを決定する
        /// </summary>
        /// <param name="iswindow">ウィンドウにするか</param>
        public void SetIsWindow(bool iswindow)
        {
            // GRAPHICSYSTEM.Init reads this to choose windowed or full-screen presentation.
            IsWindow = iswindow;
        }

        /// <summary>
        /// ディスプレイの表示するサイズを決定する
        /// </summary>
        /// <param name="width">横サイズ</param>
        /// <param name="height">縦サイズ</param>
        public void SetDrawSize(int width, int height)
        {
            Width_DrawArea = width;
            Height_DrawArea = height;
        }

        /// <summary>
        /// 描画エリアの横幅を取得する
        /// </summary>
        /// <returns>取得した横幅</returns>
        public int GetDrawAreaWidth()
        {
            return Width_DrawArea;
        }

        /// <summary>
        /// 描画エリアの縦幅を取得する
        /// </summary>
        /// <returns>取得した縦幅</returns>
        public int GetDrawAreaHeight()
        {
            return Height_DrawArea;
        }

        /// <summary>
        /// 基準の場所を設定
        /// </summary>
        /// <param name="path">基準の場所を表すパス名</param>
        public void SetBaseFolderPath(string path)
        {
            // GameStart sets this from the current directory.
            BaseFolder = path;
        }

        /// <summary>
        /// 基準の場所を取得
        /// </summary>
        /// <returns>基準の場所を表すパス名</returns>
        public string GetBaseFolderPath()
        {
            return BaseFolder;
        }

        /// <summary>
        /// フォルダをコピーする
        /// (コピー対象 みたいにして指定する)
        /// </summary>
        /// <param name="copyfolder">コピーするフォルダのパス</param>
        /// <param name="copytofolderpath">コピー先のパス</param>
        /// <param name="foldername">コピー先で作るフォルダ名</param>
        public void CopyFolder(string copyfolder, string copytofolderpath, string foldername)
        {
            // Any existing destination folder is deleted recursively first, so File.Copy below
            // never meets an existing file.
            if (Directory.Exists(Path.Combine(copytofolderpath, foldername)))
                Directory.Delete(Path.Combine(copytofolderpath, foldername), true);
            Directory.CreateDirectory(Path.Combine(copytofolderpath, foldername));//フォルダ先を先に作る

            //ファイルをコピーする
            string[] filepath = Directory.GetFiles(copyfolder);
            // Only files directly inside copyfolder are copied; its subfolders are not.
            for (int i = 0; i < filepath.Length; i++)
            {
                File.Copy(filepath[i], Path.Combine(copytofolderpath, foldername, Path.GetFileName(filepath[i])));
            }
        }

        /// <summary>
        /// 指定したフォルダにあるデータをコピーして別のフォルダに同じデータを複製する
        /// </summary>
        /// <param name="copyfolder">コピー対象のフォルダ</param>
        /// <param name="pastefolder">貼り付け対象のフォルダ</param>
        public void CopyInretFolderData(string copyfolder, string pastefolder)
        {
            // pastefolder must already exist, since emptying it starts by listing its contents.
            DeleteAllFolderAndFileInTaegetFolder(pastefolder);//コピー先のファイルを削除
            //ファイルをコピーする
            string[] filepath = Directory.GetFiles(copyfolder);
            for (int i = 0; i < filepath.Length; i++)
            {
                File.Copy(filepath[i], Path.Combine(pastefolder, Path.GetFileName(filepath[i])));
            }

            //フォルダをコピーする
            string[] folderpath = Directory.GetDirectories(copyfolder);
            // Each immediate subfolder is recreated under pastefolder through CopyFolder, which
            // copies files only; e.g. a source holding x.txt and B/y.txt yields x.txt and B/y.txt,
            // but a deeper B/C/z.txt is not copied.
            for (int i = 0; i < folderpath.Length; i++)
            {
                string foldername = Path.GetFileName(folderpath[i]);
                CopyFolder(Path.Combine(copyfolder, foldername), pastefolder, foldername);//フォルダを作って
            }
        }

        /// <summary>
        /// 目的のフォルダの中身を空にする
        /// </summary>
        /// <param name="path">空にするフォルダ</param>
        public void DeleteAllFolderAndFileInTaegetFolder(string path)
        {
            // Empties the folder but keeps the folder itself: files are deleted first, then each
            // subfolder with everything in it.
            string[] filepath = Directory.GetFiles(path);
            for (int i = 0; i < filepath.Length; i++)
                File.Delete(filepath[i]);

            string[] folderpaht = Directory.GetDirectories(path);
            for (int i = 0; i < folderpaht.Length; i++)
                Directory.Delete(folderpaht[i], true);
        }
    }

    /// <summary>
    /// グラフィックスを管理するシステムクラスです。
    /// </summary>
    public class GRAPHICSYSTEM
    {
        /// <summary>
        /// DirectXのデバイスLオブジェクトと値等を初期化する
        /// </summary>
        public void Init(string[] texname)
        {
            // Windowed follows P_System; the back-buffer size and format are set explicitly only
            // for full screen.
            PresentParameters pp = new PresentParameters();//描画設定に関する構成体
            if (GV.P_System.GetIsWindow())
                pp.Windowed = true;
            else
                pp.Windowed = false;
            // Discard lets the driver drop back-buffer contents after each present; a 16-bit depth
            // buffer is created automatically for the Z test enabled below.
            pp.SwapEffect = SwapEffect.Discard;
            pp.EnableAutoDepthStencil = true;
            pp.AutoDepthStencilFormat = DepthFormat.D16;

            /*フルスクリーンはディプレイ指定のモードを読み出せる限界がある*/
            if (!GV.P_System.GetIsWindow())
            {
                // Full screen uses a borderless window.
                GV.VARIABLE.Window.FormBorderStyle = FormBorderStyle.None;
                pp.EnableAutoDepthStencil = true;
                pp.AutoDepthStencilFormat = DepthFormat.D16;


                /*ディスプレイの情報取得を行います*/
                bool issearch = false;
                // Only adapter 0 is searched, and only a mode with exactly the draw size and a 60
                // Hz refresh is accepted; the first match supplies the back-buffer pixel format.
                foreach (DisplayMode mode in Manager.Adapters[0].SupportedDisplayModes)
                {
                    //ディプレイ情報に沿った情報があるかどうか
                    if (mode.Width == GV.P_System.GetDrawAreaWidth() && mode.Height == GV.P_System.GetDrawAreaHeight()
                        && mode.RefreshRate == 60)
                    {
                        pp.BackBufferWidth = GV.P_System.GetDrawAreaWidth();
                        pp.BackBufferHeight = GV.P_System.GetDrawAreaHeight();
                        pp.BackBufferFormat = mode.Format;
                        pp.FullScreenRefreshRateInHz = 60;
                        issearch = true;

                        break;
                    }
                }
                if (!issearch)
                {

                    MessageBox.Show("指定したディプレイモードは見つかりませんでした。");//見つからぬ場合
                    GV.P_System.SetEndFlag();//ゲーム終了
                    // Returning here leaves GraphicDevice, SystemTexture and CameraParam unset,
                    // and the game loop then stops on the end flag.
                    return;
                }

            }
            // Created on adapter 0 with hardware rasterization but software vertex processing,
            // drawing into the game window.
            GV.VARIABLE.GraphicDevice = new Device(0, DeviceType.Hardware, GV.VARIABLE.Window
                , CreateFlags.SoftwareVertexProcessing, pp);//Direct3Dデバイスオブジェクトのインスタンスを初期化
            //射影変換行列を作る
            GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(System.Math.PI * 12.0f / 180.0f)
                , (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);
            //各種設定
            GV.VARIABLE.GraphicDevice.RenderState.IndexedVertexBlendEnable = true;//頂点ブレンドが使えるようにする
            GV.VARIABLE.GraphicDevice.RenderState.CullMode = Cull.None;//裏面も表示する
            GV.VARIABLE.GraphicDevice.RenderState.ZBufferEnable = true;//Zバッファを有効にして描画する
            GV.VARIABLE.GraphicDevice.RenderState.Lighting = false;//ジオメトリカルトランスファーを無効にする
            // With these factors each drawn pixel becomes source × alpha + destination × (1 −
            // alpha); e.g. alpha 0.25 keeps three quarters of what was behind.
            GV.VARIABLE.GraphicDevice.RenderState.AlphaBlendEnable = true;//アルファブレンドを有効にする
            GV.VARIABLE.GraphicDevice.RenderState.SourceBlend = Blend.SourceAlpha;//アルファブレンドの指定を行う SourceColor)(矢印が2つとも入ってる)
            GV.VARIABLE.GraphicDevice.RenderState.DestinationBlend = Blend.InvSourceAlpha;//アルファブレンドの指定を行う DestinationColor)(矢印が2つとも反転いっちゃてる)
            // With reference 8 and GreaterEqual, pixels whose alpha is below 8 out of 255 are not
            // written at all, so near-transparent texels leave colour and depth untouched.
            GV.VARIABLE.GraphicDevice.RenderState.AlphaTestEnable = true;//透明部分のピクセル演算をカット
            GV.VARIABLE.GraphicDevice.RenderState.ReferenceAlpha = 8;//透明部分のピクセル演算をカットの境界線
            GV.VARIABLE.GraphicDevice.RenderState.AlphaFunction = Compare.GreaterEqual;//上の条件がTrueだったら透明部分のピクセル演算をカット
            GV.VARIABLE.GraphicDevice.RenderState.ColorWriteEnable = ColorWriteEnable.RedGreenBlueAlpha;//すべてのカラーバッファに対して書き込む許可を与える
            // Stage 0 multiplies the texture colour by the vertex diffuse colour, so vertex
            // colours tint textured polygons.
            GV.VARIABLE.GraphicDevice.TextureState[0].ColorOperation = TextureOperation.Modulate;//ポリゴンとテクスチャのアルファ情報を混ぜる
            GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument1 = TextureArgument.TextureColor;//ポリゴンとテクスチャ(TextureColor),()内カスタムアルファが起動する
            GV.VARIABLE.GraphicDevice.TextureState[0].ColorArgument2 = TextureArgument.Diffuse;//ポリゴンとテクスチャ(Diffuse)
            GV.VARIABLE.GraphicDevice.TextureState[0].AlphaOperation = TextureOperation.Modulate;//テクスチャのアルファを有効にする
            GV.VARIABLE.GraphicDevice.TextureState[0].AlphaArgument1 = TextureArgument.TextureColor;//テクスチャのアルファ指定
            GV.VARIABLE.GraphicDevice.TextureState[0].TextureCoordinateIndex = 0;//テクスチャに対するレイヤー指定
            Device.IsUsingEventHandlers = false;

            // When texname is null, no system textures are loaded.
            if (texname != null)
            {
                GV.VARIABLE.SystemTexture = new TexData[texname.Length];
                for (int i = 0; i < texname.Length; i++)
                {
                    // Each name is relative to data/tex/ and is loaded with the same 1024 by 1024
                    // arguments.
                    GV.VARIABLE.SystemTexture[i] = new TexData("data/tex/" + texname[i], 1024, 1024);
                }
            }

            // Index 0 is the camera position and index 1 its target; both start at the zero
            // vector.
            GV.VARIABLE.CameraParam = new Vector3[2];//カメラの行列分を確保する
        }

        /// <summary>
        /// インターフェイスデータを読み込む
        /// </summary>
        /// <param name="filepath">パス名</param>
        public void LoadInterfaceFile(string filepath)
        {
            // The path is relative to data/ and the file is read as Shift_JIS; each line becomes
            // one comma-split row, with no handling of quotes.
            StreamReader Sr = new StreamReader("data/" + filepath, Encoding.GetEncoding("shift_jis"));
            GV.VARIABLE.InterfaceData = new List<string[]>();
            string str = "";
            string[] strdata = null;
            //最後まで
            while (true)
            {
                str = Sr.ReadLine();
                if (str == null)
                    break;
                strdata = str.Split(',');
                GV.VARIABLE.InterfaceData.Add(strdata);
            }
            Sr.Close();
            Sr.Dispose();

            //描画システムで使用する数値のみにしぼる
            GV.VARIABLE.InterfaceFlagData = new List<int[]>();
            // Only rows containing "###" add to InterfaceFlagData, so its indices need not line up
            // with InterfaceData.
            for (int i = 0; i < GV.VARIABLE.InterfaceData.Count; i++)
            {
                strdata = GV.VARIABLE.InterfaceData[i];
                int[] flagdata = null;
                bool isstart = false;
                int j2 = 0;
                //初期化用データ以外を抽出
                for (int j = 0; j < strdata.Length; j++)
                {
                    if (isstart)
                    {
                        // Fields after "###" must parse as integers or int.Parse throws; a row
                        // without "###" leaves flagdata null and is skipped.
                        flagdata[j2] = int.Parse(strdata[j]);
                        j2++;
                    }
                    if (strdata[j] == "###")
                    {
                        isstart = true;
                        // The array is sized from the marker's position, one slot more than the
                        // fields after it, so the last slot stays 0; e.g. "a,b,###,3,4" gives j =
                        // 2 and [3, 4, 0].
                        flagdata = new int[strdata.Length - j];
                    }
                }
                if (flagdata != null)
                    GV.VARIABLE.InterfaceFlagData.Add(flagdata);
            }
        }

        /// <summary>
        /// カメラ情報の取得
        /// </summary>
        /// <param name="camera">カメラの種類</param>
        /// <returns>指定されたカメラ情報</returns>
        public Vector3 GetCameraParam(CAMERADATA camera)
        {
            // An unknown value shows a message and falls back to the position.
            if (camera == CAMERADATA.POSITION)
                return GV.VARIABLE.CameraParam[0];
            else if (camera == CAMERADATA.TARGET)
                return GV.VARIABLE.CameraParam[1];
            else
            {
                MessageBox.Show("無効な値が入力されました:GetCameraParam");
                return GV.VARIABLE.CameraParam[0];
            }
        }

        /// <summary>
        /// カメラ情報の設定
        /// </summary>
        /// <param name="camera">カメラの指定</param>
        /// <param name="vec">指定するカメラの変数</param>
        public void SetCameraParam(CAMERADATA camera, Vector3 vec)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    // A target set here is overwritten by the next GetViewMatrix or SetCamera
                    // call, which rebuild it from the rotation angles.
                    GV.VARIABLE.CameraParam[0] = vec;
                    break;
                case CAMERADATA.TARGET:
                    GV.VARIABLE.CameraParam[1] = vec;
                    break;
                default:
                    MessageBox.Show("無効な値が入力されました:SetCameraParam");
                    break;
            }
        }

        /// <summary>
        /// カメラ情報の設定
        /// </summary>
        /// <param name="camera">カメラの場所</param>
        /// <param name="x">変更値X始点</param>
        /// <param name="y">変更値Y始点</param>
        /// <param name="z">変更値Z始点</param>
        public void SetCameraParam(CAMERADATA camera, float x, float y, float z)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    // Assigning through the array element changes the stored Vector3 in place.
                    GV.VARIABLE.CameraParam[0].X = x;
                    GV.VARIABLE.CameraParam[0].Y = y;
                    GV.VARIABLE.CameraParam[0].Z = z;
                    break;
                case CAMERADATA.TARGET:
                    GV.VARIABLE.CameraParam[1].X = x;
                    GV.VARIABLE.CameraParam[1].Y = y;
                    GV.VARIABLE.CameraParam[1].Z = z;
                    break;
                default:
                    MessageBox.Show("無効な値が入力されました:SetCameraParam");
                    break;
            }
        }

        /// <summary>
        /// カメラの回転角度を設定する
        /// </summary>
        /// <param name="x">X成分の回転角度</param>
        /// <param name="y">Y成分の回転角度</param>
        /// <param name="z">Z成分の回転角度</param>
        public void SetCameraAngleParam(float x, float y, float z)
        {
            // Angles are radians as passed to Matrix.RotationYawPitchRoll, with X used as yaw, Y
            // as pitch and Z as roll.
            GV.VARIABLE.CameraRotateParam.X = x;
            GV.VARIABLE.CameraRotateParam.Y = y;
            GV.VARIABLE.CameraRotateParam.Z = z;
        }

        /// <summary>
        /// カメラの回転角度を前回の数値から変化させる量
        /// </summary>
        /// <param name="dx">カメらの角度数値</param>
        /// <param name="dy">カメらの角度数値</param>
        /// <param name="dz">カメらの角度数値</param>
        public void SetCameraAngleParamPlus(float dx, float dy, float dz)
        {
            // Adds to the current angles with no wrapping, so repeated calls can grow them without
            // limit.
            GV.VARIABLE.CameraRotateParam.X += dx;
            GV.VARIABLE.CameraRotateParam.Y += dy;
            GV.VARIABLE.CameraRotateParam.Z += dz;
        }

        /// <summary>
        /// 前回の数値から変化させる量
        /// </summary>
        /// <param name="camera">カメラ指定</param>
        /// <param name="dx">変更値X</param>
        /// <param name="dy">変更値Y</param>
        /// <param name="dz">変更値Z</param>
        public void SetCameraParamPlus(CAMERADATA camera, float dx, float dy, float dz)
        {
            switch (camera)
            {
                case CAMERADATA.POSITION:
                    // Same in-place update as the absolute overload, but relative to the current
                    // values.
                    GV.VARIABLE.CameraParam[0].X += dx;
                    GV.VARIABLE.CameraParam[0].Y += dy;
                    GV.VARIABLE.CameraParam[0].Z += dz;
                    break;
                case CAMERADATA.TARGET:
                    GV.VARIABLE.CameraParam[1].X += dx;
                    GV.VARIABLE.CameraParam[1].Y += dy;
                    GV.VARIABLE.CameraParam[1].Z += dz;
                    break;
                default:
                    MessageBox.Show("無効な値が入力されました:SetCameraParam");
                    break;
            }
        }

        /// <summary>
        /// ViewMatrixを取得
        /// </summary>
        /// <returns></returns>
        public Matrix GetViewMatrix()
        {
            // The target becomes position + (0,1,0) rotated by the camera angles, so here it lies
            // one unit from the position; e.g. zero angles and position (5,0,0) give target
            // (5,1,0).
            Matrix mBoardRota = Matrix.RotationYawPitchRoll(GV.VARIABLE.CameraRotateParam.X
                , GV.VARIABLE.CameraRotateParam.Y, GV.VARIABLE.CameraRotateParam.Z);//指定行列Ｙ軸 Ｘ軸 Ｚ軸
            //視点指定を行う
            GV.VARIABLE.CameraParam[1] = Vector3.TransformCoordinate(new Vector3(0, 1, 0), mBoardRota);
            GV.VARIABLE.CameraParam[1] += GV.VARIABLE.CameraParam[0];

            // The device View transform is replaced, and the value read back from the device is
            // returned.
            GV.VARIABLE.GraphicDevice.Transform.View = Matrix.LookAtLH(
                GV.VARIABLE.CameraParam[0]
                , GV.VARIABLE.CameraParam[1]
                , new Vector3(0, 1, 0));/*自分の座標の指定と視点の指定 別の3Dモデルの座標から視点の指定*/

            return GV.VARIABLE.GraphicDevice.Transform.View;
        }

        /// <summary>
        /// ProjMatrixを取得
        /// </summary>
        /// <returns></returns>
        public Matrix GetProjMatrix()
        {
            //射影変換行列を作る
            GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(System.Math.PI * 12.0f / 180.0f)
                , (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);
            // The projection is rebuilt and written to the device on each call, so the returned
            // matrix follows the current draw size.
            return GV.VARIABLE.GraphicDevice.Transform.Projection;
        }

        /// <summary>
        /// ワールドマトリックスを取得
        /// </summary>
        /// <returns></returns>
        public Matrix GetWorldMatrix()
        {
            // Any world transform left by earlier drawing is reset to identity before being
            // returned.
            GV.VARIABLE.GraphicDevice.Transform.World = Matrix.Identity;
            return GV.VARIABLE.GraphicDevice.Transform.World;
        }

        /// <summary>
        /// ビューポートを取得
        /// </summary>
        /// <returns></returns>
        public Viewport GetViewPort()
        {
            return GV.VARIABLE.GraphicDevice.Viewport;
        }

        /// <summary>
        /// Viewの距離情報を取得する
        /// </summary>
        /// <returns>視点情報と見ている座標の差</returns>
        public Vector3 GetViewDistance()
        {
            // After GetViewMatrix or SetCamera this is the rotated (0,1,0) vector negated, so its
            // length is 1.
            return GV.VARIABLE.CameraParam[0] - GV.VARIABLE.CameraParam[1];
        }

        /// <summary>
        /// カメラの設定を適応する
        /// </summary>
        public void SetCamera()
        {
            // Same target rebuild and View update as GetViewMatrix, followed by the projection,
            // with nothing returned.
            Matrix mBoardRota = Matrix.RotationYawPitchRoll(GV.VARIABLE.CameraRotateParam.X
                , GV.VARIABLE.CameraRotateParam.Y, GV.VARIABLE.CameraRotateParam.Z);//指定行列Ｙ軸 Ｘ軸 Ｚ軸
            //視点指定を行う
            GV.VARIABLE.CameraParam[1] = Vector3.TransformCoordinate(new Vector3(0, 1, 0), mBoardRota);
            GV.VARIABLE.CameraParam[1] += GV.VARIABLE.CameraParam[0];

            GV.VARIABLE.GraphicDevice.Transform.View = Matrix.LookAtLH(
                GV.VARIABLE.CameraParam[0]
                , GV.VARIABLE.CameraParam[1]
                , new Vector3(0, 1, 0));/*自分の座標の指定と視点の指定 別の3Dモデルの座標から視点の指定*/
            // Field of view PI × 12 / 180 radians, i.e. 12 degrees; aspect is width / height, e.g.
            // 640 / 480 gives 1.333; depth runs from 1 to 1800, the same projection Init and
            // GetProjMatrix build.
            GV.VARIABLE.GraphicDevice.Transform.Projection = Matrix.PerspectiveFovLH((float)(System.Math.PI * 12.0f / 180.0f)
                , (float)GV.P_System.GetDrawAreaWidth() / GV.P_System.GetDrawAreaHeight(), 1.0f, 1800.0f);//パース
        }

        /// <summary>
        /// Matrix型の各要素にfを掛け算する関数
        /// </summary>
        /// <param name="mat">行列</param>
        /// <param name="f">掛ける値</param>
        /// <returns></returns>
        public Matrix MatrixMultipltWithFloat(Matrix mat, float f)
        {
            Matrix v;
            // All 16 elements, M44 included, are scaled; e.g. Identity with f = 2 gives 2 on the
            // whole diagonal.
            v.M11 = mat.M11 * f;
            v.M12 = mat.M12 * f;
            v.M13 = mat.M13 * f;
            v.M14 = mat.M14 * f;
            v.M21 = mat.M21 * f;
            v.M22 = mat.M22 * f;
            v.M23 = mat.M23 * f;
            v.M24 = mat.M24 * f;
            v.M31 = mat.M31 * f;
            v.M32 = mat.M32 * f;
            v.M33 = mat.M33 * f;
            v.M34 = mat.M34 * f;
            v.M41 = mat.M41 * f;
            v.M42 = mat.M42 * f;
            v.M43 = mat.M43 * f;
            v.M44 = mat.M44 * f;
            return v;
        }

        /// <summary>
        /// 次の文字列を文字で分割して取得する
        /// </summary>
        /// <param name="bunkatumoji">文章を区切る文字</param>
        public void GetNextLineCharSet(string bunkatumoji)
        {
            // Reads from the shared Model_Reader and leaves the results in Model_tempString and
            // Model_tempCharSet, so the reader must be open beforehand and callers read those
            // fields afterwards.
            GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();
            if (GV.VARIABLE.Model_tempString == null)
            {
                MessageBox.Show("もう終わり");//ファイルの終端
            }
            else
            {
                // At most two blank lines in a row are skipped; a third blank line goes on to the
                // split, and a null from end of file keeps the previous line's fields.
                if (GV.VARIABLE.Model_tempString == "" || GV.VARIABLE.Model_tempString == " ")
                {
                    GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();
                    if (GV.VARIABLE.Model_tempString == "" || GV.VARIABLE.Model_tempString == " ")
                    {
                        GV.VARIABLE.Model_tempString = GV.VARIABLE.Model_Reader.ReadLine();
                    }
                }
                if (GV.VARIABLE.Model_tempString == null)
                {
                    MessageBox.Show("もう終わり");//ファイルの終端
                    return;
                }
                // The separator string is mapped to "@" before splitting, so an "@" already in the
                // line also splits; e.g. separator " " and "  v 1 2" give ["", "", "v", "1", "2"].
                string str = GV.VARIABLE.Model_tempString.Replace(bunkatumoji, "@");
                GV.VARIABLE.Model_tempCharSet = str.Split('@');
                //読み込む文が空白文字なら後ろにずらす
                while (GV.VARIABLE.Model_tempCharSet[0] == "@" || GV.VARIABLE.Model_tempCharSet[0] == "" || GV.VARIABLE.Model_tempCharSet[0] == " ")
                {
                    // A line made only of separators stops here with a single empty field left.
                    if (GV.VARIABLE.Model_tempCharSet.GetLength(0) == 1)//サイズが１以下ならさいしょの文字は空白なので処理返す
                        return;

                    // Drops the first field by copying the rest into a shorter array; the loop
                    // repeats until the first field is non-empty, so the example above ends as
                    // ["v", "1", "2"].
                    string[] str2 = new string[GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1];
                    for (int i = 0; i < GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1; i++)
                        str2[i] = GV.VARIABLE.Model_tempCharSet[i + 1];

                    GV.VARIABLE.Model_tempCharSet = new string[GV.VARIABLE.Model_tempCharSet.GetLength(0) - 1];
                    for (int i = 0; i < GV.VARIABLE.Model_tempCharSet.GetLength(0); i++)
                        GV.VARIABLE.Model_tempCharSet[i] = str2[i];
                }
            }
        }

        /// <summary>
        /// 画面切り替え演出処理を行う
        /// </summary>
        /// <param name="alpha">アルファ値の変化量</param>
        /// <param name="fadeoutin">フェードイン移行かフェードあうと移行か</param>
        public void SetFadeOutIn(int alpha, int fadeoutin)
        {
            // An alpha of NOCHANGE keeps the current fade alpha and changes only the status.
            if (alpha != CO_CONST.NOCHANGE)
                GV.VARIABLE.FadeInOutAlpha = alpha;
            // The status is stored unchecked, and GetFadeOutInStatus returns it as is.
            GV.VARIABLE.FadeInOutStatus = fadeoutin;
        }

        /// <summary>
        /// フェードイン・アウトのステータスを返す
        /// </summary>
        public int GetFadeOutInStatus()
        {
            return GV.VARIABLE.FadeInOutStatus;
        }
    }
}
