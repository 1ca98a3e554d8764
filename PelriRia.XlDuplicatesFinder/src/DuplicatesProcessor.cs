/*
 * Finds repeated rows or columns in the active Excel sheet and applies the user's chosen action to
 * them. PreProcessSelection first narrows or widens the selection against the sheet's used range,
 * and may ask the user through a dialog. GetDuplicatesList then builds a key for each row or
 * column of that range and collects every later line whose key was already seen. ApplyAction
 * deletes, clears, hides or restyles those lines. All three read the shared UserSettings.Current,
 * so ProcessingType must not change between the calls, and the last two report progress and check
 * for cancellation through a ProcessStatusForm.
 */
namespace PelriRia.XlDuplicatesFinder {
    using System;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;
    using PelriRia.XlDuplicatesFinder.Resources;
    using System.Collections.Generic;

    public class DuplicatesProcessor {
        /// <summary>
        /// Returns the range to search, or null when the user cancels the expand dialog. A null
        /// intersection, such as a selection lying wholly outside the used range, falls back to the
        /// whole used range.
        /// </summary>
        public static Excel.Range PreProcessSelection(Excel.Application CurrentApplication) {
            UserSettings settings = UserSettings.Current;
            Excel.Range usedRange = ((Excel._Worksheet)CurrentApplication.ActiveWorkbook.ActiveSheet).UsedRange;
            Excel.Range range = ExcelHelper.Intersect(CurrentApplication, (Excel.Range)CurrentApplication.Selection, usedRange);
            if (range == null) {
                range = usedRange;
            }
            // One cell gives nothing to compare against, so it is replaced by the used range.
            if (range.Cells.Count == 1) {
                range = usedRange;
            }
            // Selecting the range shows the user which cells will be searched before any dialog
            // appears.
            range.Select();
            Excel.Range prepared = null;
            switch (settings.ProcessingType) {
                case Processing.Row:
                    prepared = PreProcessRows(CurrentApplication, range);
                    break;

                case Processing.Column:
                    prepared = PreProcessColumns(CurrentApplication, range);
                    break;

                // Any other processing type is rejected instead of returning an unprepared range.
                default:
                    throw new ArgumentException();
            }
            return prepared;
        }

        /// <summary>
        /// Rows are compared across their columns, so a selection narrower than the used range on
        /// either side triggers the dialog. In bounds and usedBounds, [0,*] holds (first row, first
        /// column) and [1,*] holds (last row, last column). Example: selection B2:C5 in used range
        /// A1:E10 gives {{2,2},{5,3}} and {{1,1},{10,5}}; column 2 &gt; 1, so the dialog is shown,
        /// and Expand returns A2:E5. Any result other than Cancel or Expand keeps the selection as
        /// it is.
        /// </summary>
        private static Excel.Range PreProcessRows(Excel.Application CurrentApplication, Excel.Range intersect) {
            Excel.Range usedRange = ((Excel._Worksheet)CurrentApplication.ActiveWorkbook.ActiveSheet).UsedRange;
            Excel._Worksheet worksheet = (Excel._Worksheet)CurrentApplication.ActiveWorkbook.ActiveSheet;
            int[,] bounds = new int[,] { { intersect.Row, intersect.Column }, { (intersect.Row + intersect.Rows.Count) - 1, (intersect.Column + intersect.Columns.Count) - 1 } };
            int[,] usedBounds = new int[,] { { usedRange.Row, usedRange.Column }, { (usedRange.Row + usedRange.Rows.Count) - 1, (usedRange.Column + usedRange.Columns.Count) - 1 } };
            if ((bounds[0, 1] > usedBounds[0, 1]) || (bounds[1, 1] < usedBounds[1, 1])) {
                PreProcessForm form = new PreProcessForm();
                form.ShowDialog();
                if (form.DialogResult == DialogResult.Cancel) {
                    return null;
                }
                if (form.PreProcessingType == PreProcessing.Expand) {
                    Excel.Range first = (Excel.Range)worksheet.Cells[bounds[0, 0], usedBounds[0, 1]];
                    Excel.Range last = (Excel.Range)worksheet.Cells[bounds[1, 0], usedBounds[1, 1]];
                    return worksheet.get_Range(first, last);
                }
            }
            return intersect;
        }

