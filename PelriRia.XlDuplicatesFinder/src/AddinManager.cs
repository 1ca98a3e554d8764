/*
 * Holds the add-in's shared static state and the commands that Excel's UI calls into. Connect
 * stores the Excel application and builds command bar buttons only when Excel's major version is
 * below 12. Those buttons' click handlers forward to the same public commands. Disconnect saves
 * the bar's placement to UserSettings and removes it. ProcessColumns and ProcessRows validate the
 * selection, let DuplicatesProcessor.PreProcessSelection adjust it, record it in UserSettings,
 * then run MainForm and ProcessStatusForm modally. Several commands first call SetThreadCulture so
 * their dialogs use the stored UI language, and the help commands share one hh.exe process.
 */
namespace PelriRia.XlDuplicatesFinder
{
    using System;
    using System.Diagnostics;
    using System.Globalization;
    using System.IO;
    using System.Reflection;
    using System.Threading;
    using System.Windows.Forms;

    using Microsoft.Office.Interop.Excel;
    using Excel = Microsoft.Office.Interop.Excel;
    using Office = Microsoft.Office.Core;
    using Extensibility;

    using PelriRia.Dialogs;
    using PelriRia.Licensing;
    using PelriRia.XlDuplicatesFinder.Forms;

    public partial class AddinManager
    {
#region Variables
        /// <summary>
        /// The last hh.exe process started by Help or ShowHelp, kept so the next help request can
        /// kill it before starting another.
        /// </summary>
        private static Process process;
        private static string _currentVersion;
        private static Excel.Application _currentApplication;
        private static bool _isConnected;
        private static bool _isRegistred;
        /// <summary>
        /// Ribbon object assigned from outside this class; Register calls Invalidate on it after a
        /// full license loads, and Disconnect clears it.
        /// </summary>
        private static DuplicatesFinderShimLib.IRibbonUI _mainRibbon;

        /// <summary>
        /// Set up by InitButtons, which Connect calls only for major versions below 12, so on newer
        /// Excel these stay null; Disconnect saves the bar's placement and deletes it.
        /// </summary>
        static Office.CommandBar CmdBar;
        static Office.CommandBarButton processRowBtn;
        static Office.CommandBarButton processColumnBtn;
        static Office.CommandBarButton helpBtn;
        static Office.CommandBarPopup helpMenu;
        static Office.CommandBarButton registerBtn;
        static Office.CommandBarButton aboutBtn;
        static Office.CommandBarButton licenseBtn;
        static Office.CommandBarButton homepageBtn;
        static Office.CommandBarPopup languageBtn;
        static Office.CommandBarButton rusBtn;
        static Office.CommandBarButton engBtn;

#endregion

        public static string CurrentVersion
        {
            get
            {
                return _currentVersion;
            }
            set
            {
                _currentVersion = value;
            }
        }

        public static Excel.Application CurrentApplication
        {
            get
            {
                return _currentApplication;
            }
            set
            {
                _currentApplication = value;
            }
        }

        /// <summary>
        /// Read through CurrentApplication, so Connect must have run and a workbook must be active.
        /// </summary>
        public static Range CurrentUsedRange
        {
            get
            {
                return ((_Worksheet)AddinManager.CurrentApplication.ActiveWorkbook.ActiveSheet).UsedRange;
            }
        }

        public static bool IsConnected
        {
            get
            {
                return _isConnected;
            }
            set
            {
                _isConnected = value;
            }
        }

        public static bool IsRegistred
        {
            get
            {
                return _isRegistred;
            }
            set
            {
                _isRegistred = value;
            }
        }

        public static DuplicatesFinderShimLib.IRibbonUI MainRibbon
        {
            get
            {
                return _mainRibbon;
            }
            set
            {
                _mainRibbon = value;
            }
        }

        #region Plugin Methods

        public static void Connect(object app)
        {
            // Culture is applied first so any UI built during connection uses the stored language.
            SetThreadCulture();
            AddinManager.CurrentApplication = (Excel.Application)app;
            AddinManager.IsConnected = true;
            // The major version is the text before the first dot: "12.0" gives 12 and returns
            // without building buttons, "11.0" gives 11 and reaches InitButtons, and a version
            // that doesn't parse also reaches InitButtons.
            Int32 major = 0;
            String version = AddinManager.CurrentApplication.Version;
            if (Int32.TryParse(version.Split('.')[0], out major) && major >= 12)
                return;
            InitButtons();
        }

