/*
 * Shows a modal options dialog that loads the stored settings in MainForm_Load, mirrors each radio
 * button and checkbox change back into them at once, and saves them in MainForm_FormClosing. The
 * three action radio buttons each show one of three settings panels and hide the other two, so one
 * panel is visible at a time. Two advanced panels are collapsed or expanded by buttonMore, and
 * their height is the only record of which mode is shown. Help, about, licence, homepage and
 * language commands are all passed on to AddinManager. OK closes the dialog only when Target is
 * non-empty and, for restyling, at least one style option is on.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using PelriRia.Controls;
using PelriRia.Tools;
using PelriRia.Licensing;
using PelriRia.XlDuplicatesFinder.Properties;
using PelriRia.XlDuplicatesFinder.Resources;

namespace PelriRia.XlDuplicatesFinder
{
    /// <summary>
    /// Settings dialog; every choice is written straight into UserSettings.Current as it changes
    /// and saved when the form closes, so the caller reads the result from there rather than from
    /// the form.
    /// </summary>
    public class MainForm : Form
    {


        /// <summary>
        /// Owns components created with it, such as AltBtnMenu, and is disposed in Dispose.
        /// </summary>
        private IContainer components;
        private ExtraSelection extraSelection;
        private GroupBox actionPanel;
        private Panel pannelButton;
        private Button buttonCancel;
        private Button buttonOK;
        private Panel panelMore;
        /// <summary>
        /// Its height, 0 or 200, is the state of the advanced mode, tested by buttonMore_Click and
        /// both help handlers.
        /// </summary>
        private Panel panelOnDemand;
        private CheckBox HasHeader;
        private GroupBox groupBox1;
        private RadioButton rbStyle;
        private RadioButton rbHide;
        private RadioButton rbDelete;
        /// <summary>
        /// Only one of deleteSettings, hideSettings and styleSettings is visible at a time, the one
        /// matching the checked radio button.
        /// </summary>
        private DeleteSettings deleteSettings;
        private HideSettings hideSettings;
        private StyleSettings styleSettings;
        private Button buttonMore;
        private Button buttonRegister;
        /// <summary>
        /// Holds the per-control help strings and ShowHelp flags assigned in InitializeComponent.
        /// </summary>
        private MlHelpProvider mapiHelpProvider;
        private Panel panelOnDemand2;
        private PelriRia.XlDuplicatesFinder.Controls.CompareSettings compareSettings;
        private AltTextButton altTextButton;
        private ContextMenuStrip AltBtnMenu;
        private ToolStripMenuItem homepageToolStripMenuItem;
        private ToolStripMenuItem lisenceAgreementToolStripMenuItem;
        private ToolStripMenuItem languagesToolStripMenuItem;
        private ToolStripMenuItem russainToolStripMenuItem;
        private ToolStripMenuItem englishToolStripMenuItem;
        private ToolStripMenuItem helpToolStripMenuItem;
        private ToolStripMenuItem aboutToolStripMenuItem;
        /// <summary>
        /// Disposes the components container only on an explicit dispose; child controls are
        /// disposed by the base Form through its Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
                this.components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the control tree with layout suspended, then takes text, sizes and help data from
        /// the form's resources by control name. The language item captions are set again from
        /// DuplicatesFinder strings after ApplyResources, and MainForm_Load sets them once more.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.actionPanel = new System.Windows.Forms.GroupBox();
            this.HasHeader = new System.Windows.Forms.CheckBox();
            this.styleSettings = new PelriRia.XlDuplicatesFinder.StyleSettings();
            this.hideSettings = new PelriRia.XlDuplicatesFinder.HideSettings();
            this.deleteSettings = new PelriRia.XlDuplicatesFinder.DeleteSettings();
            this.rbStyle = new System.Windows.Forms.RadioButton();
            this.rbHide = new System.Windows.Forms.RadioButton();
            this.rbDelete = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.pannelButton = new System.Windows.Forms.Panel();
            this.altTextButton = new PelriRia.Controls.AltTextButton();
            this.buttonRegister = new System.Windows.Forms.Button();
            this.buttonMore = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOK = new System.Windows.Forms.Button();
            this.panelMore = new System.Windows.Forms.Panel();
            this.panelOnDemand = new System.Windows.Forms.Panel();
            this.extraSelection = new PelriRia.XlDuplicatesFinder.ExtraSelection();
            this.panelOnDemand2 = new System.Windows.Forms.Panel();
            this.compareSettings = new PelriRia.XlDuplicatesFinder.Controls.CompareSettings();
            this.AltBtnMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.lisenceAgreementToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.homepageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.languagesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.russainToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.englishToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mapiHelpProvider = new PelriRia.XlDuplicatesFinder.MlHelpProvider();
            this.actionPanel.SuspendLayout();
            this.pannelButton.SuspendLayout();
            this.panelOnDemand.SuspendLayout();
            this.panelOnDemand2.SuspendLayout();
            this.AltBtnMenu.SuspendLayout();
            this.SuspendLayout();
            // actionPanel
            this.actionPanel.Controls.Add(this.HasHeader);
            this.actionPanel.Controls.Add(this.styleSettings);
            this.actionPanel.Controls.Add(this.hideSettings);
            this.actionPanel.Controls.Add(this.deleteSettings);
            this.actionPanel.Controls.Add(this.rbStyle);
            this.actionPanel.Controls.Add(this.rbHide);
            this.actionPanel.Controls.Add(this.rbDelete);
            this.actionPanel.Controls.Add(this.groupBox1);

            resources.ApplyResources(this.actionPanel, "actionPanel");
            this.actionPanel.Name = "actionPanel";
            this.mapiHelpProvider.SetShowHelp(this.actionPanel, ((bool)(resources.GetObject("actionPanel.ShowHelp"))));
            this.actionPanel.TabStop = false;
            // HasHeader

            resources.ApplyResources(this.HasHeader, "HasHeader");
            this.mapiHelpProvider.SetHelpString(this.HasHeader, resources.GetString("HasHeader.HelpString"));
            this.HasHeader.Name = "HasHeader";
            this.mapiHelpProvider.SetShowHelp(this.HasHeader, ((bool)(resources.GetObject("HasHeader.ShowHelp"))));
            this.HasHeader.UseVisualStyleBackColor = true;
            this.HasHeader.CheckedChanged += new System.EventHandler(this.HasHeader_CheckedChanged);
            // styleSettings
            resources.ApplyResources(this.styleSettings, "styleSettings");
            this.styleSettings.Name = "styleSettings";
            this.mapiHelpProvider.SetShowHelp(this.styleSettings, ((bool)(resources.GetObject("styleSettings.ShowHelp"))));
            // hideSettings
            resources.ApplyResources(this.hideSettings, "hideSettings");
            this.hideSettings.Name = "hideSettings";
            this.mapiHelpProvider.SetShowHelp(this.hideSettings, ((bool)(resources.GetObject("hideSettings.ShowHelp"))));
            // deleteSettings
            this.deleteSettings.Cursor = System.Windows.Forms.Cursors.Default;
            resources.ApplyResources(this.deleteSettings, "deleteSettings");
            this.deleteSettings.Name = "deleteSettings";
            this.mapiHelpProvider.SetShowHelp(this.deleteSettings, ((bool)(resources.GetObject("deleteSettings.ShowHelp"))));

            // rbStyle
            resources.ApplyResources(this.rbStyle, "rbStyle");
            this.mapiHelpProvider.SetHelpString(this.rbStyle, resources.GetString("rbStyle.HelpString"));
            this.rbStyle.Name = "rbStyle";
            this.mapiHelpProvider.SetShowHelp(this.rbStyle, ((bool)(resources.GetObject("rbStyle.ShowHelp"))));
            this.rbStyle.TabStop = true;
            this.rbStyle.UseVisualStyleBackColor = true;
            this.rbStyle.CheckedChanged += new System.EventHandler(this.rbStyle_CheckedChanged);
            // rbHide
            resources.ApplyResources(this.rbHide, "rbHide");
            this.mapiHelpProvider.SetHelpString(this.rbHide, resources.GetString("rbHide.HelpString"));
            this.rbHide.Name = "rbHide";
            this.mapiHelpProvider.SetShowHelp(this.rbHide, ((bool)(resources.GetObject("rbHide.ShowHelp"))));
            this.rbHide.TabStop = true;
            this.rbHide.UseVisualStyleBackColor = true;
            this.rbHide.CheckedChanged += new System.EventHandler(this.rbHide_CheckedChanged);
            // rbDelete
            resources.ApplyResources(this.rbDelete, "rbDelete");
            this.mapiHelpProvider.SetHelpString(this.rbDelete, resources.GetString("rbDelete.HelpString"));
            this.rbDelete.Name = "rbDelete";
            this.mapiHelpProvider.SetShowHelp(this.rbDelete, ((bool)(resources.GetObject("rbDelete.ShowHelp"))));
            this.rbDelete.TabStop = true;
            this.rbDelete.UseVisualStyleBackColor = true;
            this.rbDelete.CheckedChanged += new System.EventHandler(this.rbDelete_CheckedChanged);
            // groupBox1
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.mapiHelpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // pannelButton
            this.pannelButton.Controls.Add(this.altTextButton);
            this.pannelButton.Controls.Add(this.buttonRegister);
            this.pannelButton.Controls.Add(this.buttonMore);
            this.pannelButton.Controls.Add(this.buttonCancel);
            this.pannelButton.Controls.Add(this.buttonOK);
            resources.ApplyResources(this.pannelButton, "pannelButton");
            this.pannelButton.Name = "pannelButton";
            this.mapiHelpProvider.SetShowHelp(this.pannelButton, ((bool)(resources.GetObject("pannelButton.ShowHelp"))));
            // altTextButton
            this.altTextButton.ActiveText = PelriRia.Controls.AltTextButton.ActiveTextEnum.Main;
            resources.ApplyResources(this.altTextButton, "altTextButton");
            this.altTextButton.ArrowVisible = true;
            this.mapiHelpProvider.SetHelpString(this.altTextButton, resources.GetString("altTextButton.HelpString"));
            this.altTextButton.Name = "altTextButton";
            this.mapiHelpProvider.SetShowHelp(this.altTextButton, ((bool)(resources.GetObject("altTextButton.ShowHelp"))));
            this.altTextButton.UseVisualStyleBackColor = true;
            this.altTextButton.ArrowClick += new System.EventHandler(this.altTextButton_ArrowClick);
            this.altTextButton.Click += new System.EventHandler(this.altTextButton_Click);
            // buttonRegister

            this.mapiHelpProvider.SetHelpImage(this.buttonRegister, ((System.Drawing.Image)(resources.GetObject("buttonRegister.HelpImage"))));
            this.mapiHelpProvider.SetHelpString(this.buttonRegister, resources.GetString("buttonRegister.HelpString"));
            resources.ApplyResources(this.buttonRegister, "buttonRegister");
            this.buttonRegister.Name = "buttonRegister";
            this.mapiHelpProvider.SetShowHelp(this.buttonRegister, ((bool)(resources.GetObject("buttonRegister.ShowHelp"))));
            this.buttonRegister.UseVisualStyleBackColor = true;
            this.buttonRegister.Click += new System.EventHandler(this.buttonRegister_Click);
            // buttonMore
            this.mapiHelpProvider.SetHelpString(this.buttonMore, resources.GetString("buttonMore.HelpString"));
            resources.ApplyResources(this.buttonMore, "buttonMore");
            this.buttonMore.Name = "buttonMore";
            this.mapiHelpProvider.SetShowHelp(this.buttonMore, ((bool)(resources.GetObject("buttonMore.ShowHelp"))));
            this.buttonMore.UseVisualStyleBackColor = true;
            this.buttonMore.Click += new System.EventHandler(this.buttonMore_Click);
            // buttonCancel
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mapiHelpProvider.SetHelpString(this.buttonCancel, resources.GetString("buttonCancel.HelpString"));
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.mapiHelpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // buttonOK
            this.mapiHelpProvider.SetHelpString(this.buttonOK, resources.GetString("buttonOK.HelpString"));
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.mapiHelpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // panelMore
            resources.ApplyResources(this.panelMore, "panelMore");
            this.panelMore.Name = "panelMore";
            this.mapiHelpProvider.SetShowHelp(this.panelMore, ((bool)(resources.GetObject("panelMore.ShowHelp"))));
            // panelOnDemand
            this.panelOnDemand.Controls.Add(this.extraSelection);
            resources.ApplyResources(this.panelOnDemand, "panelOnDemand");
            this.panelOnDemand.Name = "panelOnDemand";
            this.mapiHelpProvider.SetShowHelp(this.panelOnDemand, ((bool)(resources.GetObject("panelOnDemand.ShowHelp"))));
            // extraSelection
            resources.ApplyResources(this.extraSelection, "extraSelection");
            this.extraSelection.Name = "extraSelection";
            this.mapiHelpProvider.SetShowHelp(this.extraSelection, ((bool)(resources.GetObject("extraSelection.ShowHelp"))));
            this.extraSelection.Source = ((System.Collections.Generic.List<int>)(resources.GetObject("extraSelection.Source")));
            this.extraSelection.Target = ((System.Collections.Generic.List<int>)(resources.GetObject("extraSelection.Target")));
            // panelOnDemand2
            this.panelOnDemand2.Controls.Add(this.compareSettings);
            resources.ApplyResources(this.panelOnDemand2, "panelOnDemand2");
            this.panelOnDemand2.Name = "panelOnDemand2";
            this.mapiHelpProvider.SetShowHelp(this.panelOnDemand2, ((bool)(resources.GetObject("panelOnDemand2.ShowHelp"))));
            // compareSettings
            resources.ApplyResources(this.compareSettings, "compareSettings");
            this.compareSettings.Name = "compareSettings";
            this.mapiHelpProvider.SetShowHelp(this.compareSettings, ((bool)(resources.GetObject("compareSettings.ShowHelp"))));
            // AltBtnMenu
            this.AltBtnMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.helpToolStripMenuItem,
            this.aboutToolStripMenuItem,
            this.lisenceAgreementToolStripMenuItem,
            this.homepageToolStripMenuItem,
            this.languagesToolStripMenuItem});
            this.AltBtnMenu.Name = "contextMenuStrip1";
            this.mapiHelpProvider.SetShowHelp(this.AltBtnMenu, ((bool)(resources.GetObject("AltBtnMenu.ShowHelp"))));
            resources.ApplyResources(this.AltBtnMenu, "AltBtnMenu");
            // helpToolStripMenuItem
            resources.ApplyResources(this.helpToolStripMenuItem, "helpToolStripMenuItem");
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Click += new System.EventHandler(this.helpToolStripMenuItem_Click);
            // aboutToolStripMenuItem
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            resources.ApplyResources(this.aboutToolStripMenuItem, "aboutToolStripMenuItem");
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // lisenceAgreementToolStripMenuItem
            resources.ApplyResources(this.lisenceAgreementToolStripMenuItem, "lisenceAgreementToolStripMenuItem");
            this.lisenceAgreementToolStripMenuItem.Name = "lisenceAgreementToolStripMenuItem";
            this.lisenceAgreementToolStripMenuItem.Click += new System.EventHandler(this.lisenceAgreementToolStripMenuItem_Click);
            // homepageToolStripMenuItem
            this.homepageToolStripMenuItem.Image = PelriRia.XlDuplicatesFinder.Properties.Resources.web_page;
            resources.ApplyResources(this.homepageToolStripMenuItem, "homepageToolStripMenuItem");
            this.homepageToolStripMenuItem.Name = "homepageToolStripMenuItem";
            this.homepageToolStripMenuItem.Click += new System.EventHandler(this.homepageToolStripMenuItem_Click);
            // languagesToolStripMenuItem
            this.languagesToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.russainToolStripMenuItem,
            this.englishToolStripMenuItem});
            this.languagesToolStripMenuItem.Name = "languagesToolStripMenuItem";
            resources.ApplyResources(this.languagesToolStripMenuItem, "languagesToolStripMenuItem");
            this.languagesToolStripMenuItem.Text = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.Languages;
            // russainToolStripMenuItem
            resources.ApplyResources(this.russainToolStripMenuItem, "russainToolStripMenuItem");
            this.russainToolStripMenuItem.Name = "russainToolStripMenuItem";
            this.russainToolStripMenuItem.Tag = "ru";
            this.russainToolStripMenuItem.Text = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.Russian;
            this.russainToolStripMenuItem.Click += new System.EventHandler(this.languageMenuItem_Click);
            // englishToolStripMenuItem
            resources.ApplyResources(this.englishToolStripMenuItem, "englishToolStripMenuItem");
            this.englishToolStripMenuItem.Name = "englishToolStripMenuItem";
            this.englishToolStripMenuItem.Tag = "en";
            this.englishToolStripMenuItem.Click += new System.EventHandler(this.languageMenuItem_Click);
            // mapiHelpProvider
            resources.ApplyResources(this.mapiHelpProvider, "mapiHelpProvider");
            // MainForm
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.panelOnDemand2);
            this.Controls.Add(this.panelOnDemand);
            this.Controls.Add(this.panelMore);
            this.Controls.Add(this.pannelButton);
            this.Controls.Add(this.actionPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.HelpButton = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "MainForm";
            this.mapiHelpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.actionPanel.ResumeLayout(false);
            this.actionPanel.PerformLayout();
            this.pannelButton.ResumeLayout(false);
            this.panelOnDemand.ResumeLayout(false);
            this.panelOnDemand2.ResumeLayout(false);
            this.AltBtnMenu.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        /// <summary>
        /// Only builds the controls; stored settings are read later, in MainForm_Load.
        /// </summary>
        public MainForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Source and Target pass through to the extraSelection control; the form keeps no copy of
        /// its own.
        /// </summary>
        public List<int> Source
        {
            get { return extraSelection.Source; }
            set { extraSelection.Source = value; }
        }

        public List<int> Target
        {
            get { return extraSelection.Target; }
            set { extraSelection.Target = value; }
        }

        /// <summary>
        /// Read-only; reflects the stored setting rather than any control on this form.
        /// </summary>
        public Processing ProcessingType
        {
            get
            {
                return UserSettings.Current.ProcessingType;
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // Both advanced panels start collapsed to zero height; buttonMore expands them on
            // demand.
            panelOnDemand.Height = 0;
            panelOnDemand2.Height = 0;
            this.buttonMore.Text = DuplicatesFinder.ShowAdvanced;

            // All three panels are hidden first, so the switch below needs to show only the one
            // that matches.
            deleteSettings.Visible = false;
            hideSettings.Visible = false;
            styleSettings.Visible = false;

            UserSettings us = UserSettings.Current;
            // Raises HasHeader_CheckedChanged only when the value differs, and that handler writes
            // the same value back.
            HasHeader.Checked = us.HasHeader;
            // Clear has no radio button of its own and is shown under Delete.
            switch (us.Action)
            {
                case Action.Delete:
                case Action.Clear:
                    // Checking the radio button also runs rbDelete_CheckedChanged, which writes
                    // the action back to the settings.
                    this.rbDelete.Checked = true;
                    deleteSettings.Visible = true;
                    break;
                case Action.Hide:
                    this.rbHide.Checked = true;
                    hideSettings.Visible = true;
                    break;
                case Action.ChangeStyle:
                    this.rbStyle.Checked = true;
                    styleSettings.Visible = true;
                    break;
                // Any other stored action leaves no radio button checked and all three panels
                // hidden.
                default:
                    break;
            }

            altTextButton.ActiveText = AltTextButton.ActiveTextEnum.Main;

            // The registration button is only shown while the add-in is unregistered.
            if (AddinManager.IsRegistred)
            {
                buttonRegister.Visible = false;
            }

            this.helpToolStripMenuItem.Text = DuplicatesFinder.Help;
            // Every menu image is made the same way: a MultiIcon over a DuplicatesFinder resource,
            // BuildIcon(1), then ToBitmap.
            MultiIcon mi = new MultiIcon(DuplicatesFinder.help1);
            helpToolStripMenuItem.Image = mi.BuildIcon(1).ToBitmap();

            this.aboutToolStripMenuItem.Text = DuplicatesFinder.About;
            // The about and languages items get no image.
            this.aboutToolStripMenuItem.Image = null;

            this.lisenceAgreementToolStripMenuItem.Text = DuplicatesFinder.Lisence;
            mi = new MultiIcon(DuplicatesFinder.license_agreement);
            lisenceAgreementToolStripMenuItem.Image = mi.BuildIcon(1).ToBitmap();

            this.languagesToolStripMenuItem.Text = DuplicatesFinder.Languages;
            this.languagesToolStripMenuItem.Image = null;

            this.homepageToolStripMenuItem.Text = DuplicatesFinder.Homepage;
            mi = new MultiIcon(DuplicatesFinder.web_page);
            homepageToolStripMenuItem.Image = mi.BuildIcon(1).ToBitmap();

            this.russainToolStripMenuItem.Text = DuplicatesFinder.Russian;
            // Russian and English share one icon, so mi is built once and reused for both items.
            mi = new MultiIcon(DuplicatesFinder.language);
            this.russainToolStripMenuItem.Image = mi.BuildIcon(1).ToBitmap();

            this.englishToolStripMenuItem.Text = DuplicatesFinder.English;
            this.englishToolStripMenuItem.Image = mi.BuildIcon(1).ToBitmap();

            // The header caption holds a "${row}" placeholder, filled with the word for a row or a
            // column depending on the processing type.
            if (us.ProcessingType == Processing.Row)
            {
                // Replace leaves the text unchanged when "${row}" is absent. Any processing type
                // other than Row gets the column word.
                HasHeader.Text = HasHeader.Text.Replace("${row}", DuplicatesFinder.RepRow);
            }
            else
            {
                HasHeader.Text = HasHeader.Text.Replace("${row}", DuplicatesFinder.RepColumn);
            }
        }

        /// <summary>
        /// Trace: collapsed (0, 0) becomes (200, 100) with the hide caption, and a second click
        /// goes back to (0, 0). Only panelOnDemand's height is tested, so panelOnDemand2 simply
        /// follows it.
        /// </summary>
        private void buttonMore_Click(object sender, EventArgs e)
        {
            // The height of 200 doubles as the "advanced shown" flag; the help handlers test the
            // same value, so any change to these heights must be made in all three places.
            if (panelOnDemand.Height == 200)
            {
                panelOnDemand.Height = 0;
                panelOnDemand2.Height = 0;
                this.buttonMore.Text = DuplicatesFinder.ShowAdvanced;

            }
            else
            {
                panelOnDemand.Height = 200;
                panelOnDemand2.Height = 100;
                this.buttonMore.Text = DuplicatesFinder.HideAdvanced;
            }
        }

        private void HasHeader_CheckedChanged(object sender, EventArgs e)
        {
            // Written at once; the value is saved when the form closes, whichever button closes
            // it.
            UserSettings.Current.HasHeader = HasHeader.Checked;
        }

        private void rbDelete_CheckedChanged(object sender, EventArgs e)
        {

            // CheckedChanged fires for the radio button being unchecked too, so only the newly
            // checked one changes the settings and panels.
            if (rbDelete.Checked)
            {
                UserSettings us = UserSettings.Current;
                // Keeps a stored Clear when Delete is rechecked, including the check made by
                // MainForm_Load, so loading the form does not turn Clear into Delete.
                if (us.Action != Action.Clear)
                {
                    us.Action = Action.Delete;
                }

                deleteSettings.Visible = true;
                hideSettings.Visible = false;
                styleSettings.Visible = false;
            }
        }

        private void rbHide_CheckedChanged(object sender, EventArgs e)
        {
            if (rbHide.Checked)
            {
                // Overwrites any stored action, Clear included.
                UserSettings.Current.Action = Action.Hide;

                deleteSettings.Visible = false;
                hideSettings.Visible = true;
                styleSettings.Visible = false;
            }
        }

        private void rbStyle_CheckedChanged(object sender, EventArgs e)
        {
            if (rbStyle.Checked)
            {
                // Choosing restyle here makes the style check in buttonOK_Click apply.
                UserSettings.Current.Action = Action.ChangeStyle;

                deleteSettings.Visible = false;
                hideSettings.Visible = false;
                styleSettings.Visible = true;
            }
        }

        /// <summary>
        /// Saves on every close, Cancel included, so choices made in the dialog persist even when
        /// the run is cancelled.
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            UserSettings.Current.Save();
        }

        private void altTextButton_Click(object sender, EventArgs e)
        {
            // Same test as helpToolStripMenuItem_Click, so both routes open the same help for the
            // current mode.
            if (panelOnDemand.Height == 200)
                AddinManager.AdvancedModeHelp();
            else
                AddinManager.MainModeHelp();
        }

        private void altTextButton_ArrowClick(object sender, EventArgs e)
        {
            // Opens the menu under the right end of the button, 15 pixels in from its edge, where
            // the arrow is drawn.
            AltBtnMenu.Show(this.altTextButton, new Point(this.altTextButton.Width - 15, this.altTextButton.Height));
        }

        private void homepageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddinManager.Homepage();
        }

        private void languageMenuItem_Click(object sender, EventArgs e)
        {
            // Shared by both language items; the culture code comes from each item's Tag ("ru" or
            // "en"), so a new language item needs its Tag set.
            AddinManager.ChangeLanguage(((ToolStripMenuItem)sender).Tag.ToString());
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddinManager.About();
        }

        private void buttonRegister_Click(object sender, EventArgs e)
        {
            // Registration may fail or be cancelled, so the button is hidden only once IsRegistred
            // confirms it.
            AddinManager.Register();
            if (AddinManager.IsRegistred)
            {
                buttonRegister.Visible = false;
            }
        }

        private void helpToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Mirrors altTextButton_Click, so the menu item and the button body open the same
            // help.
            if (panelOnDemand.Height == 200)
                AddinManager.AdvancedModeHelp();
            else
                AddinManager.MainModeHelp();
        }

        private void lisenceAgreementToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AddinManager.License();
        }

        /// <summary>
        /// DialogResult is set to OK only once the input passes; a refused input leaves it None and
        /// keeps the dialog open, so the user can correct the input.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            // An empty target list means there is nothing to process, so OK is refused.
            if (Target.Count == 0)
            {
                MessageBox.Show(DuplicatesFinder.ZeroSelectionError, MlLicenseManager.ProductName);
                // buttonOK has no DialogResult of its own, so setting None here keeps the modal
                // dialog open.
                DialogResult = DialogResult.None;
                return;
            }

            // Restyling with none of colour, font or font colour enabled would change nothing, so
            // it is rejected.
            if (UserSettings.Current.Action == Action.ChangeStyle && !UserSettings.Current.UseColor && !UserSettings.Current.UseFont && !UserSettings.Current.UseFontColor)
            {
                MessageBox.Show(DuplicatesFinder.StyleError, MlLicenseManager.ProductName);
                DialogResult = DialogResult.None;
                return;
            }
            else
            {
                // Setting DialogResult on a modally shown form closes it, which raises FormClosing
                // and saves the settings.
                DialogResult = DialogResult.OK;
            }

        }
    }
}