        /// <summary>
        /// Mirror of PreProcessRows with rows and columns swapped: the row span is checked, and
        /// Expand keeps the selected columns while stretching them to the used range's first and
        /// last rows. Example: B2:C5 in A1:E10 becomes B1:C10.
        /// </summary>
        private static Excel.Range PreProcessColumns(Excel.Application CurrentApplication, Excel.Range intersect) {
            Excel.Range usedRange = ((Excel._Worksheet)CurrentApplication.ActiveWorkbook.ActiveSheet).UsedRange;
            Excel._Worksheet worksheet = (Excel._Worksheet)CurrentApplication.ActiveWorkbook.ActiveSheet;
            int[,] bounds = new int[,] { { intersect.Row, intersect.Column }, { (intersect.Row + intersect.Rows.Count) - 1, (intersect.Column + intersect.Columns.Count) - 1 } };
            int[,] usedBounds = new int[,] { { usedRange.Row, usedRange.Column }, { (usedRange.Row + usedRange.Rows.Count) - 1, (usedRange.Column + usedRange.Columns.Count) - 1 } };
            if ((bounds[0, 0] > usedBounds[0, 0]) || (bounds[1, 0] < usedBounds[1, 0])) {
                PreProcessForm form = new PreProcessForm();
                form.ShowDialog();
                if (form.DialogResult == DialogResult.Cancel) {
                    return null;
                }
                if (form.PreProcessingType == PreProcessing.Expand) {
                    Excel.Range first = (Excel.Range)worksheet.Cells[usedBounds[0, 0], bounds[0, 1]];
                    Excel.Range last = (Excel.Range)worksheet.Cells[usedBounds[1, 0], bounds[1, 1]];
                    return worksheet.get_Range(first, last);
                }
            }
            return intersect;
        }

        /// <summary>
        /// Two paths share the same actions: when AddinManager.IsRegistred is true every item is
        /// processed; otherwise at most 10 rows or 5 columns are, followed by a notice. In both
        /// paths, ProgressForm.OnProcessDuplicateItem returning true stops the loop at once.
        /// </summary>
        public static void ApplyAction(List<Excel.Range> duplicates, ProcessStatusForm ProgressForm) {
            UserSettings settings = UserSettings.Current;
            // Screen updating is turned off so the sheet does not redraw after each item, and turned
            // back on however the loop ends.
            AddinManager.CurrentApplication.ScreenUpdating = false;
            if (AddinManager.IsRegistred) {
                foreach (Excel.Range duplicate in duplicates) {
                    // DoEvents lets the progress form repaint and handle user input while this
                    // loop runs on the UI thread.
                    Application.DoEvents();
                    if (ProgressForm.OnProcessDuplicateItem()) {
                        AddinManager.CurrentApplication.ScreenUpdating = true;
                        return;
                    }
                    switch (settings.Action) {
                        // This path removes the whole sheet row or column that holds the
                        // duplicate, whereas the limited path below deletes only the duplicate
                        // range itself and shifts the neighbouring cells.
                        case Action.Delete:
                            if (settings.ProcessingType == Processing.Column) {
                                duplicate.Columns.EntireColumn.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                            }
                            else {
                                duplicate.Rows.EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                            }
                            // A continue inside the switch moves straight to the next duplicate;
                            // an action that no case matches leaves the item untouched.
                            continue;

                        case Action.Clear:
                            duplicate.Clear();
                            continue;

                        // Zero width or height hides the line without removing its data.
                        case Action.Hide:
                            if (settings.ProcessingType == Processing.Column) {
                                duplicate.ColumnWidth = 0;
                            }
                            else {
                                duplicate.RowHeight = 0;
                            }
                            continue;

                        // Each part of the style is applied only when its Use flag is set, so
                        // font, font colour and fill change independently. ToOle converts the .NET
                        // colour to the integer colour value Excel expects.
                        case Action.ChangeStyle:
                            if (settings.UseFontColor) {
                                duplicate.Font.Color = System.Drawing.ColorTranslator.ToOle(settings.FontColor);
                            }
                            if (settings.UseFont) {
                                duplicate.Font.Bold = settings.Font.Bold;
                                duplicate.Font.Size = settings.Font.Size;
                                duplicate.Font.Italic = settings.Font.Italic;
                                duplicate.Font.Name = settings.Font.Name;
                                duplicate.Font.Underline = settings.Font.Underline;
                                duplicate.Font.Strikethrough = settings.Font.Strikeout;
                            }
                            if (settings.UseColor) {
                                duplicate.Interior.Color = System.Drawing.ColorTranslator.ToOle(settings.CellBackColor);
                            }
                            continue;
                    }
                }
                AddinManager.CurrentApplication.ScreenUpdating = true;
                return;
            }
            // limit counts the items still allowed. It falls by one for each item, whether or not
            // the switch matched, and the loop stops when it reaches zero. Example: with 12
            // duplicate rows, the first 10 in the list are handled and 2 are left.
            int limit = 0;
            if (settings.ProcessingType == Processing.Row) {
                limit = 10;
            }
            else {
                limit = 5;
            }
            foreach (Excel.Range duplicate in duplicates) {
                if (limit == 0) {
                    break;
                }
                Application.DoEvents();
                if (ProgressForm.OnProcessDuplicateItem()) {
                    AddinManager.CurrentApplication.ScreenUpdating = true;
                    return;
                }
                switch (settings.Action) {
                    case Action.Delete:
                        if (settings.ProcessingType == Processing.Column) {
                            duplicate.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                        }
                        else {
                            duplicate.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                        }
                        break;

                    case Action.Clear:
                        duplicate.Clear();
                        break;

                    case Action.Hide:
                        if (settings.ProcessingType == Processing.Column) {
                            duplicate.ColumnWidth = 0;
                        }
                        else {
                            duplicate.RowHeight = 0;
                        }
                        break;

                    case Action.ChangeStyle:
                        if (settings.UseFontColor) {
                            duplicate.Font.Color = System.Drawing.ColorTranslator.ToOle(settings.FontColor);
                        }
                        if (settings.UseFont) {
                            duplicate.Font.Bold = settings.Font.Bold;
                            duplicate.Font.Size = settings.Font.Size;
                            duplicate.Font.Italic = settings.Font.Italic;
                            duplicate.Font.Name = settings.Font.Name;
                            duplicate.Font.Underline = settings.Font.Underline;
                            duplicate.Font.Strikethrough = settings.Font.Strikeout;
                        }
                        if (settings.UseColor) {
                            duplicate.Interior.Color = System.Drawing.ColorTranslator.ToOle(settings.CellBackColor);
                        }
                        break;
                }
                limit--;
            }
            // The notice is shown whenever this loop ends without cancellation, even when the list
            // held fewer items than the limit.
            AddinManager.CurrentApplication.ScreenUpdating = true;
            if (settings.ProcessingType == Processing.Row) {
                MessageBox.Show(PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.TrialLimitationRow, "Remove Duplicates from Excel");
            }
            else {
                MessageBox.Show(PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.TrialLimitationColumns, "Remove Duplicates from Excel");
            }
        }

