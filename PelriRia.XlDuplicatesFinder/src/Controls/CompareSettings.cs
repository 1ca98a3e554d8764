/*
 * A user control whose text/formula radio buttons and ignore-case box are loaded from
 * UserSettings.Current when the control loads. Every change is written back to it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder.Controls
{
    /// <summary>
    /// Chooses how cells are compared: by text or by formula, and whether case is ignored. The
    /// choice is written straight into UserSettings.Current.
    /// </summary>
    public class CompareSettings : UserControl
    {
        private GroupBox groupBox;
        private RadioButton rbText;
        private RadioButton rbFormula;
        private CheckBox cbIgnoreCase;

        public CompareSettings()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            groupBox = new GroupBox();
            rbText = new RadioButton();
            rbFormula = new RadioButton();
            cbIgnoreCase = new CheckBox();
            groupBox.SuspendLayout();
            SuspendLayout();
            groupBox.Controls.Add(rbText);
            groupBox.Controls.Add(rbFormula);
            groupBox.Controls.Add(cbIgnoreCase);
            groupBox.Dock = DockStyle.Fill;
            groupBox.Text = DuplicatesFinder.CompareGroup;
            rbText.AutoSize = true;
            rbText.Location = new Point(12, 19);
            rbText.TabIndex = 0;
            rbText.Text = DuplicatesFinder.CompareText;
            rbText.CheckedChanged += new EventHandler(rbText_CheckedChanged);
            rbFormula.AutoSize = true;
            rbFormula.Location = new Point(12, 42);
            rbFormula.TabIndex = 1;
            rbFormula.Text = DuplicatesFinder.CompareFormula;
            cbIgnoreCase.AutoSize = true;
            cbIgnoreCase.Location = new Point(12, 65);
            cbIgnoreCase.TabIndex = 2;
            cbIgnoreCase.Text = DuplicatesFinder.CompareIgnoreCase;
            cbIgnoreCase.CheckedChanged += new EventHandler(cbIgnoreCase_CheckedChanged);
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(groupBox);
            Size = new Size(380, 95);
            Load += new EventHandler(CompareSettings_Load);
            groupBox.ResumeLayout(false);
            groupBox.PerformLayout();
            ResumeLayout(false);
        }

        private void CompareSettings_Load(object sender, EventArgs e)
        {
            UserSettings us = UserSettings.Current;
            // A Compare value that is neither Text nor Formula leaves both radio buttons
            // unchecked.
            rbText.Checked = us.Compare == Compare.Text;
            rbFormula.Checked = us.Compare == Compare.Formula;
            cbIgnoreCase.Checked = us.IgnoreCase;
        }

        /// <summary>
        /// Only rbText has a handler. Both radio buttons share the group box, so checking rbFormula
        /// unchecks rbText and raises this event, which then stores Formula.
        /// </summary>
        private void rbText_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings.Current.Compare = rbText.Checked ? Compare.Text : Compare.Formula;
        }

        private void cbIgnoreCase_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings.Current.IgnoreCase = cbIgnoreCase.Checked;
        }
    }
}
