// Stand-in for Excel as the host program that loads the add-in, used because Excel can't run here.
// It does the host's part and no more: it opens a CSV file as a workbook on the Excel stand-in,
// creates the add-in by its type name, connects it, loads its ribbon (Excel 12 and later) or shows
// its command bar (Excel 2003), clicks the controls named on the command line, prints the sheet
// after each click and disconnects the add-in.
//
// ExcelHost [--version 16.0|11.0] [--select A1:D20[,F1:F5]] [--r1c1] [--no-workbook]
//           [--addin PATH] BOOK.csv [CONTROL ...]
// CONTROL is a ribbon control's id (12 and later) or a command bar control's Tag (11).
namespace ExcelHost
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Text;
    using System.Xml.Linq;
    using DuplicatesFinderShimLib;
    using Extensibility;
    using Microsoft.Office.Core;
    using Microsoft.Office.Interop.Excel;

    internal static class Program
    {
        private static Application app;
        private static object addin;
        private static XElement ribbon;

        [STAThread]
        private static int Main(string[] args)
        {
            // UTF-8 whatever the locale: where the user's locale is not generated, Mono's console
            // falls back to ASCII and the Russian labels would print as question marks.
            Console.OutputEncoding = new UTF8Encoding(false);
            var options = new Dictionary<string, string>();
            var rest = new List<string>();
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] == "--r1c1" || args[i] == "--no-workbook")
                    options[args[i]] = "";
                else if (args[i].StartsWith("--"))
                    options[args[i]] = args[++i];
                else
                    rest.Add(args[i]);
            }
            if (rest.Count == 0)
            {
                Console.Error.WriteLine("usage: ExcelHost [--version 16.0|11.0] [--select A1:D20] [--r1c1] [--no-workbook] [--addin PATH] BOOK.csv [CONTROL ...]");
                return 2;
            }

            app = new Application();
            string version;
            if (options.TryGetValue("--version", out version))
                app.Version = version;
            if (options.ContainsKey("--r1c1"))
                app.ReferenceStyle = XlReferenceStyle.xlR1C1;
            if (!options.ContainsKey("--no-workbook"))
                Open(rest[0], options.ContainsKey("--select") ? options["--select"] : "A1");
            rest.RemoveAt(0);

            string path;
            if (!options.TryGetValue("--addin", out path))
                path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PelriRia.XlDuplicatesFinder.dll");
            // The add-in's own dependencies are found in its folder, as Excel finds them.
            string folder = Path.GetDirectoryName(Path.GetFullPath(path));
            AppDomain.CurrentDomain.AssemblyResolve += (sender, e) =>
            {
                string file = Path.Combine(folder, new AssemblyName(e.Name).Name + ".dll");
                return File.Exists(file) ? Assembly.LoadFrom(file) : null;
            };
            addin = Assembly.LoadFrom(path).CreateInstance("PelriRia.XlDuplicatesFinder.Connect");
            var connect = (IDTExtensibility2)addin;
            Array custom = new object[0];
            Console.WriteLine("[host] Excel " + app.Version + ": connecting " + addin.GetType().FullName);
            // Real Excel passes ext_cm_AfterStartup only for an add-in loaded after startup, and
            // then it does not call OnStartupComplete; this host passes that mode and still calls
            // OnStartupComplete next.
            Guard("OnConnection", () => connect.OnConnection(app, ext_ConnectMode.ext_cm_AfterStartup, null, ref custom));
            Guard("OnStartupComplete", () => connect.OnStartupComplete(ref custom));

            if (Major() >= 12)
                LoadRibbon();
            else
                ListCommandBars();

            foreach (string control in rest)
            {
                Console.WriteLine("[host] click " + control);
                Click(control);
                PrintSheet();
            }

            Console.WriteLine("[host] shutting down");
            Guard("OnBeginShutdown", () => connect.OnBeginShutdown(ref custom));
            Guard("OnDisconnection", () => connect.OnDisconnection(ext_DisconnectMode.ext_dm_HostShutdown, ref custom));
            if (Major() < 12)
                ListCommandBars();
            return 0;
        }

        private static int Major()
        {
            return int.Parse(app.Version.Split('.')[0], CultureInfo.InvariantCulture);
        }

        /// <summary>Reads the CSV into a new workbook's sheet (a field starting with = is a formula) and selects the range.</summary>
        private static void Open(string file, string selection)
        {
            var sheet = (Worksheet)app.Workbooks.Add().ActiveSheet;
            string[] lines = File.ReadAllLines(file);
            for (int row = 0; row < lines.Length; row++)
            {
                List<string> fields = SplitCsv(lines[row]);
                for (int column = 0; column < fields.Count; column++)
                    if (fields[column] != "")
                        ((Range)sheet.Cells[row + 1, column + 1]).Formula = fields[column];
            }
            Range selected = null;
            foreach (string area in selection.Split(','))
                selected = selected == null ? sheet.get_Range(area) : app.Union(selected, sheet.get_Range(area));
            selected.Select();
        }

        private static List<string> SplitCsv(string line)
        {
            var fields = new List<string>();
            var field = new System.Text.StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char c = line[i];
                if (quoted && c == '"' && i + 1 < line.Length && line[i + 1] == '"')
                    field.Append(line[++i]);
                else if (c == '"')
                    quoted = !quoted;
                else if (c == ',' && !quoted)
                {
                    fields.Add(field.ToString());
                    field.Clear();
                }
                else
                    field.Append(c);
            }
            fields.Add(field.ToString());
            return fields;
        }

        /// <summary>As Excel does after connecting: asks for the ribbon XML, calls onLoad and lists the controls.</summary>
        private static void LoadRibbon()
        {
            string xml = null;
            Guard("GetCustomUI", () => xml = ((IRibbonExtensibility)addin).GetCustomUI("Microsoft.Excel.Workbook"));
            if (string.IsNullOrEmpty(xml))
            {
                Console.WriteLine("[ribbon] (none)");
                return;
            }
            ribbon = XElement.Parse(xml);
            string onLoad = (string)ribbon.Attribute("onLoad");
            if (onLoad != null)
                Callback(onLoad, new RibbonUI());
            foreach (XElement e in ribbon.Descendants().Where(d => d.Attribute("id") != null || d.Attribute("idQ") != null))
            {
                string image = (string)e.Attribute("getImage") == null ? "" : Callback((string)e.Attribute("getImage"), new RibbonControl(e)) == null ? " (no image)" : " (image)";
                Console.WriteLine("[ribbon] " + new string(' ', 2 * (e.Ancestors().Count() - 3)) + e.Name.LocalName + " " + ((string)e.Attribute("id") ?? (string)e.Attribute("idQ"))
                    + " \"" + (string)e.Attribute("label") + "\"" + (Visible(e) ? "" : " (hidden)") + image);
            }
        }

        private static bool Visible(XElement e)
        {
            string getVisible = (string)e.Attribute("getVisible");
            return getVisible == null ? (string)e.Attribute("visible") != "false" : true.Equals(Callback(getVisible, new RibbonControl(e)));
        }

        /// <summary>Calls a ribbon callback by name, as Excel does; an error there is printed and counts as no result.</summary>
        private static object Callback(string name, object argument)
        {
            object result = null;
            Guard(name, () => result = addin.GetType().InvokeMember(name, BindingFlags.InvokeMethod | BindingFlags.Public | BindingFlags.Instance, null, addin, new[] { argument }));
            return result;
        }

        private static void Guard(string what, System.Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException ? e.InnerException : e;
                Console.WriteLine("[host] " + what + " failed: " + inner.GetType().Name + ": " + inner.Message);
            }
        }

        private static void Click(string control)
        {
            if (Major() >= 12)
            {
                // Only the id attribute is matched, so a control declared with idQ can't be
                // clicked here, while Excel runs the onAction of such a control too.
                XElement e = ribbon == null ? null : ribbon.Descendants().FirstOrDefault(d => (string)d.Attribute("id") == control);
                if (e == null || e.Attribute("onAction") == null || !Visible(e))
                    Console.WriteLine("[host] no visible ribbon button " + control);
                else
                    Callback((string)e.Attribute("onAction"), new RibbonControl(e));
                return;
            }
            CommandBarControl found = app.CommandBars.FindControl(Type.Missing, Type.Missing, control, Type.Missing);
            if (found == null)
                Console.WriteLine("[host] no command bar control with tag " + control);
            else
                Guard(control, found.Execute);
        }

        private static void ListCommandBars()
        {
            foreach (CommandBar bar in app.CommandBars)
            {
                Console.WriteLine("[bar] " + bar.Name + (bar.Visible ? "" : " (hidden)") + " position " + bar.Position + " top " + bar.Top + " left " + bar.Left + " row " + bar.RowIndex);
                ListControls(bar.Controls, "  ");
            }
        }

        private static void ListControls(CommandBarControls controls, string indent)
        {
            foreach (CommandBarControl control in controls)
            {
                Console.WriteLine("[bar] " + indent + control.Caption + " [" + control.Tag + "]" + (control.Visible ? "" : " (hidden)"));
                if (control is CommandBarPopup)
                    ListControls(((CommandBarPopup)control).Controls, indent + "  ");
            }
        }

        /// <summary>The used range's texts row by row, hidden rows and columns, and the formats that differ from a blank cell's.</summary>
        private static void PrintSheet()
        {
            if (app.Workbooks.Count == 0)
            {
                Console.WriteLine("[sheet] (no workbook)");
                return;
            }
            var sheet = (Worksheet)app.ActiveWorkbook.ActiveSheet;
            Range used = sheet.UsedRange;
            int bottom = used.Row + used.Rows.Count - 1, right = used.Column + used.Columns.Count - 1;
            var selection = app.Selection as Range;
            Console.WriteLine("[sheet] used " + used.Address() + ", selection " + (selection == null ? "(none)" : selection.Address()));
            var blank = (Range)sheet.Cells[sheet.Cells.Rows.Count, sheet.Cells.Columns.Count];
            var hiddenRows = new List<int>();
            var hiddenColumns = new List<string>();
            var formats = new List<string>();
            for (int row = 1; row <= bottom; row++)
            {
                var texts = new List<string>();
                for (int column = 1; column <= right; column++)
                {
                    var cell = (Range)sheet.Cells[row, column];
                    texts.Add(cell.Text);
                    string changed = Format(cell, blank);
                    if (changed != "")
                        formats.Add(cell.Address(false, false) + changed);
                }
                if (Convert.ToDouble(((Range)sheet.Cells[row, 1]).EntireRow.RowHeight) == 0)
                    hiddenRows.Add(row);
                Console.WriteLine("[sheet] " + row + "\t" + string.Join("\t", texts));
            }
            for (int column = 1; column <= right; column++)
                if (Convert.ToDouble(((Range)sheet.Cells[1, column]).EntireColumn.ColumnWidth) == 0)
                    hiddenColumns.Add(((Range)sheet.Cells[1, column]).Address(false, false).TrimEnd('1'));
            Console.WriteLine("[sheet] hidden rows: " + (hiddenRows.Count == 0 ? "none" : string.Join(", ", hiddenRows)) + "; hidden columns: " + (hiddenColumns.Count == 0 ? "none" : string.Join(", ", hiddenColumns)));
            foreach (string format in formats)
                Console.WriteLine("[sheet] format " + format);
        }

        private static string Format(Range cell, Range blank)
        {
            var values = new Dictionary<string, Func<Range, object>>
            {
                { "Font.Name", r => r.Font.Name }, { "Font.Size", r => r.Font.Size }, { "Font.Bold", r => r.Font.Bold },
                { "Font.Italic", r => r.Font.Italic }, { "Font.Underline", r => r.Font.Underline },
                { "Font.Strikethrough", r => r.Font.Strikethrough }, { "Font.Color", r => r.Font.Color }, { "Interior.Color", r => r.Interior.Color },
            };
            string changed = "";
            foreach (var value in values)
            {
                string now = Convert.ToString(value.Value(cell), CultureInfo.InvariantCulture);
                if (now != Convert.ToString(value.Value(blank), CultureInfo.InvariantCulture))
                    changed += " " + value.Key + "=" + now;
            }
            return changed;
        }

        /// <summary>The ribbon object given to onLoad; Invalidate makes the host read getVisible again.</summary>
        private class RibbonUI : IRibbonUI
        {
            /// <summary>
            /// Office's Invalidate makes the host call the callbacks of all the add-in's controls
            /// again the next time they are shown; this one reads only getVisible, at once, and
            /// prints the result.
            /// </summary>
            public void Invalidate()
            {
                foreach (XElement e in ribbon.Descendants().Where(d => d.Attribute("getVisible") != null))
                    Console.WriteLine("[ribbon] invalidated: " + (string)e.Attribute("id") + (Visible(e) ? " visible" : " hidden"));
            }

            /// <summary>
            /// Office's InvalidateControl refreshes only the control with the given id; here the id
            /// is ignored, and every control with getVisible is read again, as Invalidate does.
            /// </summary>
            public void InvalidateControl(string ControlID)
            {
                Invalidate();
            }
        }

        private class RibbonControl : IRibbonControl
        {
            private readonly XElement element;

            public RibbonControl(XElement element)
            {
                this.element = element;
            }

            public string Id { get { return (string)element.Attribute("id"); } }
            public string Tag { get { return (string)element.Attribute("tag") ?? ""; } }
        }
    }
}