        /// <summary>
        /// Returns the lines of selection whose key matches an earlier line's key, leaving each
        /// first occurrence out; ApplyAction acts on these ranges. availableRange, settings.Compare
        /// and settings.IgnoreCase go unchanged to the ExcelHelper hash methods. Cancelling through
        /// ProgressForm returns an empty list, so nothing is acted on.
        /// </summary>
        public static List<Excel.Range> GetDuplicatesList(Excel.Range selection, List<int> availableRange, ProcessStatusForm ProgressForm) {
            UserSettings settings = UserSettings.Current;
            Excel.Range lines = (settings.ProcessingType == Processing.Row) ? selection.Rows : selection.Columns;
            bool skipHeader = settings.HasHeader;
            // Maps each key to the row or column number of its first occurrence; only the keys are
            // used here.
            Dictionary<string, int> keys = new Dictionary<string, int>();
            List<Excel.Range> duplicates = new List<Excel.Range>();
            // The total counts every line, including a skipped header.
            ProgressForm.SetTotal(lines.Count);
            foreach (Excel.Range line in lines) {
                Application.DoEvents();
                if (ProgressForm.OnProcessItem()) {
                    return new List<Excel.Range>();
                }
                // Only the first line is skipped, and it is never hashed, so a later line equal to
                // the header is not flagged.
                if (skipHeader) {
                    skipHeader = false;
                }
                else {
                    try {
                        if (settings.ProcessingType == Processing.Row) {
                            // The key holds the compared cells themselves, so only rows whose
                            // compared cells are equal share it.
                            keys.Add(ExcelHelper.ComputeRowHash(line, availableRange, settings.Compare, settings.IgnoreCase), line.Row);
                        }
                        else {
                            keys.Add(ExcelHelper.ComputeColumnHash(line, availableRange, settings.Compare, settings.IgnoreCase), line.Column);
                        }
                    }
                    catch (ArgumentException) {
                        // Dictionary.Add throws ArgumentException when the key already exists, and
                        // that is how a repeat is detected. Example: keys a, b, a, a flag only the
                        // third and fourth lines.
                        ProgressForm.OnFindDuplicate();
                        duplicates.Add(line);
                    }
                }
            }
            return duplicates;
        }
    }
}
