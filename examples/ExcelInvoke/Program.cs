/*
 * Exercises the PelriRia.Tools.ExcelInvoke wrappers on an Excel application. It writes a
 * three-by-three block of values and formulas into B2:D4 of a new workbook and wraps that range.
 * It then prints the range's sheet name, its A1 and R1C1 addresses, its top-left row and column,
 * one cell's formula and text, the cell reached downward from B2, each cell's text and each
 * column's number. Last, it wraps a shape, selects it and prints whether the application's
 * selection is the wrapped object.
 */
namespace ExcelInvoke
{
    using System;
    using PelriRia.Tools.ExcelInvoke;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Fills a sheet of the Excel stand-in and reads it back through the late-bound wrappers.
    /// </summary>
    public static class Program
    {
        public static void Main()
        {
            var application = new Excel.Application();
            var sheet = (Excel.Worksheet)application.Workbooks.Add().ActiveSheet;
            sheet.get_Range("B2", "D4").Formula = new object[,]
            {
                { "Name", "Price", "Total" },
                { "Tea", 1.5, "=C3" },
                { "Coffee", "2.25", "=\"n/a\"" },
            };

            var table = new Range(sheet.get_Range("B2:D4"));
            Console.WriteLine("Sheet: " + table.Worksheet.Name);
            Console.WriteLine("Address: " + table.GetAddress(true, true, Excel.XlReferenceStyle.xlA1, false, Type.Missing));
            Console.WriteLine("R1C1: " + table.GetAddress(false, false, Excel.XlReferenceStyle.xlR1C1, false, sheet.Cells[1, 1]));
            Console.WriteLine("Top-left: row " + table.Row + ", column " + table.Column);
            // GetItem counts from the range's top-left cell B2, so row 2, column 3 is D3, which
            // holds =C3.
            Range total = table.GetItem(2, 3);
            Console.WriteLine("D3: formula " + total.Formula + ", text " + total.Text);
            // Column B holds text in B2 to B4 and nothing below, so Excel's End(xlDown) from B2
            // would stop at B4.
            Range end = table.GetItem(1, 1).GetEnd(Excel.XlDirection.xlDown);
            Console.WriteLine("End down from B2: " + end.GetAddress(false, false, Excel.XlReferenceStyle.xlA1, false, Type.Missing));
            foreach (Excel.Range cell in table)
                Console.Write(new Range(cell).Text + " | ");
            Console.WriteLine();
            foreach (Excel.Range column in table.Columns)
                Console.Write("column " + new Range(column).Column + " ");
            Console.WriteLine();

            var shape = new Shape(new Excel.Shape(sheet, "Button 1"));
            shape.Select(true);
            Console.WriteLine("Shape: " + shape.Name + ", selected: " + (application.Selection == shape.XlObj));
        }
    }
}