        public static void Disconnect()
        {
            // All steps share one try whose empty catch swallows any exception; steps after the
            // failing one don't run.
            try
            {
                AddinManager._mainRibbon = null;

                // Placement is read from the bar before it is deleted, so the next session can
                // restore it from UserSettings.
                if (CmdBar != null)
                {
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.CommandBarTop = CmdBar.Top;
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.CommandBarLeft = CmdBar.Left;
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.CommandBarPosition = CmdBar.Position;
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.CommandBarVisible = CmdBar.Visible;
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.CommandBarRowIndex = CmdBar.RowIndex;
                    PelriRia.XlDuplicatesFinder.UserSettings.Current.Save();
                }

                AddinManager.CurrentApplication = null;

                processRowBtn = null;
                processColumnBtn = null;
                helpBtn = null;
                registerBtn = null;
                aboutBtn = null;
                licenseBtn = null;
                homepageBtn = null;
                languageBtn = null;
                rusBtn = null;
                engBtn = null;

                if (CmdBar != null)
                {
                    // The bar is hidden and deleted from Excel itself, not only dereferenced, so
                    // it doesn't stay among Excel's command bars.
                    CmdBar.Visible = false;
                    CmdBar.Delete();
                }
                CmdBar = null;
                // The buttons go with their bar, and their references were dropped above.
                processRowBtn?.Delete(true);
                processColumnBtn?.Delete(true);
                processRowBtn = null;
                processColumnBtn = null;

                // Both flags are reset, so a later Register or Connect starts from the unconnected
                // state.
                AddinManager.IsConnected = false;
                AddinManager.IsRegistred = false;
            }
            catch
            {

            }
        }

