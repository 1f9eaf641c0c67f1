/*
 * Creates a new DataGridView and keeps it alongside the page-name ListBox and TextBox the caller
 * passes in; the constructor stores the two given controls and adds nothing to a form.
 */
using System;
using System.Windows.Forms;

namespace CEdit
{
    /// <summary>
    /// ページ名のリストボックスとテキストボックスを持つグリッド。
    /// CEditWindow.AddGridView_Original が GridView をフォームに追加する。
    /// </summary>
    public class DataGridView_Original
    {
        public DataGridView GridView = null;
        public ListBox PageNameListBox = null;
        public TextBox PageNameTextBox = null;

        public DataGridView_Original(ListBox pagenamelistbox, TextBox pagenametextbox)
        {
            GridView = new DataGridView();
            PageNameListBox = pagenamelistbox;
            PageNameTextBox = pagenametextbox;
        }
    }
}
