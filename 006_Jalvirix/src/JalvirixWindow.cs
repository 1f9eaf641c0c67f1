/*
 * Creates the program's fixed-size main form from a client size, title and optional icon, and
 * shows it only in window mode. Closing the form from its frame becomes a call to the system
 * object's end flag instead of an actual close.
 */
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Jalvirix
{
    public class JalvirixWindow : Form
    {
        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="width">クライアントウインドウの横の長さ</param>
        /// <param name="height">クライアントウインドウの縦の長さ</param>
        /// <param name="iswindow">ウインドウモードならtrue、でなければfalse</param>
        /// <param name="title">画面上部のタイトルバーに表示する文字列</param>
        /// <param name="icon_path">表示するアイコンが無かったら、""を入れる</param>
        public JalvirixWindow(int width, int height, bool iswindow, string title, string icon_path)
        {
            this.Text = title;
            this.BackColor = Color.White;
            FormBorderStyle = FormBorderStyle.Fixed3D;
            MaximizeBox = false;
            MinimizeBox = false;
            this.FormClosing += new FormClosingEventHandler(this.Form_FormClosing);

            // An empty path and a path to a missing file both hide the icon, so the Icon
            // constructor only runs on a file that exists.
            if (icon_path == "")
            {
                this.ShowIcon = false;
            }
            else if (File.Exists(icon_path) == true)
            {
                this.Icon = new Icon(icon_path);
            }
            else
            {
                this.ShowIcon = false;
            }
            if (iswindow == true)
            {
                this.Size = new Size(width + this.Padding.Horizontal, height + this.Padding.Vertical);
                // ClientSize is set last and decides the final client area of width by height; the
                // outer Size is adjusted around it.
                this.ClientSize = new Size(width, height);
                Show();
            }
        }

        //クラスメンバ処理
        void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            GV.P_System.SetEndFlag();
            e.Cancel = true;//=trueは×ボタンで閉じさせない
        }
    }
}
