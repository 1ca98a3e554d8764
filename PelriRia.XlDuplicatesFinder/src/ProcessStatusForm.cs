using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Progress dialog. Once shown it finds the duplicates of the stored selection and applies
    /// the chosen action to them; its button stops the work, and closes the dialog once the work
    /// is over.
    /// </summary>
    public class ProcessStatusForm : Form
    {
        private Label labelStatus;
        private ProgressBar progressBar;
        private Label labelFound;
        private Label labelProcessed;
        private Button button;
        private int found;
        private int processed;
        private bool stopped;
        private bool done;

        public ProcessStatusForm(CultureInfo culture)
        {
            Thread.CurrentThread.CurrentUICulture = culture;
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelStatus = new Label();
            progressBar = new ProgressBar();
            labelFound = new Label();
            labelProcessed = new Label();
            button = new Button();
            SuspendLayout();
            labelStatus.Location = new Point(12, 12);
            labelStatus.Size = new Size(340, 18);
            labelStatus.Text = DuplicatesFinder.ProcessSearching;
            progressBar.Location = new Point(12, 34);
            progressBar.Size = new Size(340, 20);
            progressBar.Step = 1;
            labelFound.Location = new Point(12, 64);
            labelFound.Size = new Size(340, 18);
            labelProcessed.Location = new Point(12, 84);
            labelProcessed.Size = new Size(340, 18);
            button.Location = new Point(252, 110);
            button.Size = new Size(100, 25);
            button.TabIndex = 0;
            button.Text = DuplicatesFinder.ProcessStop;
            button.Click += new EventHandler(button_Click);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(364, 147);
            Controls.AddRange(new Control[] { labelStatus, progressBar, labelFound, labelProcessed, button });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = DuplicatesFinder.ProcessTitle;
            Shown += new EventHandler(ProcessStatusForm_Shown);
            ShowCounts();
            ResumeLayout(false);
        }

        /// <summary>
        /// The work runs here; the processor's DoEvents calls keep the dialog live, so Stop is
        /// read between items. A close during the work takes effect once the work is over.
        /// </summary>
        private void ProcessStatusForm_Shown(object sender, EventArgs e)
        {
            var list = DuplicatesProcessor.GetDuplicatesList(UserSettings.Current.Selection, UserSettings.Current.Target, this);
            if (!stopped)
            {
                SetTotal(list.Count);
                DuplicatesProcessor.ApplyAction(list, this);
            }
            done = true;
            if (!stopped)
                progressBar.Value = progressBar.Maximum;
            labelStatus.Text = stopped ? DuplicatesFinder.ProcessStopped : DuplicatesFinder.ProcessDone;
            button.Text = DuplicatesFinder.ButtonClose;
        }

        private void button_Click(object sender, EventArgs e)
        {
            if (done)
                Close();
            else
                stopped = true;
        }

        private void ShowCounts()
        {
            labelFound.Text = string.Format(DuplicatesFinder.ProcessFound, found);
            labelProcessed.Text = string.Format(DuplicatesFinder.ProcessProcessed, processed);
        }

        /// <summary>
        /// Starts the progress bar over for a pass of the given number of items.
        /// </summary>
        public void SetTotal(int total)
        {
            progressBar.Maximum = total;
            progressBar.Value = 0;
        }

        /// <summary>
        /// Advances the search by one item; true once Stop was pressed.
        /// </summary>
        public bool OnProcessItem()
        {
            if (!stopped)
                progressBar.PerformStep();
            return stopped;
        }

        public void OnFindDuplicate()
        {
            found++;
            ShowCounts();
        }

        /// <summary>
        /// Counts one duplicate as processed; true once Stop was pressed, and then nothing is
        /// counted.
        /// </summary>
        public bool OnProcessDuplicateItem()
        {
            if (!stopped)
            {
                progressBar.PerformStep();
                processed++;
                ShowCounts();
            }
            return stopped;
        }
    }
}
