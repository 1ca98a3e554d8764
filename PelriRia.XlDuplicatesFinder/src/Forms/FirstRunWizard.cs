/*
 * A fixed dialog offering the trial, registration, help and a switch between English and Russian.
 * The trial and language buttons close the wizard, and registration closes it only on success.
 * Help is passed to HelpClick subscribers, and Close cancels.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using PelriRia.Dialogs;
using PelriRia.Licensing;
using PelriRia.TabWizard;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder.Forms
{
    /// <summary>
    /// Shown on the first start: starts the trial, registers, or changes the language. A language
    /// change closes the wizard with languageChanged set, so that it is shown again in the new
    /// language.
    /// </summary>
    public class FirstRunWizard : Form
    {
        /// <summary>
        /// Read by the caller after the wizard closes. It stays false unless a language button was
        /// clicked.
        /// </summary>
        public bool languageChanged;

        private Label labelWelcome;
        private Label labelTrial;
        private Label labelLanguage;
        private Button buttonEnglish;
        private Button buttonRussian;
        private FlowLayoutPanel panelButtons;
        private Button buttonTrial;
        private Button buttonRegister;
        private Button buttonHelp;
        private Button buttonClose;

        public event HelpRequestHandler HelpClick;

        public FirstRunWizard()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            labelWelcome = new Label();
            labelTrial = new Label();
            labelLanguage = new Label();
            buttonEnglish = new Button();
            buttonRussian = new Button();
            panelButtons = new FlowLayoutPanel();
            buttonTrial = new Button();
            buttonRegister = new Button();
            buttonHelp = new Button();
            buttonClose = new Button();
            panelButtons.SuspendLayout();
            SuspendLayout();
            labelWelcome.Font = new Font(Font, FontStyle.Bold);
            labelWelcome.Location = new Point(12, 16);
            labelWelcome.Size = new Size(456, 20);
            labelWelcome.Text = string.Format(DuplicatesFinder.WizardWelcome, MlLicenseManager.ProductName);
            labelTrial.Location = new Point(12, 44);
            labelTrial.Size = new Size(456, 48);
            labelTrial.Text = string.Format(DuplicatesFinder.WizardTrial, MlLicenseManager.TrialPeriod);
            labelLanguage.AutoSize = true;
            labelLanguage.Location = new Point(12, 110);
            labelLanguage.Text = DuplicatesFinder.WizardLanguage;
            // The current language's button is disabled; the other switches to its Tag.
            bool russian = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName == "ru";
            buttonEnglish.Enabled = russian;
            buttonEnglish.Location = new Point(120, 104);
            buttonEnglish.Size = new Size(100, 25);
            buttonEnglish.TabIndex = 1;
            buttonEnglish.Tag = "en";
            buttonEnglish.Text = DuplicatesFinder.English;
            buttonEnglish.Click += new EventHandler(buttonLanguage_Click);
            buttonRussian.Enabled = !russian;
            buttonRussian.Location = new Point(226, 104);
            buttonRussian.Size = new Size(100, 25);
            buttonRussian.TabIndex = 2;
            buttonRussian.Tag = "ru";
            buttonRussian.Text = DuplicatesFinder.Russian;
            buttonRussian.Click += new EventHandler(buttonLanguage_Click);
            // Right to left: the first button added stands rightmost.
            panelButtons.Controls.AddRange(new Control[] { buttonClose, buttonHelp, buttonRegister, buttonTrial });
            panelButtons.Dock = DockStyle.Bottom;
            panelButtons.FlowDirection = FlowDirection.RightToLeft;
            panelButtons.Padding = new Padding(6);
            panelButtons.Size = new Size(480, 43);
            panelButtons.TabIndex = 0;
            buttonTrial.AutoSize = true;
            buttonTrial.MinimumSize = new Size(75, 25);
            buttonTrial.TabIndex = 0;
            buttonTrial.Text = DuplicatesFinder.WizardStartTrial;
            buttonTrial.Click += new EventHandler(buttonTrial_Click);
            buttonRegister.AutoSize = true;
            buttonRegister.MinimumSize = new Size(75, 25);
            buttonRegister.TabIndex = 1;
            buttonRegister.Text = DuplicatesFinder.RegisterButton;
            buttonRegister.Click += new EventHandler(buttonRegister_Click);
            buttonHelp.AutoSize = true;
            buttonHelp.MinimumSize = new Size(75, 25);
            buttonHelp.TabIndex = 2;
            buttonHelp.Text = DuplicatesFinder.Help;
            buttonHelp.Click += new EventHandler(buttonHelp_Click);
            buttonClose.AutoSize = true;
            buttonClose.DialogResult = DialogResult.Cancel;
            buttonClose.MinimumSize = new Size(75, 25);
            buttonClose.TabIndex = 3;
            buttonClose.Text = DuplicatesFinder.ButtonClose;
            AcceptButton = buttonTrial;
            CancelButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(480, 190);
            Controls.AddRange(new Control[] { labelWelcome, labelTrial, labelLanguage, buttonEnglish, buttonRussian, panelButtons });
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

        private void buttonLanguage_Click(object sender, EventArgs e)
        {
            // The Tag "en" or "ru" becomes a specific culture for this thread's UI only, and
            // labels already built keep their old text.
            Thread.CurrentThread.CurrentUICulture = CultureInfo.CreateSpecificCulture((string)((Button)sender).Tag);
            languageChanged = true;
            Close();
        }

        private void buttonTrial_Click(object sender, EventArgs e)
        {
            MlLicenseManager.StartTrial();
            Close();
        }

        /// <summary>
        /// A successful registration ends the wizard.
        /// </summary>
        private void buttonRegister_Click(object sender, EventArgs e)
        {
            using (Registration registration = new Registration())
            {
                registration.HelpClick += delegate { AddinManager.RegistrationHelp(); };
                // A cancelled or failed registration returns to the wizard. The using block
                // disposes the dialog either way.
                if (registration.ShowDialog(this) == DialogResult.OK)
                    Close();
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Without a subscriber Help does nothing.
            if (HelpClick != null)
                HelpClick(this, e);
        }
    }
}
