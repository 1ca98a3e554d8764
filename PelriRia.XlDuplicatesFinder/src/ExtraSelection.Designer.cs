namespace PelriRia.XlDuplicatesFinder {
	using System;
	using System.Collections.Generic;
	using System.Text;
    using System.Windows.Forms;
    using PelriRia.XlDuplicatesFinder.Resources;
    using XlDiffLib.Tools;

    partial class ExtraSelection {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private MlHelpProvider mapiHelpProvider;
        private System.Windows.Forms.Label labelTarget;
        private System.Windows.Forms.Label labelSource;
        private System.Windows.Forms.Button buttonAllToSource;
        private System.Windows.Forms.Button buttonOneToSource;
        private System.Windows.Forms.Button buttonOneToTarget;
        private System.Windows.Forms.Button buttonAllToTarget;
        private PelriRia.Controls.MapiListView listTarget;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private PelriRia.Controls.MapiListView listSource;
        private System.Windows.Forms.ColumnHeader columnHeader2;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExtraSelection));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.listSource = new PelriRia.Controls.MapiListView();
            this.columnHeader2 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.listTarget = new PelriRia.Controls.MapiListView();
            this.columnHeader1 = ((System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader()));
            this.labelTarget = new System.Windows.Forms.Label();
            this.labelSource = new System.Windows.Forms.Label();
            this.buttonAllToSource = new System.Windows.Forms.Button();
            this.buttonOneToSource = new System.Windows.Forms.Button();
            this.buttonOneToTarget = new System.Windows.Forms.Button();
            this.buttonAllToTarget = new System.Windows.Forms.Button();
            this.mapiHelpProvider = new PelriRia.XlDuplicatesFinder.MlHelpProvider();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.listSource);
            this.groupBox1.Controls.Add(this.listTarget);
            this.groupBox1.Controls.Add(this.labelTarget);
            this.groupBox1.Controls.Add(this.labelSource);
            this.groupBox1.Controls.Add(this.buttonAllToSource);
            this.groupBox1.Controls.Add(this.buttonOneToSource);
            this.groupBox1.Controls.Add(this.buttonOneToTarget);
            this.groupBox1.Controls.Add(this.buttonAllToTarget);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.mapiHelpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // listSource
            // 
            this.listSource.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader2});
            this.listSource.FullRowSelect = true;
            this.listSource.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mapiHelpProvider.SetHelpString(this.listSource, resources.GetString("listSource.HelpString"));
            this.listSource.HideSelection = false;
            resources.ApplyResources(this.listSource, "listSource");
            this.listSource.Name = "listSource";
            this.mapiHelpProvider.SetShowHelp(this.listSource, ((bool)(resources.GetObject("listSource.ShowHelp"))));
            this.listSource.UseCompatibleStateImageBehavior = false;
            this.listSource.View = System.Windows.Forms.View.Details;
            this.listSource.VirtualMode = true;
            this.listSource.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listSource_RetrieveVirtualItem);
            // 
            // columnHeader2
            // 
            resources.ApplyResources(this.columnHeader2, "columnHeader2");
            // 
            // listTarget
            // 
            this.listTarget.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listTarget.FullRowSelect = true;
            this.listTarget.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.mapiHelpProvider.SetHelpString(this.listTarget, resources.GetString("listTarget.HelpString"));
            this.listTarget.HideSelection = false;
            resources.ApplyResources(this.listTarget, "listTarget");
            this.listTarget.Name = "listTarget";
            this.mapiHelpProvider.SetShowHelp(this.listTarget, ((bool)(resources.GetObject("listTarget.ShowHelp"))));
            this.listTarget.UseCompatibleStateImageBehavior = false;
            this.listTarget.View = System.Windows.Forms.View.Details;
            this.listTarget.VirtualMode = true;
            this.listTarget.RetrieveVirtualItem += new System.Windows.Forms.RetrieveVirtualItemEventHandler(this.listTarget_RetrieveVirtualItem);
            // 
            // columnHeader1
            // 
            resources.ApplyResources(this.columnHeader1, "columnHeader1");
            // 
            // labelTarget
            // 
            this.labelTarget.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelTarget, "labelTarget");
            this.labelTarget.Name = "labelTarget";
            this.mapiHelpProvider.SetShowHelp(this.labelTarget, ((bool)(resources.GetObject("labelTarget.ShowHelp"))));
            // 
            // labelSource
            // 
            this.labelSource.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelSource, "labelSource");
            this.labelSource.Name = "labelSource";
            this.mapiHelpProvider.SetShowHelp(this.labelSource, ((bool)(resources.GetObject("labelSource.ShowHelp"))));
            // 
            // buttonAllToSource
            // 
            this.mapiHelpProvider.SetHelpString(this.buttonAllToSource, resources.GetString("buttonAllToSource.HelpString"));
            resources.ApplyResources(this.buttonAllToSource, "buttonAllToSource");
            this.buttonAllToSource.Name = "buttonAllToSource";
            this.mapiHelpProvider.SetShowHelp(this.buttonAllToSource, ((bool)(resources.GetObject("buttonAllToSource.ShowHelp"))));
            this.buttonAllToSource.UseVisualStyleBackColor = true;
            this.buttonAllToSource.Click += new System.EventHandler(this.buttonAllToSource_Click);
            // 
            // buttonOneToSource
            // 
            this.mapiHelpProvider.SetHelpString(this.buttonOneToSource, resources.GetString("buttonOneToSource.HelpString"));
            resources.ApplyResources(this.buttonOneToSource, "buttonOneToSource");
            this.buttonOneToSource.Name = "buttonOneToSource";
            this.mapiHelpProvider.SetShowHelp(this.buttonOneToSource, ((bool)(resources.GetObject("buttonOneToSource.ShowHelp"))));
            this.buttonOneToSource.UseVisualStyleBackColor = true;
            this.buttonOneToSource.Click += new System.EventHandler(this.buttonOneToSource_Click);
            // 
            // buttonOneToTarget
            // 
            this.mapiHelpProvider.SetHelpString(this.buttonOneToTarget, resources.GetString("buttonOneToTarget.HelpString"));
            resources.ApplyResources(this.buttonOneToTarget, "buttonOneToTarget");
            this.buttonOneToTarget.Name = "buttonOneToTarget";
            this.mapiHelpProvider.SetShowHelp(this.buttonOneToTarget, ((bool)(resources.GetObject("buttonOneToTarget.ShowHelp"))));
            this.buttonOneToTarget.UseVisualStyleBackColor = true;
            this.buttonOneToTarget.Click += new System.EventHandler(this.buttonOneToTarget_Click);
            // 
            // buttonAllToTarget
            // 
            this.mapiHelpProvider.SetHelpString(this.buttonAllToTarget, resources.GetString("buttonAllToTarget.HelpString"));
            resources.ApplyResources(this.buttonAllToTarget, "buttonAllToTarget");
            this.buttonAllToTarget.Name = "buttonAllToTarget";
            this.mapiHelpProvider.SetShowHelp(this.buttonAllToTarget, ((bool)(resources.GetObject("buttonAllToTarget.ShowHelp"))));
            this.buttonAllToTarget.UseVisualStyleBackColor = true;
            this.buttonAllToTarget.Click += new System.EventHandler(this.buttonAllToTarget_Click);
            // 
            // mapiHelpProvider
            // 
            resources.ApplyResources(this.mapiHelpProvider, "mapiHelpProvider");
            // 
            // ExtraSelection
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ExtraSelection";
            this.mapiHelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.Load += new System.EventHandler(this.ExtraSelection_Load);
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion

    }
}
