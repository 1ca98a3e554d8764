/*
 * A user control that splits a set of integers between two lists, Source and Target, each shown in
 * a virtual list view. The Load handler and every move button sort the lists and then set each
 * view's VirtualListSize to its list's count. The RetrieveVirtualItem handlers then build each
 * visible row on demand by reading the list at that position. Row text and the group captions
 * depend on UserSettings.Current: the processing type picks rows or columns, and the notation
 * picks how a column number is shown. Callers fill Source and Target before the control loads,
 * because Load sizes the views from them.
 */
namespace PelriRia.XlDuplicatesFinder {
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using PelriRia.XlDuplicatesFinder.Resources;
    using XlDiffLib.Tools;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Provides user interface for selecting multiple objects
    /// </summary>
    public partial class ExtraSelection : UserControl {
        /// <summary>
        /// Both views read these lists by position, so a list's order after sorting is its display
        /// order.
        /// </summary>
        private List<int> _source = new List<int>();
        private List<int> _target = new List<int>();
        /// <summary>
        /// Not used.
        /// </summary>
        private List<string> targetKeys = new List<string>();

        /// <summary>
        /// Default constructor
        /// </summary>
        public ExtraSelection() {
            this.InitializeComponent();
      
        }
        /// <summary>
        /// Gets or sets values from which process operation selects values
        /// </summary>
        public List<int> Source {
            get { return _source; }
            // Assigning a new list does not resize the views; only Load and the move buttons
            // update VirtualListSize.
            set { _source = value; }
        }
        /// <summary>
        /// Gets or sets values which are selected
        /// </summary>
        public List<int> Target {
            get { return _target; }
            set { _target = value; }
        }
        /// <summary>
        /// Gets current processing type
        /// </summary>
        public Processing ProcessType {
            // Read from the shared settings on every call, so row text always follows the current
            // processing type.
            get { return UserSettings.Current.ProcessingType; }
        }
  
        private void buttonAllToTarget_Click(object sender, EventArgs e) {
            // A virtual list view's items can't be changed; the displayed rows come from
            // VirtualListSize, which empties the source view here and is set again below.
            this.Target.AddRange(Source);
            listSource.VirtualListSize = 0;
            this.Source.Clear();

            this.Target.Sort();
            this.Source.Sort();

            // The row handlers index the lists directly, so each size must match its list's new
            // count before the next redraw.
            this.listTarget.VirtualListSize = this.Target.Count;
            this.listSource.VirtualListSize = this.Source.Count;
            this.UpdateButtons();
        }

        private void buttonAllToSource_Click(object sender, EventArgs e) {
            this.Source.AddRange(this.Target);
            this.Target.Clear();

            this.Target.Sort();
            this.Source.Sort();

            this.listTarget.VirtualListSize = this.Target.Count;
            this.listSource.VirtualListSize = this.Source.Count;
            this.UpdateButtons();
            
        }

        private void buttonOneToTarget_Click(object sender, EventArgs e) {
            List<int> values = new List<int>();
            // Values are gathered first and removed afterwards, because removing them inside this
            // loop would shift the positions of later selected rows. Example: Source [2, 5, 9]
            // with rows 0 and 2 selected gives values [2, 9]; Target gains 2 and 9, and Source
            // becomes [5].
            foreach (int index in this.listSource.SelectedIndices) {
                values.Add(this.Source[index]);
                this.Target.Add(this.Source[index]);
            }
            foreach (int value in values) {
                this.Source.Remove(value);
            }

            this.Target.Sort();
            this.Source.Sort();

            this.listTarget.VirtualListSize = this.Target.Count;
            this.listSource.VirtualListSize = this.Source.Count;
            this.UpdateButtons();
        }

        private void buttonOneToSource_Click(object sender, EventArgs e) {
            List<int> values = new List<int>();
            // Mirrors the move to Target, with the roles of the two lists and views swapped.
            foreach (int index in this.listTarget.SelectedIndices) {
                values.Add(this.Target[index]);
                this.Source.Add(this.Target[index]);
            }
            foreach (int value in values) {
                this.Target.Remove(value);
            }

            this.Target.Sort();
            this.Source.Sort();

            this.listTarget.VirtualListSize = this.Target.Count;
            this.listSource.VirtualListSize = this.Source.Count;
            this.UpdateButtons();
        }

        private void ExtraSelection_Load(object sender, EventArgs e) {
            // Column processing lets the user pick rows, and any other processing type lets the
            // user pick columns.
            if (this.ProcessType == Processing.Column) {
                this.groupBox1.Text= DuplicatesFinder.Rows;
                this.labelSource.Text=DuplicatesFinder.AvailableRows;
                this.labelTarget.Text=DuplicatesFinder.SelectedRows;
            }
            else {
                this.groupBox1.Text= DuplicatesFinder.Columns;
                this.labelSource.Text = DuplicatesFinder.AvailableColumns;
                this.labelTarget.Text =DuplicatesFinder.SelectedColumns;
            }
            this.listTarget.VirtualListSize = this.Target.Count;
            this.listSource.VirtualListSize = this.Source.Count;
            this.UpdateButtons();
        }

        private void UpdateButtons(){
            // Each direction is enabled only while the list it takes values from is non-empty.
            this.buttonAllToSource.Enabled = this.Target.Count > 0;
            this.buttonOneToSource.Enabled = this.Target.Count > 0;
            this.buttonAllToTarget.Enabled = this.Source.Count > 0;
            this.buttonOneToTarget.Enabled = this.Source.Count > 0;
        }

        private void listTarget_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
            string text="";
            // Row processing lists columns; in A1 notation the number is turned into a column name
            // by A1ColumnName.GetName, otherwise it is shown as a plain number.
            if (this.ProcessType == Processing.Row) {
                if (UserSettings.Current.Notation == Excel.XlReferenceStyle.xlA1) {
                    text = DuplicatesFinder.Column + " " + A1ColumnName.GetName(this.Target[e.ItemIndex]);
                } else {
                    text = DuplicatesFinder.Column + " " +this.Target[e.ItemIndex];
                }
            } else {
                // Column processing lists rows, which are always shown as plain numbers.
                text = DuplicatesFinder.Row + " " + this.Target[e.ItemIndex];
            }
            // In virtual mode the view needs an item for each index it requests.
            e.Item = new ListViewItem(text);
        }

        private void listSource_RetrieveVirtualItem(object sender, RetrieveVirtualItemEventArgs e) {
            string text="";
            if (this.ProcessType == Processing.Row) {
                if (UserSettings.Current.Notation == Excel.XlReferenceStyle.xlA1) {
                    text = DuplicatesFinder.Column + " " + A1ColumnName.GetName(this.Source[e.ItemIndex]);
                    
                } else {
                    text = DuplicatesFinder.Column + " " + this.Source[e.ItemIndex];
                }
            } else {
                text = DuplicatesFinder.Row + " " + this.Source[e.ItemIndex];
            }
            e.Item = new ListViewItem(text);
        }
    }
}
