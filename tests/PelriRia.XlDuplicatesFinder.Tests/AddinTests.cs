namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using System.Xml.Linq;
    using DuplicatesFinderShimLib;
    using Extensibility;
    using Microsoft.Win32;
    using PelriRia.Licensing;
    using PelriRia.TrialWizards;
    using PelriRia.XlDuplicatesFinder.Forms;
    using Xunit;
    using Action = PelriRia.XlDuplicatesFinder.Action;
    using Excel = Microsoft.Office.Interop.Excel;
    using Office = Microsoft.Office.Core;
    using Strings = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder;

    /// <summary>
    /// Each task of the add-in from its start: the host's calls on Connect (connect, ribbon callbacks,
    /// command bar, disconnect), the dialogs answered as a user would, the sheet checked afterwards.
    /// </summary>
    [Collection("add-in")]
    public class AddinTests
    {
        public AddinTests()
        {
            Addin.Reset();
        }

        // The first start shows the wizard; its trial connects and the ribbon loads.
        [Fact]
        public void FirstStartTrialConnectsLoadsRibbonAndUnloads()
        {
            Excel.Application app = Sheet.Open("a,1");
            var ribbonUI = new RibbonUI();
            Connect connect = Start(app);

            Assert.True(AddinManager.IsConnected);
            Assert.Equal(LicenseType.Try, MlLicenseManager.LoadLicense().LicenseType);
            XElement ribbon = XElement.Parse(connect.GetCustomUI("Microsoft.Excel.Workbook"));
            XElement tab = ribbon.Descendants().Single(e => e.Name.LocalName == "tab");
            Assert.Equal("mlns:MAPITabNative", (string)tab.Attribute("idQ"));
            Assert.Equal("PelriRia", (string)tab.Attribute("label"));
            Assert.Equal(new[] { "DuplicateRows", "DuplicateColumns", "Help", "License", "Register", "Homepage", "About", "LanguageEnglish", "LanguageRussian" },
                tab.Descendants().Where(e => e.Name.LocalName == "button").Select(e => (string)e.Attribute("id")));
            Assert.Equal("OnLoad", (string)ribbon.Attribute("onLoad"));
            connect.OnLoad(ribbonUI);
            Assert.Same(ribbonUI, AddinManager.MainRibbon);
            Assert.True(connect.GetRegistrationVisible(new RibbonControl("Register")));

            Disconnect(connect);
            Assert.False(AddinManager.IsConnected);
            Assert.Null(AddinManager.MainRibbon);
            Assert.Null(AddinManager.CurrentApplication);
        }

        // No licence and the wizard closed leave the add-in unconnected, with no ribbon.
        [Fact]
        public void WizardClosedLeavesAddinUnconnected()
        {
            var connect = new Connect();
            Join(connect, Sheet.Open("a,1"), f => f is FirstRunWizard && Press("buttonClose")(f));

            Assert.False(AddinManager.IsConnected);
            Assert.Null(MlLicenseManager.LoadLicense());
            Assert.Equal("", connect.GetCustomUI("Microsoft.Excel.Workbook"));
        }

        // A trial past its 20 days shows the end wizard and the add-in stays unconnected.
        [Fact]
        public void TrialPastItsDaysShowsEndWizard()
        {
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(Addin.ProductKey))
                key.SetValue("TrialStart", DateTime.Today.AddDays(-30).ToString("yyyy-MM-dd"));
            var connect = new Connect();
            Join(connect, Sheet.Open("a,1"), f => f is EndWizard && Press("buttonClose")(f));

            Assert.False(AddinManager.IsConnected);
            Assert.Equal("", connect.GetCustomUI("Microsoft.Excel.Workbook"));
        }

        // Register shows the registration dialog, which refuses the code.
        [Fact]
        public void RegisterRefusesCode()
        {
            Connect connect = Start(Sheet.Open("a,1"));
            Func<Form, bool> fill = form =>
            {
                if (!(form is global::PelriRia.Dialogs.Registration))
                    return false;
                ((TextBox)Field(form, "textName")).Text = "Tester";
                ((TextBox)Field(form, "textCode")).Text = "1234-5678-9012";
                // Posted, so that the message box it opens is answered by the timer, then closes the dialog.
                form.BeginInvoke(new MethodInvoker(() =>
                {
                    ((Button)Field(form, "buttonOK")).PerformClick();
                    form.DialogResult = DialogResult.Cancel;
                }));
                return true;
            };

            var seen = Dialogs.Run(() => connect.OnRegister(new RibbonControl("Register")), fill, Message);

            Assert.Contains(Strings.RegistrationInvalid, seen[1]);
            Assert.False(AddinManager.IsRegistred);
            Assert.Equal(LicenseType.Try, MlLicenseManager.LoadLicense().LicenseType);
            Assert.True(connect.GetRegistrationVisible(new RibbonControl("Register")));
        }

        // Unregistered, the duplicate rows are deleted and a message tells of the limit.
        [Fact]
        public void DuplicateRowsDeleted()
        {
            Excel.Application app = Sheet.Open("a,1", "b,2", "a,1", "c,3", "b,2");
            Connect connect = Start(app);

            var seen = Dialogs.Run(() => connect.OnDuplicateRows(new RibbonControl("DuplicateRows")), Dialogs.Click("buttonOK"), Message, Finished);

            Assert.Contains(Strings.TrialLimitationRow, seen[1]);
            Assert.Equal(new[] { "a,1", "b,2", "c,3" }, Sheet.Rows(app));
        }

        // The selection checks, several areas and no workbook, each with its message.
        [Fact]
        public void DuplicateRowsChecksSelection()
        {
            Excel.Application app = Sheet.Open("a,1", "a,1", "b,2");
            Excel.Worksheet sheet = Sheet.Active(app);
            app.Union(sheet.get_Range("A1"), sheet.get_Range("B3")).Select();
            Connect connect = Start(app);

            var seen = Dialogs.Run(() => connect.OnDuplicateRows(new RibbonControl("DuplicateRows")), Message);
            Assert.Contains(Strings.MultiSelectionError, seen[0]);
            Assert.Equal(new[] { "a,1", "a,1", "b,2" }, Sheet.Rows(app));

            Join(connect, new Excel.Application());
            seen = Dialogs.Run(() => connect.OnDuplicateRows(new RibbonControl("DuplicateRows")), Message);
            Assert.Contains(Strings.WorkbookMissing, seen[0]);
        }

        // Unregistered, the duplicate column is hidden and a message tells of the limit.
        [Fact]
        public void DuplicateColumnsHidden()
        {
            Excel.Application app = Sheet.Open("a,b,a", "1,2,1");
            Connect connect = Start(app);
            UserSettings.Current.ColumnAction = Action.Hide;

            var seen = Dialogs.Run(() => connect.OnDuplicateColumns(new RibbonControl("DuplicateColumns")), Dialogs.Click("buttonOK"), Message, Finished);

            Assert.Contains(Strings.TrialLimitationColumns, seen[1]);
            Excel.Worksheet sheet = Sheet.Active(app);
            Assert.Equal(new[] { false, false, true }, new[] { 1, 2, 3 }.Select(c => Convert.ToDouble(((Excel.Range)sheet.Cells[1, c]).EntireColumn.ColumnWidth) == 0));
            Assert.Equal(new[] { "a,b,a", "1,2,1" }, Sheet.Rows(app));
        }

        // Registered (by the test's own call), the duplicate row gets the font, font colour and fill.
        [Fact]
        public void ChangeStyleFormatsDuplicates()
        {
            Excel.Application app = Sheet.Open("a,1", "b,2", "a,1");
            Connect connect = Start(app);
            AddinManager.IsRegistred = true;
            UserSettings settings = UserSettings.Current;
            settings.ProcessingType = Processing.Row;
            settings.Action = Action.ChangeStyle;
            settings.UseFont = settings.UseFontColor = settings.UseColor = true;
            settings.Font = new Font(FontFamily.GenericSansSerif, 14, FontStyle.Bold | FontStyle.Italic);
            settings.FontColor = Color.Red;
            settings.CellBackColor = Color.Yellow;

            Dialogs.Run(() => connect.OnDuplicateRows(new RibbonControl("DuplicateRows")), Dialogs.Click("buttonOK"), Finished);

            Excel.Worksheet sheet = Sheet.Active(app);
            var duplicate = (Excel.Range)sheet.Cells[3, 2];
            Assert.Equal(true, duplicate.Font.Bold);
            Assert.Equal(true, duplicate.Font.Italic);
            Assert.Equal(14.0, Convert.ToDouble(duplicate.Font.Size));
            Assert.Equal(settings.Font.Name, duplicate.Font.Name);
            Assert.Equal(ColorTranslator.ToOle(Color.Red), Convert.ToInt32(duplicate.Font.Color));
            Assert.Equal(ColorTranslator.ToOle(Color.Yellow), Convert.ToInt32(duplicate.Interior.Color));
            Assert.Equal(16777215, Convert.ToInt32(((Excel.Range)sheet.Cells[1, 2]).Interior.Color));
            Assert.Equal(new[] { "a,1", "b,2", "a,1" }, Sheet.Rows(app));
        }

        // The settings dialog saves on close (Cancel too), and the next start reads them back.
        [Fact]
        public void SettingsSavedOnCloseAndReadAtNextStart()
        {
            Excel.Application app = Sheet.Open("a,1", "a,1");
            Connect connect = Start(app);
            Func<Form, bool> choose = form =>
            {
                ((CheckBox)Field(form, "HasHeader")).Checked = true;
                ((RadioButton)Field(form, "rbHide")).Checked = true;
                return Dialogs.Click("buttonCancel")(form);
            };

            Dialogs.Run(() => connect.OnDuplicateRows(new RibbonControl("DuplicateRows")), choose);

            Assert.True(File.Exists(UserSettings.SettingsFile));
            Assert.Equal(new[] { "a,1", "a,1" }, Sheet.Rows(app));
            NextStart();
            Assert.True(UserSettings.Current.RowHasHeader);
            Assert.Equal(Action.Hide, UserSettings.Current.RowAction);
        }

        // The language switch shows its message, and the next start is Russian.
        [Fact]
        public void LanguageSwitchRussianAtNextStart()
        {
            Connect connect = Start(Sheet.Open("a,1"));

            var seen = Dialogs.Run(() => connect.OnLanguageChange(new RibbonControl("LanguageRussian", "RDE_ru")), Message);

            Assert.Contains(Strings.LanguageChange, seen[0]);
            Assert.Equal("ru", UserSettings.Current.Culture.TwoLetterISOLanguageName);
            Disconnect(connect);
            NextStart();
            Join(new Connect(), Sheet.Open("a,1"));
            Assert.Equal("ru", UserSettings.Current.ThreadCulture.TwoLetterISOLanguageName);
            Assert.Equal("Повторяющиеся строки", Strings.DuplicateRows);
        }

        // About opens and closes.
        [Fact]
        public void AboutOpensAndCloses()
        {
            Connect connect = Start(Sheet.Open("a,1"));

            var seen = Dialogs.Run(() => connect.OnAbout(new RibbonControl("About")), f => f is global::PelriRia.Dialogs.About && Press("buttonOK")(f));

            Assert.StartsWith(Strings.About, seen[0]);
            Assert.DoesNotContain(Application.OpenForms.Cast<Form>(), f => f.Visible);
        }

        // Help and the licence page go to the help viewer, the homepage to the shell's opener.
        [Fact]
        public void HelpLicenseAndHomepageStartPrograms()
        {
            string root = AppDomain.CurrentDomain.BaseDirectory;
            while (!File.Exists(Path.Combine(root, "PelriRia.XlDuplicatesFinder.sln")))
                root = Path.GetDirectoryName(root.TrimEnd(Path.DirectorySeparatorChar));
            Environment.SetEnvironmentVariable("PATH", Path.Combine(root, "stubs", "bin") + Path.PathSeparator + Environment.GetEnvironmentVariable("PATH"));
            Connect connect = Start(Sheet.Open("a,1"));

            connect.OnHelp(new RibbonControl("Help"));
            Assert.EndsWith("rde.en.chm", Viewer().StartInfo.Arguments);
            connect.OnLicense(new RibbonControl("License"));
            Assert.EndsWith("rde.en.chm::en/PelriRia/License.htm", Viewer().StartInfo.Arguments);
            connect.OnUrlOpen(new RibbonControl("Homepage"));
        }

        // Excel 2003 gets the command bar; its button runs the command, and the bar's place
        // is saved on disconnect and restored at the next start.
        [Fact]
        public void Excel2003CommandBarRunsRowsAndKeepsItsPlace()
        {
            Excel.Application app = Sheet.Open("a,1", "a,1", "b,2");
            app.Version = "11.0";
            Connect connect = Start(app);
            Office.CommandBar bar = app.CommandBars["Remove Duplicates"];
            Assert.True(bar.Visible);
            Office.CommandBarControl rows = app.CommandBars.FindControl(Type.Missing, Type.Missing, "RDE_rows", Type.Missing);
            Assert.Equal(Strings.DuplicateRows, rows.Caption);

            Dialogs.Run(rows.Execute, Dialogs.Click("buttonOK"), Message, Finished);
            Assert.Equal(new[] { "a,1", "b,2" }, Sheet.Rows(app));

            bar.Position = Office.MsoBarPosition.msoBarLeft;
            bar.Top = 120;
            bar.Left = 30;
            bar.RowIndex = 3;
            Disconnect(connect);
            Assert.False(AddinManager.IsConnected);
            Assert.DoesNotContain(app.CommandBars.Cast<Office.CommandBar>(), b => b.Name == "Remove Duplicates");
            NextStart();
            Excel.Application next = Sheet.Open("a,1");
            next.Version = "11.0";
            connect = new Connect();
            Join(connect, next);
            bar = next.CommandBars["Remove Duplicates"];
            Assert.Equal(new object[] { Office.MsoBarPosition.msoBarLeft, 120, 30, 3 }, new object[] { bar.Position, bar.Top, bar.Left, bar.RowIndex });
            Disconnect(connect);
        }

        // F1 on a control of the settings dialog (GetHelpString) puts its help into the super tooltip.
        [Fact]
        public void F1ShowsHelpAsToolTip()
        {
            Start(Sheet.Open("a,1"));
            using (var form = new MainForm())
            {
                var button = (Button)Field(form, "buttonOK");
                var provider = (MlHelpProvider)Field(form, "mapiHelpProvider");
                // What .NET's HelpProvider calls on F1; Mono's reads the plain help string instead.
                Assert.Equal("", provider.GetHelpString(button));
                Assert.Equal(Strings.Help, provider.SuperToolTip.GetToolTipTitle(button));
                Assert.Equal(new ComponentResourceManager(typeof(MainForm)).GetString("buttonOK.HelpString"), provider.SuperToolTip.GetToolTipText(button));
                // A null text falls back to the plain help string, and a null tip text reads as empty.
                provider.SetHelpText(button, null);
                provider.GetHelpString(button);
                Assert.Equal(new ComponentResourceManager(typeof(MainForm)).GetString("buttonOK.HelpString"), provider.SuperToolTip.GetToolTipText(button));
                provider.SuperToolTip.SetToolTipText(button, null);
                Assert.Equal("", provider.SuperToolTip.GetToolTipText(button));
            }
        }

        /// <summary>Connects as the host does at a first start, answering the wizard with "Start the trial".</summary>
        private static Connect Start(Excel.Application app)
        {
            var connect = new Connect();
            Join(connect, app, f => f is FirstRunWizard && Press("buttonTrial")(f));
            return connect;
        }

        private static void Join(Connect connect, Excel.Application app, params Func<Form, bool>[] answers)
        {
            Array custom = new object[0];
            Dialogs.Run(() => connect.OnConnection(app, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom), answers);
        }

        private static void Disconnect(Connect connect)
        {
            Array custom = new object[0];
            connect.OnBeginShutdown(ref custom);
            connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom);
        }

        /// <summary>As at the next start: the settings are read again from their file.</summary>
        private static void NextStart()
        {
            typeof(UserSettings).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>The help viewer process last started, once it has ended.</summary>
        private static System.Diagnostics.Process Viewer()
        {
            var process = (System.Diagnostics.Process)typeof(AddinManager).GetField("process", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
            Assert.True(process.WaitForExit(10000));
            Assert.Equal("hh.exe", process.StartInfo.FileName);
            return process;
        }

        private static object Field(object owner, string name)
        {
            return owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
        }

        /// <summary>Presses the button held in the form's field of this name (the add-in's own dialogs don't name their buttons).</summary>
        private static Func<Form, bool> Press(string field)
        {
            return form =>
            {
                var button = Field(form, field) as Button;
                if (button == null || !button.Enabled)
                    return false;
                button.PerformClick();
                return true;
            };
        }

        /// <summary>Closes a message box with OK.</summary>
        private static bool Message(Form form)
        {
            return form.GetType().DeclaringType == typeof(MessageBox) && Dialogs.Ok(form);
        }

        /// <summary>Closes the progress dialog with its button once the work is over.</summary>
        private static bool Finished(Form form)
        {
            return form is ProcessStatusForm && (bool)Field(form, "done") && Press("button")(form);
        }

        private class RibbonControl : IRibbonControl
        {
            public RibbonControl(string id, string tag = "")
            {
                Id = id;
                Tag = tag;
            }

            public string Id { get; private set; }
            public string Tag { get; private set; }
        }

        private class RibbonUI : IRibbonUI
        {
            public void Invalidate()
            {
            }

            public void InvalidateControl(string ControlID)
            {
            }
        }
    }
}
