/*
 * Gives a Form helpers that create or place a WinForms control, set its position and size from the
 * left, top, width and height arguments, hook an optional event handler and add it to the form's
 * Controls. Most helpers hand the new control back through an out parameter so the caller can keep
 * reading and changing it. The grid helpers are meant to be used in order: AddGridView builds the
 * grid with its first text columns and one row, then AddComboBoxToDataGridView and
 * AddTextBoxToDataGridView append more columns on the right.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Microsoft.VisualBasic.CompilerServices;

namespace Jalvirix
{
    public class JalvirixDialog : Form
    {
        public JalvirixDialog()
        {
        }

        public void AddButton(out Button button, int left, int top, int width, int height, EventHandler handler, string text)
        {
            button = new Button();
            button.Width = width;
            button.Height = height;
            button.Left = left;
            button.Top = top;
            button.Text = text;
            // handler is not null-checked here, unlike in the combo box, tree view, list box and
            // check box helpers, so a handler must be passed.
            button.Click += new EventHandler(handler.Invoke);
            base.Controls.Add(button);
        }

        public void AddTextBox(out TextBox textbox, int left, int top, int width, int height, bool ismultiline)
        {
            textbox = new TextBox();
            textbox.Width = width;
            textbox.Height = height;
            textbox.Left = left;
            textbox.Top = top;
            textbox.Multiline = ismultiline;
            base.Controls.Add(textbox);
        }

        public void AddLabel(string text,int left, int top, int width, int height)
        {
            Label label=new Label();
            label.Text = text;
            label.Left = left;
            label.Top = top;
            label.Width = width;
            label.Height = height;
            base.Controls.Add(label);
        }

        /// <summary>
        /// Places a label the caller already created, so the caller keeps the reference and can
        /// change its Text later; the other overload creates a label whose reference is not
        /// returned.
        /// </summary>
        public void AddLabel(Label label, int left, int top, int width, int height)
        {
            label.Left = left;
            label.Top = top;
            label.Width = width;
            label.Height = height;
            base.Controls.Add(label);
        }

        public void AddComboBox(out ComboBox combobox, int left, int top, int width, int height, string[] items, EventHandler changehandler)
        {
            combobox = new ComboBox();
            combobox.Left = left;
            combobox.Top = top;
            combobox.Width = width;
            combobox.Height = height;
            for(int i = 0; i < items.Length; i++)
            {
                combobox.Items.Add(items[i]);
            }
            if (changehandler != null)
                combobox.SelectedIndexChanged += new EventHandler(changehandler.Invoke);

            base.Controls.Add(combobox);
        }

        /// <summary>
        /// clickhandler may be null. The nodes are fixed: two roots, and the first root's child is
        /// renamed right after it is added.
        /// </summary>
        public void AddTreeView(out TreeView treeview,int left,int top,int width,int height,EventHandler clickhandler)
        {
            treeview=new TreeView();
            treeview.Left=left;
            treeview.Top=top;
            treeview.Width=width;
            treeview.Height=height;
            treeview.CheckBoxes = true;
            if (clickhandler != null)
                treeview.Click += new EventHandler(clickhandler.Invoke);
            base.Controls.Add(treeview);

            treeview.Nodes.Add("いいね");
            treeview.Nodes.Add("yokunaine");
            treeview.Nodes[0].Nodes.Add("だめでした");
            treeview.Nodes[0].Nodes[0].Text="駄目ではありませんでした";
        }
        
        public void AddListBox(out ListBox listbox, int left, int top, int width, int height,EventHandler clickhandler)
        {
            listbox = new ListBox();
            listbox.Left = left;
            listbox.Top = top;
            listbox.Width = width;
            listbox.Height = height;
            if(clickhandler != null)
                listbox.Click += new EventHandler(clickhandler.Invoke);

            base.Controls.Add(listbox);
        }

        public void AddTrackBar(out TrackBar bar,int left, int top, int width, int height, int min, int max, EventHandler valuechange)
        {
            bar = new TrackBar();
            bar.Location=new Point(left,top);
            bar.Size=new Size(width, height);
            bar.Minimum=min;
            bar.Maximum=max;
            // valuechange must be non-null; it fires whenever Value changes, including when Value
            // is set from code.
            bar.ValueChanged += new EventHandler(valuechange.Invoke);

            base.Controls.Add(bar);
        }

        public void AddCheckBox(out CheckBox box,int left, int top,EventHandler checkchange)
        {
            box = new CheckBox();
            // No Text is set and the width is fixed at 14 pixels, so only the box itself is shown;
            // a caption has to be placed beside it separately.
            box.Width = 14;
            box.Location=new Point(left, top);
            if (checkchange != null)
                box.CheckedChanged += new EventHandler(checkchange.Invoke);

            base.Controls.Add(box);
        }

        public void AddGridView(out DataGridView gridview, int left, int top, int width, int height, int numcolumn, string[] headertext)
        {
            gridview = new DataGridView();
            // With AutoGenerateColumns off, binding a DataSource adds no columns; only the columns
            // made here and by the two ToDataGridView helpers exist.
            gridview.AutoGenerateColumns = false;
            gridview.Width = width;
            gridview.Height = height;
            gridview.Top = top;
            gridview.Left = left;
            base.Controls.Add(gridview);

            DataGridViewRow row = new DataGridViewRow();
            row.CreateCells(gridview);
            // Columns must exist before a row is inserted, because DataGridView refuses rows while
            // it has no columns; numcolumn therefore needs to be at least 1, and headertext needs
            // at least numcolumn entries for the loop below.
            gridview.ColumnCount = numcolumn;
            // Inserts one empty row at index 0; with the default AllowUserToAddRows the grid then
            // has two rows, this one and the new-row placeholder at the end.
            gridview.Rows.Insert(0);
            for (int i = 0; i < gridview.ColumnCount; i++)
                gridview.Columns[i].HeaderText = headertext[i];
        }

        public void AddComboBoxToDataGridView(ref DataGridView grid, string[] items, string headertext)
        {
            DataGridViewComboBoxColumn ccolumn = new DataGridViewComboBoxColumn();
            for(int i = 0; i < items.Length; i++)
            {
                ccolumn.Items.Add(items[i]);
            }

            grid.Columns.Add(ccolumn);
            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
            // RowCount - 1 skips the trailing new-row placeholder. Right after AddGridView
            // RowCount is 2, so only row 0 gets items[0] as its starting value; items must hold at
            // least one entry.
            for (int i = 0; i < grid.RowCount - 1; i++)
                grid[grid.ColumnCount - 1, i].Value = items[0];

        }

        public void AddTextBoxToDataGridView(ref DataGridView grid,string headertext)
        {
            DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
            grid.Columns.Add(column);
            // The new column's cells start empty; unlike the combo box column, no starting value
            // is written.
            grid.Columns[grid.ColumnCount - 1].HeaderText = headertext;
        }
    }
}
