/*
 * When the control loads, it replaces the ${rows} placeholder in the label's text. The wording
 * that replaces it depends on the processing type in UserSettings.Current.
 */
namespace PelriRia.XlDuplicatesFinder {
	using System;
    using XlDiffLib.Tools;
    using System.Windows.Forms;
    using PelriRia.XlDuplicatesFinder.Resources;
    using XlDiffLib;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Shows how hide procedure will be processed
    /// </summary>
    public partial class HideSettings : UserControl {
        /// <summary>
        /// Default constructor
        /// </summary>
        public HideSettings() {
            this.InitializeComponent();
        }

        private void HideSettings_Load(object sender, EventArgs e) {
            // The replacement works on the label's current text, so once the placeholder has been
            // replaced, later loads find nothing to change.
            if (UserSettings.Current.ProcessingType == Processing.Column)
                this.label1.Text =this.label1.Text.Replace("${rows}",DuplicatesFinder.RepRows);
            else
                this.label1.Text = this.label1.Text.Replace("${rows}", DuplicatesFinder.RepColumns);
        }

    }
}
