/*
 * Shows a modal colour chooser: Load copies SelectedColor into the picker and both swatches, each
 * picker change repaints the new swatch, and OK copies that swatch back into SelectedColor.
 * Callers set the property before ShowDialog and read it after an OK result.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Set SelectedColor before showing the dialog, and read it back after it closes with OK.
    /// </summary>
    public class ColorPickerDialog : System.Windows.Forms.Form
    {
        /// <summary>
        /// Owns the tooltip, so Dispose releases it through this container.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.Label label1;
        private ColorPicker colorPicker1;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Panel newColor;
        private System.Windows.Forms.Panel oldColor;
        private ToolTip toolTip;
        /// <summary>
        /// Load reads this only once, so setting SelectedColor while the dialog is open does not
        /// repaint the swatches.
        /// </summary>
        private Color _selectedColor;

        public Color SelectedColor
        {
            get { return _selectedColor; }
            set { _selectedColor = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// Positions and texts, including the tooltip strings, come from the form's resources
        /// through ApplyResources instead of being set here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ColorPickerDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.newColor = new System.Windows.Forms.Panel();
            this.oldColor = new System.Windows.Forms.Panel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.colorPicker1 = new PelriRia.XlDuplicatesFinder.ColorPicker();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // newColor
            // 
            this.newColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.newColor, "newColor");
            this.newColor.Name = "newColor";
            this.toolTip.SetToolTip(this.newColor, resources.GetString("newColor.ToolTip"));
            // 
            // oldColor
            // 
            this.oldColor.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.oldColor, "oldColor");
            this.oldColor.Name = "oldColor";
            this.toolTip.SetToolTip(this.oldColor, resources.GetString("oldColor.ToolTip"));
            // 
            // colorPicker1
            // 
            this.colorPicker1.ButtonBorder = System.Drawing.Color.Gray;
            this.colorPicker1.ButtonHoverDark = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            this.colorPicker1.ButtonHoverLight = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(224)))), ((int)(((byte)(192)))));
            this.colorPicker1.Color = System.Drawing.Color.Red;
            this.colorPicker1.ColorButtonHeight = 25;
            this.colorPicker1.ColorButtonWidth = 25;
            resources.ApplyResources(this.colorPicker1, "colorPicker1");
            this.colorPicker1.Name = "colorPicker1";
            this.colorPicker1.SelectedAndHover = System.Drawing.Color.FromArgb(((int)(((byte)(254)))), ((int)(((byte)(128)))), ((int)(((byte)(62)))));
            this.colorPicker1.SelectedBorder = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(128)))));
            this.colorPicker1.SelectedColorChanged += new System.EventHandler(this.colorPicker1_SelectedColorChanged);
            // 
            // ColorPickerDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.oldColor);
            this.Controls.Add(this.newColor);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.colorPicker1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ColorPickerDialog";
            this.Load += new System.EventHandler(this.ColorPickerDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        public ColorPickerDialog()
        {
            InitializeComponent();
        }

        private void ColorPickerDialog_Load(object sender, EventArgs e)
        {
            // Both swatches start at SelectedColor. Only newColor follows the picker, so oldColor
            // keeps the starting colour for comparison.
            newColor.BackColor = this.SelectedColor;
            oldColor.BackColor = this.SelectedColor;
            colorPicker1.Color = this.SelectedColor;
            colorPicker1.SetColor();
        }

        private void colorPicker1_SelectedColorChanged(object sender, EventArgs e)
        {
            // The new swatch is the only record of the pick; OK reads the colour from the swatch,
            // not from the picker.
            newColor.BackColor = colorPicker1.Color;
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            
            // SelectedColor changes only here, so closing any other way leaves the caller's colour
            // as it was.
            this.SelectedColor = newColor.BackColor;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }
    }
}
