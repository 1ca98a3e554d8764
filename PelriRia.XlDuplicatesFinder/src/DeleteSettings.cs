/*
 * A settings panel whose two radio buttons write the chosen action, delete or clear, straight into
 * the shared UserSettings.Current. On Load it checks the button that matches the stored action. It
 * also fills placeholders in its two labels with row or column wording, chosen by the stored
 * processing type. Texts, help strings and layout come from the control's resources.
 */
namespace PelriRia.XlDuplicatesFinder
{
    using System;
    using System.ComponentModel;
    using System.Resources;
    using System.Windows.Forms;
    using PelriRia.XlDuplicatesFinder.Resources;

    public class DeleteSettings : UserControl
    {
        private IContainer components;
        private RadioButton rbDelete;
        private RadioButton rbClear;
        private MlHelpProvider mapiHelpProvider;
        private Label label1;
        private Label label2;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(DeleteSettings));
            this.rbDelete = new RadioButton();
            this.rbClear = new RadioButton();
            this.label1 = new Label();
            this.label2 = new Label();
            this.mapiHelpProvider = new MlHelpProvider();
            this.SuspendLayout();
            this.rbDelete.AccessibleDescription = null;
            this.rbDelete.AccessibleName = null;
            resources.ApplyResources(this.rbDelete, "rbDelete");
            this.rbDelete.BackgroundImage = null;
            this.rbDelete.Checked = true;
            this.rbDelete.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.rbDelete, null);
            this.mapiHelpProvider.SetHelpNavigator(this.rbDelete, (HelpNavigator) resources.GetObject("rbDelete.HelpNavigator"));
            this.mapiHelpProvider.SetHelpString(this.rbDelete, resources.GetString("rbDelete.HelpString"));
            this.rbDelete.Name = "rbDelete";
            this.mapiHelpProvider.SetShowHelp(this.rbDelete, (bool) resources.GetObject("rbDelete.ShowHelp"));
            this.rbDelete.TabStop = true;
            this.rbDelete.UseVisualStyleBackColor = true;
            this.rbDelete.CheckedChanged += new EventHandler(this.rbDelete_CheckedChanged);
            this.rbClear.AccessibleDescription = null;
            this.rbClear.AccessibleName = null;
            resources.ApplyResources(this.rbClear, "rbClear");
            this.rbClear.BackgroundImage = null;
            this.rbClear.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.rbClear, null);
            this.mapiHelpProvider.SetHelpNavigator(this.rbClear, (HelpNavigator) resources.GetObject("rbClear.HelpNavigator"));
            this.mapiHelpProvider.SetHelpString(this.rbClear, resources.GetString("rbClear.HelpString"));
            this.rbClear.Name = "rbClear";
            this.mapiHelpProvider.SetShowHelp(this.rbClear, (bool) resources.GetObject("rbClear.ShowHelp"));
            this.rbClear.UseVisualStyleBackColor = true;
            this.rbClear.CheckedChanged += new EventHandler(this.rbClear_CheckedChanged);
            this.label1.AccessibleDescription = null;
            this.label1.AccessibleName = null;
            resources.ApplyResources(this.label1, "label1");
            this.label1.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.label1, null);
            this.mapiHelpProvider.SetHelpNavigator(this.label1, (HelpNavigator) resources.GetObject("label1.HelpNavigator"));
            this.mapiHelpProvider.SetHelpString(this.label1, null);
            this.label1.Name = "label1";
            this.mapiHelpProvider.SetShowHelp(this.label1, (bool) resources.GetObject("label1.ShowHelp"));
            this.label2.AccessibleDescription = null;
            this.label2.AccessibleName = null;
            resources.ApplyResources(this.label2, "label2");
            this.label2.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.label2, null);
            this.mapiHelpProvider.SetHelpNavigator(this.label2, (HelpNavigator) resources.GetObject("label2.HelpNavigator"));
            this.mapiHelpProvider.SetHelpString(this.label2, null);
            this.label2.Name = "label2";
            this.mapiHelpProvider.SetShowHelp(this.label2, (bool) resources.GetObject("label2.ShowHelp"));
            this.mapiHelpProvider.HelpNamespace = null;
            resources.ApplyResources(this.mapiHelpProvider, "mapiHelpProvider");
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.rbClear);
            this.Controls.Add(this.rbDelete);
            this.Cursor = Cursors.Default;
            this.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this, null);
            this.mapiHelpProvider.SetHelpNavigator(this, (HelpNavigator) resources.GetObject("$this.HelpNavigator"));
            this.mapiHelpProvider.SetHelpString(this, null);
            this.Name = "DeleteSettings";
            this.mapiHelpProvider.SetShowHelp(this, (bool) resources.GetObject("$this.ShowHelp"));
            this.Load += new EventHandler(this.DeleteSettings_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public DeleteSettings()
        {
            // InitializeComponent checks rbDelete before it subscribes CheckedChanged, so building
            // the control does not write Action into UserSettings.Current.
            this.InitializeComponent();
        }

        /// <summary>
        /// Read-only; it reads UserSettings.Current on each access, so it follows changes made
        /// elsewhere, and nothing in this control sets it.
        /// </summary>
        public Processing ProcessingType
        {
            get
            {
                return UserSettings.Current.ProcessingType;
            }
        }

        /// <summary>
        /// CheckedChanged fires on both buttons when the choice moves. The guard lets only the
        /// newly checked button write Action.
        /// </summary>
        private void rbDelete_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbDelete.Checked)
                return;
            UserSettings.Current.Action = Action.Delete;
        }

        /// <summary>
        /// This is the same guard as in rbDelete_CheckedChanged, here for the Clear choice.
        /// </summary>
        private void rbClear_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.rbClear.Checked)
                return;
            UserSettings.Current.Action = Action.Clear;
        }

        /// <summary>
        /// Action values other than Delete and Clear leave the designer default, with rbDelete
        /// checked. Setting Checked here raises CheckedChanged, which writes the same Action back.
        /// </summary>
        private void DeleteSettings_Load(object sender, EventArgs e)
        {
            // Any ProcessingType other than Row, including values added later, takes the column
            // wording below.
            UserSettings current = UserSettings.Current;
            switch (current.Action)
            {
                case Action.Delete:
                    this.rbDelete.Checked = true;
                    break;
                case Action.Clear:
                    this.rbClear.Checked = true;
                    break;
            }
            // The placeholders are replaced in place, so a second Load finds none and keeps the
            // first wording.
            if (current.ProcessingType == Processing.Row)
            {
                this.label1.Text = this.label1.Text.Replace("${rows}", Resources.DuplicatesFinder.RepRows);
                this.label2.Text = this.label2.Text.Replace("${strok}", Resources.DuplicatesFinder.RepStrokRows);
            }
            else
            {
                this.label1.Text = this.label1.Text.Replace("${rows}", Resources.DuplicatesFinder.RepColumns);
                this.label2.Text = this.label2.Text.Replace("${strok}", Resources.DuplicatesFinder.RepStrokColumns);
            }
        }
    }
}
