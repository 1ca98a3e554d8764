namespace PelriRia.XlDuplicatesFinder {
    using System;
    using System.Windows.Forms;
    using Excel = Microsoft.Office.Interop.Excel;
    using PelriRia.XlDuplicatesFinder.Resources;
    using System.Collections.Generic;

    /// <summary>
    /// Finds duplicate rows or columns in the active sheet and applies the chosen action to them.
    /// </summary>
    public class DuplicatesProcessor {
        /// <summary>
        /// Picks the range to work on: the selection clipped to the used range. If they do not
        /// overlap, or only one cell is selected, the whole used range is used instead. Returns
        /// null when the user cancels the prompt.
        /// </summary>
        public static Excel.Range PreProcessSelection(Excel.Application CurrentApplication) {
            UserSettings settings = UserSettings.Current;
            Excel.Range usedRange = ((Excel._Worksheet)((Excel._Workbook)CurrentApplication.ActiveWorkbook).ActiveSheet).UsedRange;
            Excel.Range range = ExcelHelper.Intersect(CurrentApplication, (Excel.Range)CurrentApplication.Selection, usedRange);
            if (range == null) {
                range = usedRange;
            }
            if (range.Cells.Count == 1) {
                range = usedRange;
            }
            // Selecting the range shows the user which cells will be processed.
            range.Select();
            Excel.Range range2 = null;
            switch (settings.ProcessingType) {
                case Processing.Row:
                    range2 = PreProcessRows(CurrentApplication, range);
                    break;

                case Processing.Column:
                    range2 = PreProcessColumns(CurrentApplication, range);
                    break;

                default:
                    // Only Row and Column processing are handled. Any other value is rejected.
                    throw new ArgumentException();
            }
            return range2;
        }

        private static Excel.Range PreProcessRows(Excel.Application CurrentApplication, Excel.Range intersect) {
            Excel.Range usedRange = ((Excel._Worksheet)((Excel._Workbook)CurrentApplication.ActiveWorkbook).ActiveSheet).UsedRange;
            Excel._Worksheet worksheet = (Excel._Worksheet)((Excel._Workbook)CurrentApplication.ActiveWorkbook).ActiveSheet;
            // Each array holds [first row, first column] and [last row, last column]. For example,
            // a range starting at B3 with 4 rows and 2 columns gives {{3,2},{6,3}}.
            int[,] numArray = new int[,] { { intersect.Row, intersect.Column }, { (intersect.Row + intersect.Rows.Count) - 1, (intersect.Column + intersect.Columns.Count) - 1 } };
            int[,] numArray2 = new int[,] { { usedRange.Row, usedRange.Column }, { (usedRange.Row + usedRange.Rows.Count) - 1, (usedRange.Column + usedRange.Columns.Count) - 1 } };
            // Rows are compared across their columns. If the range does not cover every used
            // column, the user is asked whether to widen it.
            if ((numArray[0, 1] > numArray2[0, 1]) || (numArray[1, 1] < numArray2[1, 1])) {
                PreProcessForm form = new PreProcessForm();
                form.ShowDialog();
                if (form.DialogResult == DialogResult.Cancel) {
                    return null;
                }
                if (form.PreProcessingType == PreProcessing.Expand) {
                    // Keeps the chosen rows but stretches them across all used columns.
                    Excel.Range cell = (Excel.Range)worksheet.Cells[numArray[0, 0], numArray2[0, 1]];
                    Excel.Range range3 = (Excel.Range)worksheet.Cells[numArray[1, 0], numArray2[1, 1]];
                    return worksheet.get_Range(cell, range3);
                }
            }
            return intersect;
        }

        private static Excel.Range PreProcessColumns(Excel.Application CurrentApplication, Excel.Range intersect) {
            Excel.Range usedRange = ((Excel._Worksheet)((Excel._Workbook)CurrentApplication.ActiveWorkbook).ActiveSheet).UsedRange;
            Excel._Worksheet worksheet = (Excel._Worksheet)((Excel._Workbook)CurrentApplication.ActiveWorkbook).ActiveSheet;
            int[,] numArray = new int[,] { { intersect.Row, intersect.Column }, { (intersect.Row + intersect.Rows.Count) - 1, (intersect.Column + intersect.Columns.Count) - 1 } };
            int[,] numArray2 = new int[,] { { usedRange.Row, usedRange.Column }, { (usedRange.Row + usedRange.Rows.Count) - 1, (usedRange.Column + usedRange.Columns.Count) - 1 } };
            // Columns are compared down their rows. If the range does not cover every used row,
            // the user is asked whether to widen it.
            if ((numArray[0, 0] > numArray2[0, 0]) || (numArray[1, 0] < numArray2[1, 0])) {
                PreProcessForm form = new PreProcessForm();
                form.ShowDialog();
                if (form.DialogResult == DialogResult.Cancel) {
                    return null;
                }
                if (form.PreProcessingType == PreProcessing.Expand) {
                    // Keeps the chosen columns but stretches them down all used rows.
                    Excel.Range cell = (Excel.Range)worksheet.Cells[numArray2[0, 0], numArray[0, 1]];
                    Excel.Range range3 = (Excel.Range)worksheet.Cells[numArray2[1, 0], numArray[1, 1]];
                    return worksheet.get_Range(cell, range3);
                }
            }
            return intersect;
        }

        /// <summary>
        /// Applies the chosen action to each duplicate, in list order. If the progress form reports
        /// a stop, the loop ends early.
        /// </summary>
        public static void ApplyAction(List<Excel.Range> range, ProcessStatusForm ProgressForm) {
            UserSettings settings = UserSettings.Current;
            // Screen updating is turned off so the sheet does not redraw after each item, and turned
            // back on however the loop ends.
            AddinManager.CurrentApplication.ScreenUpdating = false;
            if (AddinManager.IsRegistred) {
                foreach (Excel.Range range3 in range) {
                    // Lets the progress form repaint and take a cancel click during the loop.
                    Application.DoEvents();
                    if (ProgressForm.OnProcessDuplicateItem()) {
                        AddinManager.CurrentApplication.ScreenUpdating = true;
                        return;
                    }
                    switch (settings.Action) {
                        case Action.Delete:
                            if (settings.ProcessingType == Processing.Column) {
                                range3.Columns.EntireColumn.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                            }
                            else {
                                range3.Rows.EntireRow.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                            }
                            continue;

                        case Action.Clear:
                            range3.Clear();
                            continue;

                        case Action.Hide:
                            if (settings.ProcessingType == Processing.Column) {
                                // A width or height of 0 hides the column or row without deleting
                                // its data.
                                range3.ColumnWidth = 0;
                            }
                            else {
                                range3.RowHeight = 0;
                            }
                            continue;

                        case Action.ChangeStyle:
                            if (settings.UseFontColor) {
                                // Excel expects an OLE colour value, not a System.Drawing.Color.
                                range3.Font.Color = System.Drawing.ColorTranslator.ToOle(settings.FontColor);
                            }
                            if (settings.UseFont) {
                                range3.Font.Bold = settings.Font.Bold;
                                range3.Font.Size = settings.Font.Size;
                                range3.Font.Italic = settings.Font.Italic;
                                range3.Font.Name = settings.Font.Name;
                                range3.Font.Underline = settings.Font.Underline;
                                range3.Font.Strikethrough = settings.Font.Strikeout;
                            }
                            if (settings.UseColor) {
                                int color = System.Drawing.ColorTranslator.ToOle(settings.CellBackColor);
                                range3.Interior.Color = color;
                            }
                            continue;
                    }
                }
                AddinManager.CurrentApplication.ScreenUpdating = true;
                return;
            }
            // Without registration, only the first 10 rows or 5 columns are processed. A message
            // then tells the user about the limit.
            int num2 = 0;
            if (settings.ProcessingType == Processing.Row) {
                num2 = 10;
            }
            else {
                num2 = 5;
            }
            foreach (Excel.Range range4 in range) {
                if (num2 == 0) {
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
                            range4.Delete(Excel.XlDeleteShiftDirection.xlShiftToLeft);
                        }
                        else {
                            range4.Delete(Excel.XlDeleteShiftDirection.xlShiftUp);
                        }
                        break;

                    case Action.Clear:
                        range4.Clear();
                        break;

                    case Action.Hide:
                        if (settings.ProcessingType == Processing.Column) {
                            range4.ColumnWidth = 0;
                        }
                        else {
                            range4.RowHeight = 0;
                        }
                        break;

                    case Action.ChangeStyle:
                        if (settings.UseFontColor) {
                            range4.Font.Color = System.Drawing.ColorTranslator.ToOle(settings.FontColor);
                        }
                        if (settings.UseFont) {
                            range4.Font.Bold = settings.Font.Bold;
                            range4.Font.Size = settings.Font.Size;
                            range4.Font.Italic = settings.Font.Italic;
                            range4.Font.Name = settings.Font.Name;
                            range4.Font.Underline = settings.Font.Underline;
                            range4.Font.Strikethrough = settings.Font.Strikeout;
                        }
                        if (settings.UseColor) {
                            int num3 = System.Drawing.ColorTranslator.ToOle(settings.CellBackColor);
                            range4.Interior.Color = num3;
                        }
                        break;
                }
                num2--;
            }
            AddinManager.CurrentApplication.ScreenUpdating = true;
            if (settings.ProcessingType == Processing.Row) {
                MessageBox.Show(PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.TrialLimitationRow, "Remove Duplicates from Excel");
            }
            else {
                MessageBox.Show(PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder.TrialLimitationColumns, "Remove Duplicates from Excel");
            }
        }

        /// <summary>
        /// Returns every row or column whose hash matches one seen earlier. The first occurrence is
        /// kept and each later match is listed. A cancel returns an empty list.
        /// </summary>
        public static List<Excel.Range> GetDuplicatesList(Excel.Range selection, List<int> availableRange, ProcessStatusForm ProgressForm) {
            UserSettings settings = UserSettings.Current;
            // Row mode iterates rows and column mode iterates columns, so each item is one whole
            // line of the range.
            Excel.Range range = (settings.ProcessingType == Processing.Row) ? selection.Rows : selection.Columns;
            bool flag = settings.HasHeader;
            Dictionary<string, int> dictionary = new Dictionary<string, int>();
            List<Excel.Range> list = new List<Excel.Range>();
            ProgressForm.SetTotal(range.Count);
            foreach (Excel.Range range2 in range) {
                Application.DoEvents();
                if (ProgressForm.OnProcessItem()) {
                    return new List<Excel.Range>();
                }
                // When HasHeader is set, the first item is skipped once and is never compared.
                if (flag) {
                    flag = false;
                }
                else {
                    // Dictionary.Add throws ArgumentException on a key that already exists. That
                    // exception is how a duplicate is detected, and it is why the earlier row or
                    // column wins.
                    try {
                        if (settings.ProcessingType == Processing.Row) {
                            // The key holds the compared cells themselves, so only rows whose
                            // compared cells are equal share it.
                            dictionary.Add(ExcelHelper.ComputeRowHash(range2, availableRange, settings.Compare, settings.IgnoreCase).ToString(), range2.Row);
                        }
                        else {
                            dictionary.Add(ExcelHelper.ComputeColumnHash(range2, availableRange, settings.Compare, settings.IgnoreCase).ToString(), range2.Column);
                        }
                    }
                    catch (ArgumentException) {
                        ProgressForm.OnFindDuplicate();
                        list.Add(range2);
                    }
                }
            }
            return list;
        }
    }
}
