/*
 * Dialog for an ended trial, built wholly in code: a side image, a bold title, a text naming the
 * product, and Buy, Register and Close buttons. Enter presses Buy, and Close or Escape end the
 * dialog with Cancel. Register closes the dialog only once AddinManager reports a registration.
 * MlLicenseManager.Init must run before construction, because the text and the caption both read
 * its product name.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Licensing;
using PelriRia.XlDuplicatesFinder;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.TrialWizards
{
    /// <summary>
    /// Shown once the trial has ended: buy a licence, register it, or close.
    /// </summary>
    public class EndWizard : Form
    {
        private PictureBox pictureBox;
        private Label labelTitle;
        private Label labelText;
        private FlowLayoutPanel panelButtons;
        private Button buttonBuy;
        private Button buttonRegister;
        private Button buttonClose;

        public EndWizard()
        {
            InitializeComponent();
        }

        public Image SideImage
        {
            get { return pictureBox.Image; }
            set { pictureBox.Image = value; }
        }

        private void InitializeComponent()
        {
            pictureBox = new PictureBox();
            labelTitle = new Label();
            labelText = new Label();
            panelButtons = new FlowLayoutPanel();
            buttonBuy = new Button();
            buttonRegister = new Button();
            buttonClose = new Button();
            panelButtons.SuspendLayout();
            SuspendLayout();
            pictureBox.Location = new Point(12, 12);
            pictureBox.Size = new Size(96, 96);
            pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
            labelTitle.Font = new Font(Font, FontStyle.Bold);
            labelTitle.Location = new Point(120, 16);
            labelTitle.Size = new Size(340, 20);
            labelTitle.Text = DuplicatesFinder.EndTitle;
            labelText.Location = new Point(120, 44);
            labelText.Size = new Size(340, 64);
            labelText.Text = string.Format(DuplicatesFinder.EndText, MlLicenseManager.ProductName);
            // Right to left: the first button added stands rightmost.
            panelButtons.Controls.AddRange(new Control[] { buttonClose, buttonRegister, buttonBuy });
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Padding = new Padding(6);
            panelButtons.Size = new Size(472, 43);
            panelButtons.TabIndex = 0;
            buttonBuy.AutoSize = true;
            buttonBuy.MinimumSize = new Size(75, 25);
            buttonBuy.Text = DuplicatesFinder.EndBuy;
            buttonBuy.Click += new EventHandler(buttonBuy_Click);
            buttonRegister.AutoSize = true;
            buttonRegister.MinimumSize = new Size(75, 25);
            buttonRegister.Text = DuplicatesFinder.RegisterButton;
            buttonRegister.Click += new EventHandler(buttonRegister_Click);
            buttonClose.AutoSize = true;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.MinimumSize = new Size(75, 25);
            buttonClose.Text = DuplicatesFinder.ButtonClose;
            AcceptButton = buttonBuy;
            CancelButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(472, 163);
            Controls.AddRange(new Control[] { pictureBox, labelTitle, labelText, panelButtons });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = MlLicenseManager.ProductName;
            panelButtons.ResumeLayout(false);
            panelButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        private void buttonBuy_Click(object sender, EventArgs e)
        {
            // explorer.exe is handed the purchase address as its argument, and the dialog stays
            // open afterwards.
            Process.Start("explorer.exe", DuplicatesFinder.PurchaseUrl);
        }

        /// <summary>
        /// A successful registration ends the wizard.
        /// </summary>
        private void buttonRegister_Click(object sender, EventArgs e)
        {
            AddinManager.Register();
            if (AddinManager.IsRegistred)
                Close();
        }
    }
}
