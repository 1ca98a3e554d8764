/*
 * Lets the user set the font, font colour and cell fill that the ChangeStyle action applies, and
 * previews them on a sample label inside a coloured panel. On load it copies UserSettings.Current
 * into the preview, into the three check boxes and into the enabled state of the three buttons.
 * Each check box writes its Use flag back to UserSettings.Current at once and switches the preview
 * between the chosen value and a default. Each button opens a dialog and stores the picked value
 * only on OK. Values are written straight to the settings, with no separate save step here.
 */
namespace PelriRia.XlDuplicatesFinder {
    using System;
    using System.Drawing;
    using System.Text;
    using System.Windows.Forms;
    using PelriRia.XlDuplicatesFinder.Resources;
    using Excel = Microsoft.Office.Interop.Excel;

    public class StyleSettings : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Disposes the designer's component container along with the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the child controls, loads their text, placement and help settings from the
        /// StyleSettings resources, and hooks up the click, CheckedChanged and Load handlers.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StyleSettings));
            this.fontDialog = new System.Windows.Forms.FontDialog();
            this.panelColor = new System.Windows.Forms.Panel();
            this.labelSample = new System.Windows.Forms.Label();
            this.buttonFont = new System.Windows.Forms.Button();
            this.buttonColor = new System.Windows.Forms.Button();
            this.colorDialog = new System.Windows.Forms.ColorDialog();
            this.buttonFontColor = new System.Windows.Forms.Button();
            this.checkBoxFont = new System.Windows.Forms.CheckBox();
            this.checkBoxFontColor = new System.Windows.Forms.CheckBox();
            this.checkBoxFillColor = new System.Windows.Forms.CheckBox();
            this.mapiHelpProvider = new PelriRia.XlDuplicatesFinder.MlHelpProvider();
            this.panelColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // fontDialog
            // 
            this.fontDialog.ShowColor = true;
            this.fontDialog.ShowEffects = false;
            // 
            // panelColor
            // 
            this.panelColor.AccessibleDescription = null;
            this.panelColor.AccessibleName = null;
            resources.ApplyResources(this.panelColor, "panelColor");
            this.panelColor.BackgroundImage = null;
            this.panelColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelColor.Controls.Add(this.labelSample);
            this.panelColor.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.panelColor, null);
            this.mapiHelpProvider.SetHelpNavigator(this.panelColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("panelColor.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.panelColor, resources.GetString("panelColor.HelpString"));
            this.panelColor.Name = "panelColor";
            this.mapiHelpProvider.SetShowHelp(this.panelColor, ((bool)(resources.GetObject("panelColor.ShowHelp"))));
            // 
            // labelSample
            // 
            this.labelSample.AccessibleDescription = null;
            this.labelSample.AccessibleName = null;
            resources.ApplyResources(this.labelSample, "labelSample");
            this.labelSample.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.labelSample, null);
            this.mapiHelpProvider.SetHelpNavigator(this.labelSample, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelSample.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.labelSample, resources.GetString("labelSample.HelpString"));
            this.labelSample.Name = "labelSample";
            this.mapiHelpProvider.SetShowHelp(this.labelSample, ((bool)(resources.GetObject("labelSample.ShowHelp"))));
            // 
            // buttonFont
            // 
            this.buttonFont.AccessibleDescription = null;
            this.buttonFont.AccessibleName = null;
            resources.ApplyResources(this.buttonFont, "buttonFont");
            this.buttonFont.BackgroundImage = null;
            this.buttonFont.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.buttonFont, null);
            this.mapiHelpProvider.SetHelpNavigator(this.buttonFont, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonFont.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.buttonFont, resources.GetString("buttonFont.HelpString"));
            this.buttonFont.Name = "buttonFont";
            this.mapiHelpProvider.SetShowHelp(this.buttonFont, ((bool)(resources.GetObject("buttonFont.ShowHelp"))));
            this.buttonFont.UseVisualStyleBackColor = true;
            this.buttonFont.Click += new System.EventHandler(this.buttonFont_Click);
            // 
            // buttonColor
            // 
            this.buttonColor.AccessibleDescription = null;
            this.buttonColor.AccessibleName = null;
            resources.ApplyResources(this.buttonColor, "buttonColor");
            this.buttonColor.BackgroundImage = null;
            this.buttonColor.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.buttonColor, null);
            this.mapiHelpProvider.SetHelpNavigator(this.buttonColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonColor.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.buttonColor, resources.GetString("buttonColor.HelpString"));
            this.buttonColor.Name = "buttonColor";
            this.mapiHelpProvider.SetShowHelp(this.buttonColor, ((bool)(resources.GetObject("buttonColor.ShowHelp"))));
            this.buttonColor.UseVisualStyleBackColor = true;
            this.buttonColor.Click += new System.EventHandler(this.buttonColor_Click);
            // 
            // colorDialog
            // 
            this.colorDialog.AnyColor = true;
            this.colorDialog.SolidColorOnly = true;
            // 
            // buttonFontColor
            // 
            this.buttonFontColor.AccessibleDescription = null;
            this.buttonFontColor.AccessibleName = null;
            resources.ApplyResources(this.buttonFontColor, "buttonFontColor");
            this.buttonFontColor.BackgroundImage = null;
            this.buttonFontColor.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.buttonFontColor, null);
            this.mapiHelpProvider.SetHelpNavigator(this.buttonFontColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonFontColor.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.buttonFontColor, resources.GetString("buttonFontColor.HelpString"));
            this.buttonFontColor.Name = "buttonFontColor";
            this.mapiHelpProvider.SetShowHelp(this.buttonFontColor, ((bool)(resources.GetObject("buttonFontColor.ShowHelp"))));
            this.buttonFontColor.UseVisualStyleBackColor = true;
            this.buttonFontColor.Click += new System.EventHandler(this.buttonFontColor_Click);
            // 
            // checkBoxFont
            // 
            this.checkBoxFont.AccessibleDescription = null;
            this.checkBoxFont.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFont, "checkBoxFont");
            this.checkBoxFont.BackgroundImage = null;
            this.checkBoxFont.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.checkBoxFont, null);
            this.mapiHelpProvider.SetHelpNavigator(this.checkBoxFont, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxFont.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.checkBoxFont, null);
            this.checkBoxFont.Name = "checkBoxFont";
            this.mapiHelpProvider.SetShowHelp(this.checkBoxFont, ((bool)(resources.GetObject("checkBoxFont.ShowHelp"))));
            this.checkBoxFont.UseVisualStyleBackColor = true;
            this.checkBoxFont.CheckedChanged += new System.EventHandler(this.checkBoxFont_CheckedChanged);
            // 
            // checkBoxFontColor
            // 
            this.checkBoxFontColor.AccessibleDescription = null;
            this.checkBoxFontColor.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFontColor, "checkBoxFontColor");
            this.checkBoxFontColor.BackgroundImage = null;
            this.checkBoxFontColor.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.checkBoxFontColor, null);
            this.mapiHelpProvider.SetHelpNavigator(this.checkBoxFontColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxFontColor.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.checkBoxFontColor, null);
            this.checkBoxFontColor.Name = "checkBoxFontColor";
            this.mapiHelpProvider.SetShowHelp(this.checkBoxFontColor, ((bool)(resources.GetObject("checkBoxFontColor.ShowHelp"))));
            this.checkBoxFontColor.UseVisualStyleBackColor = true;
            this.checkBoxFontColor.CheckedChanged += new System.EventHandler(this.checkBoxFontColor_CheckedChanged);
            // 
            // checkBoxFillColor
            // 
            this.checkBoxFillColor.AccessibleDescription = null;
            this.checkBoxFillColor.AccessibleName = null;
            resources.ApplyResources(this.checkBoxFillColor, "checkBoxFillColor");
            this.checkBoxFillColor.BackgroundImage = null;
            this.checkBoxFillColor.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this.checkBoxFillColor, null);
            this.mapiHelpProvider.SetHelpNavigator(this.checkBoxFillColor, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxFillColor.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this.checkBoxFillColor, null);
            this.checkBoxFillColor.Name = "checkBoxFillColor";
            this.mapiHelpProvider.SetShowHelp(this.checkBoxFillColor, ((bool)(resources.GetObject("checkBoxFillColor.ShowHelp"))));
            this.checkBoxFillColor.UseVisualStyleBackColor = true;
            this.checkBoxFillColor.CheckedChanged += new System.EventHandler(this.checkBoxFillColor_CheckedChanged);
            // 
            // mapiHelpProvider
            // 
            this.mapiHelpProvider.HelpNamespace = null;
            resources.ApplyResources(this.mapiHelpProvider, "mapiHelpProvider");
            // 
            // StyleSettings
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.checkBoxFillColor);
            this.Controls.Add(this.checkBoxFontColor);
            this.Controls.Add(this.checkBoxFont);
            this.Controls.Add(this.buttonFontColor);
            this.Controls.Add(this.buttonColor);
            this.Controls.Add(this.buttonFont);
            this.Controls.Add(this.panelColor);
            this.Font = null;
            this.mapiHelpProvider.SetHelpKeyword(this, null);
            this.mapiHelpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.mapiHelpProvider.SetHelpString(this, null);
            this.Name = "StyleSettings";
            this.mapiHelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.StyleSettings_Load);
            this.panelColor.ResumeLayout(false);
            this.panelColor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.FontDialog fontDialog;
        private System.Windows.Forms.Panel panelColor;
        private System.Windows.Forms.Label labelSample;
        private System.Windows.Forms.Button buttonFont;
        private System.Windows.Forms.Button buttonColor;
        private System.Windows.Forms.ColorDialog colorDialog;
        private MlHelpProvider mapiHelpProvider;
        private Button buttonFontColor;
        private CheckBox checkBoxFont;
        private CheckBox checkBoxFontColor;
        private CheckBox checkBoxFillColor;

        public StyleSettings()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The preview values are set first and the check boxes after. Setting Checked to a value
        /// that differs from the box's current state raises CheckedChanged, which writes the same
        /// flag back and redraws the preview.
        /// </summary>
        private void StyleSettings_Load(object sender, System.EventArgs e)
        {
            UserSettings settings = UserSettings.Current;

            if (settings.UseFont)
            {
                labelSample.Font = settings.Font;
            }
            else
            {
                // Courier New 10 is the sample's look when no custom font is chosen;
                // checkBoxFont_CheckedChanged resets to the same font.
                labelSample.Font = new System.Drawing.Font("Courier New", 10);
            }

            if (settings.UseFontColor)
            {
                labelSample.ForeColor = settings.FontColor;
            }
            else
            {
                labelSample.ForeColor = System.Drawing.Color.Black;
            }

            if (settings.UseColor)
            {
                panelColor.BackColor = settings.CellBackColor;
            }
            else
            {
                panelColor.BackColor = System.Drawing.SystemColors.Control;
            }

            // Centres the sample in the panel from the two current sizes. Example: a panel of 200
            // by 60 and a label of 80 by 20 give (60, 20).
            int x = (panelColor.Width - labelSample.Width) / 2;
            int y = (panelColor.Height - labelSample.Height) / 2;

            labelSample.Location = new System.Drawing.Point(x,y);

            checkBoxFont.Checked = settings.UseFont;
            checkBoxFontColor.Checked = settings.UseFontColor;
            checkBoxFillColor.Checked = settings.UseColor;

            buttonColor.Enabled = settings.UseColor;
            buttonFontColor.Enabled = settings.UseFontColor;
            buttonFont.Enabled = settings.UseFont;
        }

        private void buttonFont_Click(object sender, System.EventArgs e)
        {
            UserSettings settings = UserSettings.Current;

            // The dialog starts from the saved font, and only its font is read back, not the
            // colour it can show.
            fontDialog.Font = settings.Font;
            if (fontDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                settings.Font = fontDialog.Font;
                labelSample.Font = fontDialog.Font;

                // Recentred using the label's size after the new font is set.
                int x = (panelColor.Width - labelSample.Width) / 2;
                int y = (panelColor.Height - labelSample.Height) / 2;

                labelSample.Location = new System.Drawing.Point(x, y);
            }
        }

        private void buttonColor_Click(object sender, System.EventArgs e)
        {
            UserSettings settings = UserSettings.Current;

            // A new ColorPickerDialog is created on each click and seeded with the saved fill;
            // Cancel leaves the settings and the preview as they were.
            ColorPickerDialog colorPickerDialog = new ColorPickerDialog();
            colorPickerDialog.SelectedColor = settings.CellBackColor;
            if (colorPickerDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                settings.CellBackColor = colorPickerDialog.SelectedColor;
                panelColor.BackColor = settings.CellBackColor;
            }
        }

        /// <summary>
        /// Picks the font colour.
        /// </summary>
        private void buttonFontColor_Click(object sender, EventArgs e)
        {
            UserSettings settings = UserSettings.Current;

            ColorPickerDialog colorPickerDialog = new ColorPickerDialog();
            colorPickerDialog.SelectedColor = settings.FontColor;
            if (colorPickerDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                settings.FontColor = colorPickerDialog.SelectedColor;
                labelSample.ForeColor = settings.FontColor;
            }
        }

        /// <summary>
        /// Unchecking keeps the saved Font in settings and only resets the preview, so checking the
        /// box again restores it.
        /// </summary>
        private void checkBoxFont_CheckedChanged(object sender, EventArgs e)
        {
            buttonFont.Enabled = checkBoxFont.Checked;

            UserSettings.Current.UseFont = checkBoxFont.Checked;

            if (checkBoxFont.Checked)
            {
                labelSample.Font = UserSettings.Current.Font;
            }
            else
            {
                //reset the default style
                labelSample.Font = new System.Drawing.Font("Courier New", 10);
            }

            int x = (panelColor.Width - labelSample.Width) / 2;
            int y = (panelColor.Height - labelSample.Height) / 2;

            labelSample.Location = new System.Drawing.Point(x, y);
        }

        private void checkBoxFontColor_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings settings = UserSettings.Current;
            buttonFontColor.Enabled = checkBoxFontColor.Checked;
            
            UserSettings.Current.UseFontColor = checkBoxFontColor.Checked;
            
            if (settings.UseFontColor)
            {
                labelSample.ForeColor = settings.FontColor;                
            }
            else
            {
                //reset the default style
                labelSample.ForeColor = System.Drawing.Color.Black;
            }            
        }

        private void checkBoxFillColor_CheckedChanged(object sender, EventArgs e)
        {
            UserSettings settings = UserSettings.Current;
            buttonColor.Enabled = checkBoxFillColor.Checked;
            UserSettings.Current.UseColor = checkBoxFillColor.Checked;

            if (settings.UseColor)
            {
                panelColor.BackColor = settings.CellBackColor;
            }
            else
            {
                // SystemColors.Control makes the panel look unfilled while fill is off; the saved
                // CellBackColor is kept.
                panelColor.BackColor = System.Drawing.SystemColors.Control;
            }
        }
    }
}
