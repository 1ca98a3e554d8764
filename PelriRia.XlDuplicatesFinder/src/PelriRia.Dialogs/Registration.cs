/*
 * A dialog that collects a trimmed name and code, checks that both are filled, and passes them to
 * MlLicenseManager.Register. Only a true result sets DialogResult to OK, which closes the modal
 * dialog. Cancel closes it with Cancel, and Help is passed on through HelpClick.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Licensing;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.Dialogs
{
    /// <summary>
    /// Takes the user's name and registration code and registers them with the licence manager.
    /// The dialog closes with OK only when the code is accepted.
    /// </summary>
    public class Registration : Form
    {
        private Label labelInfo;
        private Label labelName;
        private TextBox textName;
        private Label labelCode;
        private TextBox textCode;
        private FlowLayoutPanel panelButtons;
        private Button buttonOK;
        private Button buttonCancel;
        private Button buttonHelp;

        public event EventHandler HelpClick;

        public Registration()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelInfo = new Label();
            labelName = new Label();
            textName = new TextBox();
            labelCode = new Label();
            textCode = new TextBox();
            panelButtons = new FlowLayoutPanel();
            buttonOK = new Button();
            buttonCancel = new Button();
            buttonHelp = new Button();
            panelButtons.SuspendLayout();
            SuspendLayout();
            labelInfo.Location = new Point(12, 12);
            labelInfo.Size = new Size(416, 32);
            labelInfo.Text = DuplicatesFinder.RegistrationInfo;
            labelName.AutoSize = true;
            labelName.Location = new Point(12, 57);
            labelName.Text = DuplicatesFinder.RegistrationName;
            textName.Location = new Point(160, 54);
            textName.Size = new Size(268, 20);
            textName.TabIndex = 0;
            labelCode.AutoSize = true;
            labelCode.Location = new Point(12, 87);
            labelCode.Text = DuplicatesFinder.RegistrationCode;
            textCode.Location = new Point(160, 84);
            textCode.Size = new Size(268, 20);
            textCode.TabIndex = 1;
            // Right to left: the first button added stands rightmost.
            panelButtons.Controls.AddRange(new Control[] { buttonHelp, buttonCancel, buttonOK });
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Padding = new Padding(6);
            panelButtons.Size = new Size(440, 43);
            panelButtons.TabIndex = 2;
            buttonOK.AutoSize = true;
            buttonOK.MinimumSize = new Size(75, 25);
            buttonOK.Text = DuplicatesFinder.ButtonOK;
            buttonOK.Click += new EventHandler(buttonOK_Click);
            buttonCancel.AutoSize = true;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.MinimumSize = new Size(75, 25);
            buttonCancel.Text = DuplicatesFinder.ButtonCancel;
            buttonHelp.AutoSize = true;
            buttonHelp.MinimumSize = new Size(75, 25);
            buttonHelp.Text = DuplicatesFinder.Help;
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
            AcceptButton = buttonOK;
            CancelButton = buttonCancel;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(440, 160);
            Controls.AddRange(new Control[] { labelInfo, labelName, textName, labelCode, textCode, panelButtons });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = DuplicatesFinder.RegistrationTitle;
            panelButtons.ResumeLayout(false);
            panelButtons.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        /// <summary>
        /// An empty field is named to the user and nothing is checked; a refused code keeps the
        /// dialog open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            string name = textName.Text.Trim();
            string code = textCode.Text.Trim();
            // The name is checked first, so with both fields empty only the name message is shown.
            if (name.Length == 0)
            {
                MessageBox.Show(this, DuplicatesFinder.RegistrationNameMissing, MlLicenseManager.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textName.Focus();
                return;
            }
            if (code.Length == 0)
            {
                MessageBox.Show(this, DuplicatesFinder.RegistrationCodeMissing, MlLicenseManager.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textCode.Focus();
                return;
            }
            // Register returns false for a refused pair, and focus goes back to the code field for
            // another try.
            if (!MlLicenseManager.Register(name, code))
            {
                MessageBox.Show(this, DuplicatesFinder.RegistrationInvalid, MlLicenseManager.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                textCode.Focus();
                return;
            }
            // buttonOK has no DialogResult of its own, so the dialog stays open on every failed
            // path above.
            DialogResult = DialogResult.OK;
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // With no subscriber the Help button does nothing.
            if (HelpClick != null)
                HelpClick(this, e);
        }
    }
}
