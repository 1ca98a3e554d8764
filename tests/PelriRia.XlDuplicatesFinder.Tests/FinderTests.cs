/*
 * Checks the add-in's duplicate search and the actions taken on what it finds, on worksheets built
 * by Sheet.Open. Every test starts from Addin.Reset and InitLicence, then sets
 * UserSettings.Current, which Find and Apply leave in place between calls. Find hands the used
 * range and the chosen line numbers to DuplicatesProcessor.GetDuplicatesList. Apply passes that
 * list to ApplyAction while Dialogs.Shown records and closes every modal dialog that opens. Later
 * tests cover how PreProcessSelection widens or clips a selection, and the A1 column-name helper.
 */
namespace PelriRia.XlDuplicatesFinder.Tests
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Threading;
    using Xunit;
    using Excel = Microsoft.Office.Interop.Excel;
    using Strings = PelriRia.XlDuplicatesFinder.Resources.DuplicatesFinder;

    /// <summary>The duplicate search and the actions on what it finds.</summary>
    [Collection("add-in")]
    public class FinderTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. Settings,
        /// registry entries, registration and culture are therefore back at a first start before
        /// licensing is set up again.
        /// </summary>
        public FinderTests()
        {
            Addin.Reset();
            Addin.InitLicence();
        }

        /// <summary>
        /// Returns the ranges GetDuplicatesList reports for the active sheet's used range. An empty
        /// chosen list means every line across the range is compared.
        /// </summary>
        private static List<Excel.Range> Find(Excel.Application app, Processing type, params int[] chosen)
        {
            UserSettings.Current.ProcessingType = type;
            Excel.Range used = Sheet.Active(app).UsedRange;
            if (chosen.Length == 0)
            {
                // For Row processing the chosen numbers are the used range's column numbers, and
                // for Column processing its row numbers; a two-column sheet searched by row gives
                // {1, 2}.
                foreach (Excel.Range line in type == Processing.Row ? used.Columns : used.Rows)
                    chosen = chosen.Concat(new[] { type == Processing.Row ? line.Column : line.Row }).ToArray();
            }
            return DuplicatesProcessor.GetDuplicatesList(used, chosen.ToList(), new ProcessStatusForm(Thread.CurrentThread.CurrentUICulture));
        }

        /// <summary>
        /// Address(false, false) gives relative A1 text without dollar signs, such as "A3:B3", so
        /// expected addresses can be written plainly.
        /// </summary>
        private static string[] Addresses(List<Excel.Range> found)
        {
            return found.Select(r => r.Address(false, false)).ToArray();
        }

        /// <summary>Finds the duplicates of the used range and applies the action; the texts of the dialogs shown.</summary>
        private static List<string> Apply(Excel.Application app, Processing type, Action action)
        {
            // Points the add-in at this workbook's application before the search and the action
            // run.
            AddinManager.CurrentApplication = app;
            List<Excel.Range> found = Find(app, type);
            // Set after Find, which only sets the processing type, and before ApplyAction runs.
            UserSettings.Current.Action = action;
            // An empty result means the action finished without showing any dialog.
            return Dialogs.Shown(() => DuplicatesProcessor.ApplyAction(found, new ProcessStatusForm(Thread.CurrentThread.CurrentUICulture)));
        }

        [Fact]
        public void LaterRowsEqualToAnEarlierOneAreListedAndTheFirstIsKept()
        {
            // Rows 3, 4 and 5 repeat rows 1 and 2, so only those later copies are listed and rows
            // 1 and 2 are kept; each address spans the full used width.
            var app = Sheet.Open("a,1", "b,2", "a,1", "b,2", "a,1");
            Assert.Equal(new[] { "A3:B3", "A4:B4", "A5:B5" }, Addresses(Find(app, Processing.Row)));
        }

        [Fact]
        public void TheHeaderIsNeverCompared()
        {
            var app = Sheet.Open("h", "h", "x", "x");
            // Row 1 is skipped, so row 2's "h" counts as a first occurrence and only row 4 repeats
            // row 3.
            UserSettings.Current.HasHeader = true;
            Assert.Equal(new[] { "A4" }, Addresses(Find(app, Processing.Row)));
        }

        [Fact]
        public void OnlyTheChosenColumnsAreCompared()
        {
            var app = Sheet.Open("a,1", "a,2");
            // Only column 1 is compared: both rows hold "a" there, so row 2 is a duplicate
            // although column B differs, and its address still covers A2:B2.
            Assert.Equal(new[] { "A2:B2" }, Addresses(Find(app, Processing.Row, 1)));
        }

        [Fact]
        public void TextComparesWhatIsShownAndFormulaWhatIsEntered()
        {
            // Both cells show 1, but one holds the text "1" and the other the formula "=1". They
            // match as Text and differ as Formula.
            var app = Sheet.Open("1", "=1");
            UserSettings.Current.Compare = Compare.Text;
            Assert.Equal(new[] { "A2" }, Addresses(Find(app, Processing.Row)));
            UserSettings.Current.Compare = Compare.Formula;
            Assert.Empty(Find(app, Processing.Row));
        }

        [Fact]
        public void CaseCountsUnlessIgnored()
        {
            var app = Sheet.Open("Ab", "aB");
            // Case is compared by default, so "Ab" and "aB" differ until IgnoreCase is set.
            Assert.Empty(Find(app, Processing.Row));
            UserSettings.Current.IgnoreCase = true;
            Assert.Equal(new[] { "A2" }, Addresses(Find(app, Processing.Row)));
        }

        [Fact]
        public void ColumnsAreComparedDownTheirRows()
        {
            var app = Sheet.Open("a,b,a", "1,2,1");
            // Column C holds a and 1 like column A, so only C is listed, spanning both rows.
            Assert.Equal(new[] { "C1:C2" }, Addresses(Find(app, Processing.Column)));
        }

        [Fact]
        public void DeleteShiftsTheRowsBelowUp()
        {
            // Row 3 repeats row 1; once it is deleted, "c,3" moves up into its place.
            var app = Sheet.Open("a,1", "b,2", "a,1", "c,3");
            Apply(app, Processing.Row, Action.Delete);
            Assert.Equal(new[] { "a,1", "b,2", "c,3" }, Sheet.Rows(app));
        }

        [Fact]
        public void RegisteredDeleteShiftsTheColumnsRightOfItLeft()
        {
            // Registered, so no trial limit applies and no message is expected.
            AddinManager.IsRegistred = true;
            var app = Sheet.Open("a,b,a,c", "1,2,1,3");
            Assert.Empty(Apply(app, Processing.Column, Action.Delete));
            Assert.Equal(new[] { "a,b,c", "1,2,3" }, Sheet.Rows(app));
        }

        [Fact]
        public void ClearEmptiesTheDuplicatesInPlace()
        {
            var app = Sheet.Open("a", "a", "b");
            Apply(app, Processing.Row, Action.Clear);
            // The cleared row keeps its place as an empty row, and "b" stays in row 3.
            Assert.Equal(new[] { "a", "", "b" }, Sheet.Rows(app));
        }

        [Fact]
        public void ChangeStyleSetsTheChosenFontColourAndFill()
        {
            var app = Sheet.Open("a", "a");
            UserSettings settings = UserSettings.Current;
            // All three Use flags are on, so the font, its colour and the fill are all applied.
            settings.UseFont = settings.UseFontColor = settings.UseColor = true;
            settings.Font = new Font(FontFamily.GenericSerif, 14, FontStyle.Bold | FontStyle.Italic);
            settings.FontColor = Color.Red;
            settings.CellBackColor = Color.Yellow;
            Apply(app, Processing.Row, Action.ChangeStyle);
            Excel.Range first = (Excel.Range)Sheet.Active(app).Cells[1, 1], second = (Excel.Range)Sheet.Active(app).Cells[2, 1];
            // ToOle gives the integer colour form in which Excel reports Font.Color and
            // Interior.Color.
            Assert.Equal(new object[] { true, true, 14f, settings.Font.Name, ColorTranslator.ToOle(Color.Red), ColorTranslator.ToOle(Color.Yellow) },
                new[] { second.Font.Bold, second.Font.Italic, second.Font.Size, second.Font.Name, second.Font.Color, second.Interior.Color });
            // The kept first cell must stay at the defaults: not bold, font colour 0 and fill
            // 16777215, which is white.
            Assert.Equal(new object[] { false, 0, 16777215 }, new[] { first.Font.Bold, first.Font.Color, first.Interior.Color });
        }

        [Fact]
        public void UnregisteredOnlyTheFirstTenRowsAreProcessedAndAMessageSaysSo()
        {
            // Rows 2 to 13 are all duplicates of row 1, but without registration only ten are
            // hidden (height 0): rows 2 to 11. Exactly one dialog, the trial message, is expected.
            var app = Sheet.Open(Enumerable.Repeat("a", 13).ToArray());
            List<string> shown = Apply(app, Processing.Row, Action.Hide);
            Assert.Contains(Strings.TrialLimitationRow, Assert.Single(shown));
            Assert.Equal(Enumerable.Range(2, 10), Enumerable.Range(1, 13).Where(r => ((Excel.Range)Sheet.Active(app).Cells[r, 1]).RowHeight.Equals(0.0)));
        }

        [Fact]
        public void UnregisteredOnlyTheFirstFiveColumnsAreProcessedAndAMessageSaysSo()
        {
            // Columns B to H repeat column A, but only five are hidden (width 0): columns 2 to 6.
            var app = Sheet.Open("a,a,a,a,a,a,a,a");
            List<string> shown = Apply(app, Processing.Column, Action.Hide);
            Assert.Contains(Strings.TrialLimitationColumns, Assert.Single(shown));
            Assert.Equal(Enumerable.Range(2, 5), Enumerable.Range(1, 8).Where(c => ((Excel.Range)Sheet.Active(app).Cells[1, c]).ColumnWidth.Equals(0.0)));
        }

        [Fact]
        public void RegisteredEveryDuplicateIsProcessedWithoutAMessage()
        {
            // Registered, all twelve duplicates, rows 2 to 13, are hidden with no message, and
            // ScreenUpdating is true once the action returns.
            AddinManager.IsRegistred = true;
            var app = Sheet.Open(Enumerable.Repeat("a", 13).ToArray());
            Assert.Empty(Apply(app, Processing.Row, Action.Hide));
            Assert.True(app.ScreenUpdating);
            Assert.Equal(Enumerable.Range(2, 12), Enumerable.Range(1, 13).Where(r => ((Excel.Range)Sheet.Active(app).Cells[r, 1]).RowHeight.Equals(0.0)));
        }

        [Theory]
        [InlineData(Processing.Row, "B2:B3", "expand", "A2:C3")]
        [InlineData(Processing.Row, "B2:B3", "keep", "B2:B3")]
        [InlineData(Processing.Column, "B2:C2", "expand", "B1:C3")]
        [InlineData(Processing.Column, "B2:C2", "cancel", null)]
        public void APartialSelectionIsWidenedOnlyWhenTheUserSays(Processing type, string selected, string answer, string expected)
        {
            // Row processing widens B2:B3 to the full width A2:C3 on "expand". Column processing
            // widens B2:C2 to the full height B1:C3. "cancel" leaves range null.
            var app = Sheet.Open("a,b,c", "d,e,f", "g,h,i");
            Sheet.Active(app).get_Range(selected).Select();
            UserSettings.Current.ProcessingType = type;
            Excel.Range range = null;
            // The answer returns false for any other form, so Dialogs.Run keeps trying it on later
            // ticks until the PreProcessForm appears.
            Dialogs.Run(() => range = DuplicatesProcessor.PreProcessSelection(app), form =>
            {
                if (!(form is PreProcessForm))
                    return false;
                // Checking rbContinue keeps the selection as it is. With "expand" and "cancel" it
                // is left unchecked, and only "cancel" presses the Cancel button.
                Dialogs.Field<System.Windows.Forms.RadioButton>(form, "rbContinue").Checked = answer == "keep";
                (answer == "cancel" ? form.CancelButton : form.AcceptButton).PerformClick();
                return true;
            });
            Assert.Equal(expected, range == null ? null : range.Address(false, false));
        }

        [Theory]
        [InlineData("A1", "A1:C3")]
        [InlineData("A2:E9", "A2:C3")]
        public void ASingleCellMeansTheUsedRangeAndASelectionIsClippedToIt(string selected, string expected)
        {
            // A single selected cell A1 yields the whole used range A1:C3. A2:E9 is cut to its
            // overlap with A1:C3, giving A2:C3. Neither case shows a dialog.
            var app = Sheet.Open("a,b,c", "d,e,f", "g,h,i");
            Sheet.Active(app).get_Range(selected).Select();
            Excel.Range range = null;
            Assert.Empty(Dialogs.Shown(() => range = DuplicatesProcessor.PreProcessSelection(app)));
            Assert.Equal(expected, range.Address(false, false));
        }

        [Theory]
        [InlineData(26, "Z")]
        [InlineData(27, "AA")]
        [InlineData(703, "AAA")]
        public void ColumnNumbersGetTheirA1Letters(int number, string name)
        {
            // One- and two-letter names cover 26 + 26 × 26 = 702 columns, so 27 is the first
            // two-letter name, AA, and 703 is the first three-letter name, AAA.
            Assert.Equal(name, XlDiffLib.Tools.A1ColumnName.GetName(number));
        }
    }
}
