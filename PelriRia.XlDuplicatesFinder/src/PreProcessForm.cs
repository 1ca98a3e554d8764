/*
 * Modal choice, built in code from resource strings, between widening a selection and keeping it.
 * Expand is checked at the start, so OK or Enter with no change gives PreProcessing.Expand.
 * PreProcessingType reads only the radio buttons, so it answers Expand or Continue even after
 * Cancel, which shows only in DialogResult.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Asks whether a selection that does not cover the used range is widened to it or kept.
    /// Cancel ends the command.
    /// </summary>
    public class PreProcessForm : Form
    {
        private Label labelMessage;
        private RadioButton rbExpand;
        private RadioButton rbContinue;
        private Button buttonOK;
        private Button buttonCancel;

        public PreProcessForm()
        {
            InitializeComponent();
        }

        public PreProcessing PreProcessingType
        {
            get { return rbExpand.Checked ? PreProcessing.Expand : PreProcessing.Continue; }
        }

        private void InitializeComponent()
        {
            labelMessage = new Label();
            rbExpand = new RadioButton();
            rbContinue = new RadioButton();
            buttonOK = new Button();
            buttonCancel = new Button();
            SuspendLayout();
            labelMessage.Location = new Point(12, 12);
            labelMessage.Size = new Size(400, 32);
            labelMessage.Text = DuplicatesFinder.PreProcessMessage;
            rbExpand.AutoSize = true;
            rbExpand.Checked = true;
            rbExpand.Location = new Point(24, 50);
            rbExpand.TabIndex = 0;
            rbExpand.Text = DuplicatesFinder.PreProcessExpand;
            rbContinue.AutoSize = true;
            rbContinue.Location = new Point(24, 74);
            rbContinue.TabIndex = 1;
            rbContinue.Text = DuplicatesFinder.PreProcessContinue;
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(256, 108);
            buttonOK.Size = new Size(75, 25);
            buttonOK.TabIndex = 2;
            buttonOK.Text = DuplicatesFinder.ButtonOK;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.Location = new Point(337, 108);
            buttonCancel.Size = new Size(75, 25);
            buttonCancel.TabIndex = 3;
            buttonCancel.Text = DuplicatesFinder.ButtonCancel;
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(424, 145);
            Controls.AddRange(new Control[] { labelMessage, rbExpand, rbContinue, buttonOK, buttonCancel });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = DuplicatesFinder.PreProcessTitle;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
