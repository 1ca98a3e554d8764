namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.Windows.Forms;
    using Xunit;
    using Excel = Microsoft.Office.Interop.Excel;

    // The add-in keeps its state in statics (UserSettings.Current, AddinManager), so tests run one at a time.
    [CollectionDefinition("add-in", DisableParallelization = true)]
    public class AddinCollection
    {
    }

    /// <summary>
    /// Puts the add-in back as at a first start: settings in a folder of this test run, no trial or
    /// registration in the user's registry, nothing connected, English.
    /// </summary>
    internal static class Addin
    {
        public const string ProductKey = @"Software\PelriRiaRemoveDuplicatesFromExcel";

        public static void Reset()
        {
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "rde-tests-" + System.Diagnostics.Process.GetCurrentProcess().Id));
            Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(ProductKey, false);
            typeof(UserSettings).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
            if (System.IO.File.Exists(UserSettings.SettingsFile))
                System.IO.File.Delete(UserSettings.SettingsFile);
            AddinManager.IsRegistred = false;
            AddinManager.IsConnected = false;
            System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-US");
        }

        /// <summary>As the next start of Excel: the settings are read again from their file.</summary>
        public static void NextStart()
        {
            typeof(UserSettings).GetField("_current", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
        }

        /// <summary>The licence manager as Connect sets it up.</summary>
        public static void InitLicence()
        {
            PelriRia.Licensing.MlLicenseManager.Init(new PelriRia.Licensing.DefaultLicenseProvider("Remove Duplicates from Excel", "PelriRiaRemoveDuplicatesFromExcel",
                Guid.Empty, Guid.Empty, "1.0", 20, Resources.DuplicatesFinder.Keys, new DateTime(2017, 12, 11), Resources.DuplicatesFinder.ProductUrl, Resources.DuplicatesFinder.PurchaseUrl));
        }
    }

    /// <summary>
    /// A workbook on the Excel stand-in, filled from comma-separated rows, and its rows read back.
    /// </summary>
    internal static class Sheet
    {
        public static Excel.Application Open(params string[] rows)
        {
            var app = new Excel.Application();
            var sheet = (Excel.Worksheet)app.Workbooks.Add().ActiveSheet;
            string[][] cells = rows.Select(r => r.Split(',')).ToArray();
            var values = new object[rows.Length, cells.Max(r => r.Length)];
            for (int r = 0; r < cells.Length; r++)
                for (int c = 0; c < cells[r].Length; c++)
                    values[r, c] = cells[r][c];
            sheet.get_Range(sheet.Cells[1, 1], sheet.Cells[rows.Length, values.GetLength(1)]).Formula = values;
            ((Excel.Range)sheet.Cells[1, 1]).Select();
            return app;
        }

        public static Excel.Worksheet Active(Excel.Application app)
        {
            return (Excel.Worksheet)app.ActiveWorkbook.ActiveSheet;
        }

        /// <summary>The used range's rows, each as its cells' text joined by commas.</summary>
        public static string[] Rows(Excel.Application app)
        {
            return Active(app).UsedRange.Rows.Cast<Excel.Range>()
                .Select(row => string.Join(",", row.Cells.Cast<Excel.Range>().Select(cell => cell.Text)))
                .ToArray();
        }
    }

    /// <summary>
    /// Answers the modal dialogs (message boxes included) that open while a call runs, from a WinForms
    /// timer: each answer in turn is tried on the newest visible form it has not answered yet, on every
    /// tick, until it returns true.
    /// </summary>
    internal static class Dialogs
    {
        public static List<string> Run(System.Action call, params Func<Form, bool>[] answers)
        {
            var seen = new List<string>();
            var answered = new HashSet<Form>();
            int next = 0;
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                Form form = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Visible && !answered.Contains(f));
                if (form == null || next >= answers.Length || !answers[next](form))
                    return;
                seen.Add(Text(form));
                answered.Add(form);
                next++;
            };
            timer.Start();
            try
            {
                call();
            }
            finally
            {
                timer.Stop();
            }
            Assert.Equal(answers.Length, next);
            return seen;
        }

        /// <summary>Clicks the control with this name, or closes a message box with OK.</summary>
        public static Func<Form, bool> Click(string name)
        {
            return form =>
            {
                Control control = form.Controls.Find(name, true).FirstOrDefault();
                if (control == null || !control.Enabled)
                    return false;
                ((IButtonControl)control).PerformClick();
                return true;
            };
        }

        /// <summary>Closes a message box (or any form) as its OK button would.</summary>
        public static bool Ok(Form form)
        {
            form.DialogResult = DialogResult.OK;
            return true;
        }

        /// <summary>The form's caption and the texts it holds (a message box's text is a field of its own).</summary>
        public static string Text(Form form)
        {
            IEnumerable<string> fields = form.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic)
                .Where(f => f.FieldType == typeof(string)).Select(f => (string)f.GetValue(form));
            return string.Join("|", new[] { form.Text }.Concat(fields).Where(t => !string.IsNullOrEmpty(t)));
        }

        /// <summary>
        /// Runs the steps after the timer's tick, so that the message boxes they open are answered
        /// by the answers that follow.
        /// </summary>
        public static Func<Form, bool> Later(Action<Form> steps)
        {
            return form =>
            {
                form.BeginInvoke((System.Action)(() => steps(form)));
                return true;
            };
        }

        /// <summary>The control a form keeps in the field of this name (for controls without a Name).</summary>
        public static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>The texts of the forms that opened while the call ran, each closed with OK.</summary>
        public static List<string> Shown(System.Action call)
        {
            var seen = new List<string>();
            var timer = new Timer { Interval = 100 };
            timer.Tick += (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Visible && f.Modal).ToList())
                {
                    seen.Add(Text(form));
                    Ok(form);
                }
            };
            timer.Start();
            try
            {
                call();
            }
            finally
            {
                timer.Stop();
            }
            return seen;
        }
    }
}
