/*
 * Tests the Range and Shape wrappers of PelriRia.Tools.ExcelInvoke against an Excel application
 * made for each test instance. The constructor fills B2:C4 of a new workbook's active sheet with
 * text, a number, a formula and an empty cell. It then wraps that block as the table the Range
 * tests read by item, address, end, cells and columns.
 */
namespace PelriRia.Tools.Tests
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Threading;
    using PelriRia.Tools.ExcelInvoke;
    using Xunit;
    using Excel = Microsoft.Office.Interop.Excel;

    public class ExcelInvokeTests
    {
        private readonly Excel.Application application = new Excel.Application();
        private readonly Excel.Worksheet sheet;
        private readonly Range table;

        public ExcelInvokeTests()
        {
            sheet = (Excel.Worksheet)application.Workbooks.Add().ActiveSheet;
            // Three rows by two columns. C3 holds =C2, so its shown text is C2's 1.5, and C4 is
            // empty.
            sheet.get_Range("B2:C4").Formula = new object[,] { { "a", 1.5 }, { "b", "=C2" }, { "c", "" } };
            table = new Range(sheet.get_Range("B2:C4"));
        }

        [Fact]
        public void ReadsTextAndFormulaWhateverTheCulture()
        {
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            // Item (2, 2) counts from the table's top-left cell, so B2 moved one row and one
            // column is C3, at absolute row 3 and column 3.
            Range cell = table.GetItem(2, 2);
            Assert.Equal("=C2", cell.Formula);
            // de-DE writes decimals with a comma, yet the text is expected with a point.
            Assert.Equal("1.5", cell.Text);
            Assert.Equal(new[] { 3, 3 }, new[] { cell.Row, cell.Column });
        }

        [Fact]
        public void GivesAddressesAndEnds()
        {
            Assert.Equal("$B$2:$C$4", table.GetAddress(true, true, Excel.XlReferenceStyle.xlA1, false, Type.Missing));
            Assert.Equal("R2C2:R4C3", table.GetAddress(true, true, Excel.XlReferenceStyle.xlR1C1, false, Type.Missing));
            Assert.Equal(4, table.GetEnd(Excel.XlDirection.xlDown).Row);
            Assert.Equal(3, table.GetEnd(Excel.XlDirection.xlToRight).Column);
            // C4 is empty, so going up stops at the first filled cell above it, C3.
            Assert.Equal(3, table.GetItem(3, 2).GetEnd(Excel.XlDirection.xlUp).Row);
        }

        [Fact]
        public void EnumeratesCellsAndColumns()
        {
            // Cells come row by row: B2, C2, B3, C3, B4, C4.
            Assert.Equal(new[] { "a", "1.5", "b", "1.5", "c", "" }, table.Cast<Excel.Range>().Select(c => new Range(c).Text));
            Assert.Equal(new[] { 2, 3 }, table.Columns.Cast<Excel.Range>().Select(c => new Range(c).Column));
            Assert.Equal("Sheet1", table.Worksheet.Name);
        }

        [Fact]
        public void NamesAndSelectsShapes()
        {
            var first = new Shape(new Excel.Shape(sheet, "Button 1"));
            var second = new Shape(new Excel.Shape(sheet, "Button 2"));
            first.Select(true);
            Assert.Same(first.XlObj, application.Selection);
            second.Select(false);
            Assert.Equal(2, ((Excel.ShapeRange)application.Selection).Count);
            Assert.Equal("Button 2", second.Name);
        }
    }
}
