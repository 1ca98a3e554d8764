namespace PelriRia.XlDuplicatesFinder
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Text;
    using Excel = Microsoft.Office.Interop.Excel;

    /// <summary>
    /// Helpers for the sheet work and for the colours and fonts kept in Settings.xml.
    /// </summary>
    public static class ExcelHelper
    {
        /// <summary>
        /// Excel's 40 standard palette colours, row by row as its 8 by 5 colour picker shows them.
        /// </summary>
        public static readonly Color[] Colors = Array.ConvertAll(new int[] {
            0x000000, 0x993300, 0x333300, 0x003300, 0x003366, 0x000080, 0x333399, 0x333333,
            0x800000, 0xFF6600, 0x808000, 0x008000, 0x008080, 0x0000FF, 0x666699, 0x808080,
            0xFF0000, 0xFF9900, 0x99CC00, 0x339966, 0x33CCCC, 0x3366FF, 0x800080, 0x969696,
            0xFF00FF, 0xFFCC00, 0xFFFF00, 0x00FF00, 0x00FFFF, 0x00CCFF, 0x993366, 0xC0C0C0,
            0xFF99CC, 0xFFCC99, 0xFFFF99, 0xCCFFCC, 0xCCFFFF, 0x99CCFF, 0xCC99FF, 0xFFFFFF },
            rgb => Color.FromArgb(255, Color.FromArgb(rgb)));

        public static readonly string[] ColorsNames = {
            "Black", "Brown", "Olive Green", "Dark Green", "Dark Teal", "Dark Blue", "Indigo", "Gray-80%",
            "Dark Red", "Orange", "Dark Yellow", "Green", "Teal", "Blue", "Blue-Gray", "Gray-50%",
            "Red", "Light Orange", "Lime", "Sea Green", "Aqua", "Light Blue", "Violet", "Gray-40%",
            "Pink", "Gold", "Yellow", "Bright Green", "Turquoise", "Sky Blue", "Plum", "Gray-25%",
            "Rose", "Tan", "Light Yellow", "Light Green", "Light Turquoise", "Pale Blue", "Lavender", "White" };

        /// <summary>
        /// Null when the ranges do not meet.
        /// </summary>
        public static Excel.Range Intersect(Excel.Application app, Excel.Range a, Excel.Range b)
        {
            return app.Intersect(a, b);
        }

        /// <summary>
        /// The key of a row: its cells in the chosen columns. Rows with equal keys are duplicates.
        /// </summary>
        public static string ComputeRowHash(Excel.Range row, List<int> columns, Compare compare, bool ignoreCase)
        {
            return ComputeHash(row, columns, true, compare, ignoreCase);
        }

        public static string ComputeColumnHash(Excel.Range column, List<int> rows, Compare compare, bool ignoreCase)
        {
            return ComputeHash(column, rows, false, compare, ignoreCase);
        }

        /// <summary>
        /// Each value is written with its length in front, so no two different lines give the
        /// same key.
        /// </summary>
        private static string ComputeHash(Excel.Range line, List<int> chosen, bool byColumn, Compare compare, bool ignoreCase)
        {
            StringBuilder key = new StringBuilder();
            foreach (Excel.Range cell in line.Cells)
            {
                if (!chosen.Contains(byColumn ? cell.Column : cell.Row))
                    continue;
                string value = Convert.ToString(compare == Compare.Formula ? cell.Formula : cell.Text);
                if (ignoreCase)
                    value = value.ToUpperInvariant();
                key.Append(value.Length).Append(':').Append(value);
            }
            return key.ToString();
        }

        public static bool ColorEquals(Color a, Color b)
        {
            return a.R == b.R && a.G == b.G && a.B == b.B;
        }

        public static string SerializeColor(Color color)
        {
            return TypeDescriptor.GetConverter(typeof(Color)).ConvertToInvariantString(color);
        }

        public static Color DeserializeColor(string text)
        {
            return (Color)TypeDescriptor.GetConverter(typeof(Color)).ConvertFromInvariantString(text);
        }

        public static string SerializeFont(Font font)
        {
            return TypeDescriptor.GetConverter(typeof(Font)).ConvertToInvariantString(font);
        }

        public static Font DeserializeFont(string text)
        {
            return (Font)TypeDescriptor.GetConverter(typeof(Font)).ConvertFromInvariantString(text);
        }
    }
}
