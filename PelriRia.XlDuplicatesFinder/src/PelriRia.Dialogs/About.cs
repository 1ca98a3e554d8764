/*
 * A fixed dialog showing the add-in assembly's product name and file version, with a homepage
 * link. OK both accepts and cancels it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.Dialogs
{
    /// <summary>
    /// Shows the product name and version of the add-in assembly and a link to the homepage.
    /// </summary>
    public class About : Form
    {
        private Label labelProduct;
        private Label labelVersion;
        private LinkLabel linkHomepage;
        private Button buttonOK;

        public About()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(typeof(About).Assembly.Location);
            labelProduct = new Label();
            labelVersion = new Label();
            linkHomepage = new LinkLabel();
            buttonOK = new Button();
            SuspendLayout();
            labelProduct.AutoSize = true;
            labelProduct.Font = new Font(Font, FontStyle.Bold);
            labelProduct.Location = new Point(12, 16);
            labelProduct.Text = info.ProductName;
            labelVersion.AutoSize = true;
            labelVersion.Location = new Point(12, 42);
            labelVersion.Text = string.Format(DuplicatesFinder.AboutVersion, info.ProductVersion);
            linkHomepage.AutoSize = true;
            linkHomepage.Location = new Point(12, 64);
            linkHomepage.TabIndex = 1;
            linkHomepage.Text = DuplicatesFinder.HomePageUrl;
            linkHomepage.LinkClicked += new LinkLabelLinkClickedEventHandler(linkHomepage_LinkClicked);
            buttonOK.DialogResult = DialogResult.OK;
            buttonOK.Location = new Point(257, 96);
            buttonOK.Size = new Size(75, 25);
            buttonOK.TabIndex = 0;
            buttonOK.Text = DuplicatesFinder.ButtonOK;
            AcceptButton = buttonOK;
            CancelButton = buttonOK;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new Size(344, 133);
            Controls.AddRange(new Control[] { labelProduct, labelVersion, linkHomepage, buttonOK });
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            Text = DuplicatesFinder.About;
            ResumeLayout(false);
            PerformLayout();
        }

        private void linkHomepage_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The click is passed to AddinManager.Homepage, and the link's text is not used.
            PelriRia.XlDuplicatesFinder.AddinManager.Homepage();
        }
    }
}