        /// <summary>
        /// Column mode: the list passed to MainForm holds the sheet row numbers of the selection,
        /// e.g. a selection of B3:D5 gives [3, 4, 5].
        /// </summary>
        public static void ProcessColumns()
        {
            SetThreadCulture();
            try
            {
                // ValidateSelection shows its own message on failure, so nothing more is reported
                // here.
                if (!ValidateSelection())
                    return;
                UserSettings.Current.Notation = AddinManager.CurrentApplication.ReferenceStyle;
                UserSettings.Current.ProcessingType = Processing.Column;
                // PreProcessSelection may return a range other than the one the user picked; null
                // ends the command quietly, otherwise that range is selected on the sheet and
                // stored in settings.
                Range selection = DuplicatesProcessor.PreProcessSelection(AddinManager.CurrentApplication);
                if (selection == null)
                    return;
                selection.Select();
                UserSettings.Current.Selection = selection;
                var rowsNumbers = new System.Collections.Generic.List<int>();
                foreach (Range row in selection.Rows)
                    rowsNumbers.Add(row.Row);
                var mainForm = new MainForm { Target = rowsNumbers };
                // Cancelling MainForm returns before Target is copied, so settings keep their
                // earlier Target.
                if (mainForm.ShowDialog() != DialogResult.OK)
                    return;
                UserSettings.Current.Target = mainForm.Target;
                // The status form gets the UI culture just applied by SetThreadCulture.
                var processStatusForm = new ProcessStatusForm(Thread.CurrentThread.CurrentUICulture);
                processStatusForm.ShowDialog();
                // Screen updating is turned back on after the status dialog closes; an exception
                // thrown earlier skips this line.
                AddinManager.CurrentApplication.ScreenUpdating = true;
            }
            catch (Exception ex)
            {
                // Any exception from Excel or the forms ends here as a message box; nothing is
                // rethrown to the caller.
                MessageBox.Show("Runtime error. " + ex.Message, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Row mode mirrors ProcessColumns, except the list holds column numbers: B3:D5 gives [2,
        /// 3, 4].
        /// </summary>
        public static void ProcessRows()
        {
            SetThreadCulture();
            try
            {
                if (!ValidateSelection())
                    return;
                UserSettings.Current.Notation = AddinManager.CurrentApplication.ReferenceStyle;
                UserSettings.Current.ProcessingType = Processing.Row;
                Range selection = DuplicatesProcessor.PreProcessSelection(AddinManager.CurrentApplication);
                if (selection == null)
                    return;
                selection.Select();
                UserSettings.Current.Selection = selection;
                var colsNumbers = new System.Collections.Generic.List<int>();
                foreach (Range col in selection.Columns)
                    colsNumbers.Add(col.Column);
                var mainForm = new MainForm { Target = colsNumbers };
                if (mainForm.ShowDialog() != DialogResult.OK)
                    return;
                UserSettings.Current.Target = mainForm.Target;
                var processStatusForm = new ProcessStatusForm(Thread.CurrentThread.CurrentUICulture);
                processStatusForm.ShowDialog();
                AddinManager.CurrentApplication.ScreenUpdating = true;
            }
            catch (Exception ex)
            {
                MessageBox.Show("Runtime error. " + ex.Message, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        public static void ChangeLanguage(string lang)
        {
            // The "RDE_" prefix is stripped, so "RDE_ru" becomes "ru", and it is compared
            // case-insensitively with the running UI language; picking the current language does
            // nothing.
            if (string.Compare(UserSettings.Current.ThreadCulture.TwoLetterISOLanguageName, lang.Replace("RDE_", ""), true) == 0)
                return;
            MessageBox.Show(Resources.DuplicatesFinder.LanguageChange, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            // Only Culture is changed and saved; ThreadCulture, which SetThreadCulture applies, is
            // left as it is.
            UserSettings.Current.Culture = CultureInfo.CreateSpecificCulture(lang.Replace("RDE_", ""));
            UserSettings.Current.Save();
        }

        public static void Register()
        {
            SetThreadCulture();
            // Registration is modal; afterwards the license is reloaded and IsRegistred becomes
            // true only for a Full license, so a Try license leaves it false.
            Registration registration = new Registration();
            registration.HelpClick += new EventHandler(AddinManager.registration_HelpClick);
            registration.ShowDialog();
            AddinManager.IsRegistred = MlLicenseManager.LoadLicense().LicenseType == LicenseType.Full;

            // The two UI updates sit in separate empty catches because either reference may be
            // null: registerBtn when no command bar was built, MainRibbon when no ribbon was
            // assigned.
            if (AddinManager.IsRegistred)
            {
                try { AddinManager.registerBtn.Visible = false; }
                catch { }
                try { AddinManager.MainRibbon.Invalidate(); }
                catch { }
            }
            // A form shown with ShowDialog isn't disposed on close, so it is disposed here once
            // the license check is done.
            registration.Dispose();
        }

        static void registration_HelpClick(object sender, EventArgs e)
        {
            RegistrationHelp();
        }

        public static void About()
        {
            SetThreadCulture();
            About about = new About();
            about.ShowDialog();
            about.Dispose();
        }

        /// <summary>
        /// Any help window started earlier is killed first, so at most one stays open. Help opens
        /// the .chm in hh.exe, and ShowHelp passes a page of it to hh.exe.
        /// </summary>
        public static void Help()
        {
            if (process != null && !process.HasExited)
                process.Kill();
            process = new Process();
            process.StartInfo.FileName = "hh.exe";
            process.StartInfo.Arguments = AddinManager.GetHelpFilePath();
            process.Start();
        }

        public static void RegistrationHelp()
        {
            AddinManager.ShowHelp("/Registration.htm");
        }

        private static void ShowHelp(string pageUrl)
        {
            // Shares the process field with Help, so a page request also closes any help window
            // opened before.
            if (process != null && !process.HasExited)
                process.Kill();
            process = new Process();
            process.StartInfo.FileName = "hh.exe";
            // For English the argument is "<add-in folder>\rde.en.chm::en/PelriRia/UI_main.htm".
            process.StartInfo.Arguments = AddinManager.GetHelpFilePath() + "::" + UserSettings.Current.ThreadCulture.TwoLetterISOLanguageName + "/PelriRia" + pageUrl;
            process.Start();
        }

        public static void MainModeHelp()
        {
            AddinManager.ShowHelp("/UI_main.htm");
        }

        public static void AdvancedModeHelp()
        {
            AddinManager.ShowHelp("/UI_adv.htm");
        }

        public static void Homepage()
        {
            // The resource URL is handed to explorer.exe, which opens it with the system's default
            // handler.
            Process.Start("explorer.exe", Resources.DuplicatesFinder.HomePageUrl);
        }

        public static void License()
        {
            AddinManager.ShowHelp("/License.htm");
        }

        public static string GetHelpFilePath()
        {
            // The help file follows the stored UI language: with "ru" it is rde.ru.chm in the
            // folder holding this assembly.
            return Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + "\\rde." + UserSettings.Current.ThreadCulture.TwoLetterISOLanguageName + ".chm";
        }

#endregion

        /// <summary>
        /// Checks run in order and stop at the first failure, each with its own message: an open
        /// workbook, a Range selection rather than another object, an enabled built-in control with
        /// Id 23, and exactly one area. The Areas check casts Selection to Range, so it must stay
        /// after the type check.
        /// </summary>
        private static bool ValidateSelection()
        {
            SetThreadCulture();
            try
            {
                if (AddinManager.CurrentApplication.Workbooks.Count == 0)
                {
                    MessageBox.Show(Resources.DuplicatesFinder.WorkbookMissing, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!(AddinManager.CurrentApplication.Selection is Range))
                {
                    MessageBox.Show(Resources.DuplicatesFinder.SelectionError, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (!AddinManager.CurrentApplication.CommandBars.FindControl(Office.MsoControlType.msoControlButton, 23, Type.Missing, Type.Missing).Enabled)
                {
                    MessageBox.Show(Resources.DuplicatesFinder.EditError, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
                if (((Range)AddinManager.CurrentApplication.Selection).Areas.Count != 1)
                {
                    MessageBox.Show(Resources.DuplicatesFinder.MultiSelectionError, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return false;
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Runtime error. " + ex.Message, "Remove Duplicates from Excel", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                // Any exception during the checks counts as invalid, after a runtime error
                // message.
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns the license to use, or null when none is usable. With no stored license
        /// FirstRunWizard runs; the for header reloads the license after each pass, and the wizard
        /// shows again only when the user changed language in it and there is still no license.
        /// </summary>
        public static MlLicense GetLicense()
        {
            MlLicense mlLicense = MlLicenseManager.LoadLicense();
            if (mlLicense == null)
            {
                for (bool languageChanged = true; languageChanged && mlLicense == null; mlLicense = MlLicenseManager.LoadLicense())
                {
                    var firstRunWizard = new FirstRunWizard();
                    firstRunWizard.HelpClick += new PelriRia.TabWizard.HelpRequestHandler(AddinManager.wiz_HelpClick);
                    firstRunWizard.ShowDialog();
                    languageChanged = firstRunWizard.languageChanged;
                    if (firstRunWizard.languageChanged)
                    {
                        // The language picked in the wizard is applied to both settings at once,
                        // so the next pass shows in that language.
                        UserSettings.Current.Culture = Thread.CurrentThread.CurrentUICulture;
                        UserSettings.Current.ThreadCulture = Thread.CurrentThread.CurrentUICulture;
                    }
                }
                // Whatever the wizard outcome, the current UI culture is saved as both Culture and
                // ThreadCulture.
                UserSettings.Current.Culture = Thread.CurrentThread.CurrentUICulture;
                UserSettings.Current.ThreadCulture = Thread.CurrentThread.CurrentUICulture;
            }
            else if (mlLicense.LicenseType == LicenseType.Try && (mlLicense.ActivityDays < 0 || mlLicense.ActivityDays > MlLicenseManager.TrialPeriod))
            {
                var endWizard = new PelriRia.TrialWizards.EndWizard();
                endWizard.SideImage = PelriRia.XlDuplicatesFinder.Properties.Resources.duplicates;
                endWizard.ShowDialog();
                mlLicense = MlLicenseManager.LoadLicense();
                // If the license is still Try after EndWizard, null is returned even though a Try
                // license exists.
                if (mlLicense.LicenseType == LicenseType.Try)
                    mlLicense = null;               
            }
            return mlLicense;
        }

        private static void wiz_HelpClick(object sender, EventArgs e)
        {
            Help();
        }

        public static void SetThreadCulture()
        {
            // Resource lookups and new forms on the calling thread use CurrentUICulture, so this
            // sets the language they appear in.
            Thread.CurrentThread.CurrentUICulture = UserSettings.Current.ThreadCulture;
        }




        /// <summary>
        /// Command bar click handlers; each only forwards to the matching public command.
        /// </summary>
        private static void processColumnBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ProcessColumns();
        }

        /// <summary>
        /// Handles the rows button by running ProcessRows.
        /// </summary>
        private static void DupRowsBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            ProcessRows();
        }

        private static void aboutBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            About();
        }


        private static void registerBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Register();
        }


        private static void languageButton_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            // The clicked button's Tag is passed on as the language code.
            ChangeLanguage(Ctrl.Tag);
        }

        private static void homepageBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Homepage();
        }

        private static void helpBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            Help();
        }

        private static void licenseBtn_Click(Office.CommandBarButton Ctrl, ref bool CancelDefault)
        {
            License();
        }
    }

}
