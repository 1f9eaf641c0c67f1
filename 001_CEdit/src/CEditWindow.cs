/*
 * Builds a Windows Forms window in code. The constructor can attach a main menu. Each Add method
 * creates one control at the given left, top, width and height and adds it to the form's Controls.
 * It returns the control's index there, which is Controls.Count - 1 right after the add. The grid
 * helpers create titled text columns, and extra text or combo box columns can be appended later
 * while the grid keeps its column auto-size mode.
 */
using System;
using System.Windows;
using System.Windows.Forms;

namespace CEdit
{
    public class CEditWindow : System.Windows.Forms.Form
    {
        //メニュー
        public MainMenu MMenu = null;
        /// <summary>
        /// Without ismenu, MMenu stays null and AddMenuItems then throws NullReferenceException.
        /// </summary>
        public CEditWindow(bool ismenu)
        {
            if (ismenu) { MMenu = new MainMenu(); this.Menu = MMenu; }
        }
        /// <summary>
        /// Inserts item at position setposi among the existing top-level menu items.
        /// </summary>
        public void AddMenuItems(int setposi, MenuItem item)
        {            
            MMenu.MenuItems.Add(setposi, item);
        }

        /// <summary>
        /// Creates a grid with numcolumn plain text columns titled from headertext, which needs at
        /// least numcolumn items. The grid is handed back through gridview, and the return value is
        /// its index in Controls.
        /// </summary>
        public int AddGridView(out System.Windows.Forms.DataGridView gridview, int left, int top, int width, int height, int numcolumn, string[] headertext)
        {
            gridview = new System.Windows.Forms.DataGridView();
            gridview.AutoGenerateColumns = false;
            gridview.Width = width;
            gridview.Height = height;
            gridview.Top = top;
            gridview.Left = left;

            gridview.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.Controls.Add(gridview);

            new DataGridViewRow().CreateCells(gridview);

            gridview.ColumnCount = numcolumn;
            for (int i = 0; i < gridview.ColumnCount; i++)
                gridview.Columns[i].HeaderText = headertext[i];
            // AllCells sizes columns and rows to their content, so width only limits the outer
            // control. It is set after the columns: Mono throws when a column is added in AllCells.
            gridview.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;

            return this.Controls.Count - 1;
        }

        /// <summary>
        /// Appends a combo box column that offers items. The auto-size mode is set to None around
        /// Columns.Add and then restored, for the same reason as the order of steps in AddGridView.
        /// </summary>
        public void AddComboBoxToDataGridView(ref System.Windows.Forms.DataGridView grid, string[] items, string headertext)
        {
            DataGridViewComboBoxColumn Combo = new DataGridViewComboBoxColumn();
            //Comboにアイテムを追加する
            for (int i = 0; i < items.Length; i++)
            {
                Combo.Items.Add(items[i]);
            }
            DataGridViewAutoSizeColumnsMode mode = grid.AutoSizeColumnsMode;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grid.Columns.Add(Combo);
            grid.AutoSizeColumnsMode = mode;

            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
            // Every row except the last gets items[0]. With the grid's default user row adding,
            // the last row is the empty new-row line. If there are rows to fill, an empty items
            // array throws here.
            for( int i = 0 ; i < grid.RowCount -1; i++)
            {
                 grid[grid.ColumnCount - 1, i].Value = items[0];
            }

        }

        /// <summary>
        /// Applies the same setup as AddGridView to the GridView of a DataGridView_Original built
        /// from the page name list box and text box.
        /// </summary>
        public int AddGridView_Original(out DataGridView_Original gridview, int left, int top, int width, int height, int numcolumn, string[] headertext, System.Windows.Forms.ListBox pagenamelistbox, System.Windows.Forms.TextBox pagenametextbox )
        {
            gridview = new DataGridView_Original( pagenamelistbox, pagenametextbox );
            gridview.GridView.AutoGenerateColumns = false;
            gridview.GridView.Width = width;
            gridview.GridView.Height = height;
            gridview.GridView.Top = top;
            gridview.GridView.Left = left;

            gridview.GridView.AutoSizeRowsMode = System.Windows.Forms.DataGridViewAutoSizeRowsMode.AllCells;
            this.Controls.Add(gridview.GridView);

            new DataGridViewRow().CreateCells(gridview.GridView);

            gridview.GridView.ColumnCount = numcolumn;
            for (int i = 0; i < gridview.GridView.ColumnCount; i++)
                gridview.GridView.Columns[i].HeaderText = headertext[i];
            gridview.GridView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;

            return this.Controls.Count - 1;
        }

        /// <summary>
        /// Appends a text column, keeping the auto-size mode as in AddComboBoxToDataGridView; no
        /// cell values are set.
        /// </summary>
        public void AddTextBoxToDataGridView(ref System.Windows.Forms.DataGridView grid, string headertext)
        {
            DataGridViewTextBoxColumn textboxes = new DataGridViewTextBoxColumn();
            DataGridViewAutoSizeColumnsMode mode = grid.AutoSizeColumnsMode;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
            grid.Columns.Add(textboxes);
            grid.AutoSizeColumnsMode = mode;

            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
        }

        public int AddListBox(out ListBox listbox, int left, int top, int width, int height, EventHandler clickhandler)
        {
            listbox = new ListBox();
            listbox.Left = left;
            listbox.Top = top;
            listbox.Width = width;
            listbox.Height = height;

            // clickhandler may be null, and then no Click handler is attached.
            if( clickhandler != null )
                listbox.Click += clickhandler;
            this.Controls.Add(listbox);

            return this.Controls.Count - 1;
        }

        public int AddComboBox(out ComboBox combobox, int left, int top, int width, int height)
        {
            combobox = new ComboBox();
            combobox.Left = left;
            combobox.Top = top;
            combobox.Width = width;
            combobox.Height = height;
            // DropDownList lets the user pick only a listed item, not type text.
            combobox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Controls.Add(combobox);

            return this.Controls.Count - 1;
        }

        public int AddButton(out Button button, int left, int top, int width, int height, EventHandler handler, String text)
        {
            button = new Button();
            button.Width = width;
            button.Height = height;
            button.Left = left;
            button.Top = top;
            button.Text = text;
            // Unlike in AddListBox, handler must not be null: building the delegate from
            // handler.Invoke fails on a null handler.
            button.Click += new System.EventHandler( handler.Invoke);
            this.Controls.Add(button);

            return this.Controls.Count - 1; 
        }

        public int AddTextBox(out TextBox textbox, int left, int top, int width, int height, bool ismultiline)
        {
            textbox = new TextBox();
            textbox.Width = width;
            textbox.Height = height;
            textbox.Left = left;
            textbox.Top = top;
            textbox.Multiline = ismultiline;
            this.Controls.Add(textbox);

            return this.Controls.Count - 1; 
        }

        /// <summary>
        /// This overload does not hand back the Label, only its index in Controls.
        /// </summary>
        public int AddLabel(int left, int top, int width, int height, String text)
        {
            Label label = new Label();
            label.Width = width;
            label.Height = height;
            label.Left = left;
            label.Top = top;
            label.Text = text;
            this.Controls.Add(label);

            return this.Controls.Count - 1; 
        }

        public int AddLabel(out Label label, int left, int top, int width, int height, String text)
        {
            label = new Label();
            label.Width = width;
            label.Height = height;
            label.Left = left;
            label.Top = top;
            label.Text = text;
            this.Controls.Add(label);

            return this.Controls.Count - 1;
        }
    }
}
