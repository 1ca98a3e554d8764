// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel), used because Excel can't run
// here. It keeps one in-memory workbook per Workbooks.Add and does the work the add-in and the
// tools library ask of Excel: cells, selection, ranges that follow their cells across deletes,
// formats, hiding, addresses. A cell's Text is its entered text; of formulas only =number,
// ="text" and a plain reference such as =A1 are evaluated, any other shows its formula text.
namespace Microsoft.Office.Interop.Excel
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using Microsoft.Office.Core;

    public enum XlReferenceStyle { xlA1 = 1, xlR1C1 = -4150 }

    public enum XlDirection { xlDown = -4121, xlToLeft = -4159, xlToRight = -4161, xlUp = -4162 }

    public enum XlDeleteShiftDirection { xlShiftToLeft = -4159, xlShiftUp = -4162 }

    public interface _Application
    {
        string Version { get; }
        Workbook ActiveWorkbook { get; }
    }

    public interface _Workbook
    {
        object ActiveSheet { get; }
    }

    public interface _Worksheet
    {
        Range Cells { get; }
        Range UsedRange { get; }
        Range get_Range(object Cell1, [Optional] object Cell2);
    }

    public class Application : _Application
    {
        public Application()
        {
            Workbooks = new Workbooks(this);
        }

        /// <summary>Set by the host: "11.0" is Excel 2003, "12.0" and later have the ribbon.</summary>
        public string Version { get; set; } = "16.0";
        public XlReferenceStyle ReferenceStyle { get; set; } = XlReferenceStyle.xlA1;
        public bool ScreenUpdating { get; set; } = true;
        public Workbooks Workbooks { get; private set; }
        public CommandBars CommandBars { get; } = new CommandBars();
        /// <summary>A Range, a Shape or a ShapeRange, set by their Select.</summary>
        public object Selection { get; internal set; }

        public Workbook ActiveWorkbook
        {
            get { return Workbooks.Count == 0 ? null : Workbooks[Workbooks.Count]; }
        }

        /// <summary>The cells both ranges hold, or null when they don't meet.</summary>
        public Range Intersect(Range Arg1, Range Arg2)
        {
            var parts = new List<Range>();
            foreach (Range a in Arg1.AreaList)
                foreach (Range b in Arg2.AreaList)
                {
                    int top = Math.Max(a.top, b.top), left = Math.Max(a.left, b.left);
                    int bottom = Math.Min(a.bottom, b.bottom), right = Math.Min(a.right, b.right);
                    if (top <= bottom && left <= right)
                        parts.Add(new Range(a.sheet, top, left, bottom, right));
                }
            return parts.Count == 0 ? null : parts.Count == 1 ? parts[0] : new Range(parts);
        }

        /// <summary>A range of several areas, as a Ctrl+click selection makes.</summary>
        public Range Union(Range Arg1, Range Arg2)
        {
            return new Range(Arg1.AreaList.Concat(Arg2.AreaList).ToList());
        }
    }

    public class Workbooks
    {
        private readonly Application application;
        private readonly List<Workbook> books = new List<Workbook>();

        internal Workbooks(Application application)
        {
            this.application = application;
        }

        public int Count
        {
            get { return books.Count; }
        }

        public Workbook this[object Index]
        {
            get { return books[Convert.ToInt32(Index) - 1]; }
        }

        /// <summary>A new workbook of one empty sheet; it becomes the active one.</summary>
        public Workbook Add([Optional] object Template)
        {
            // Template is ignored, so the new workbook always holds a single empty sheet named
            // Sheet1; Excel builds the new workbook from the template or file that Template names.
            var book = new Workbook(application, "Book" + (books.Count + 1));
            books.Add(book);
            return book;
        }
    }

    public class Workbook : _Workbook
    {
        internal Workbook(Application application, string name)
        {
            Name = name;
            ActiveSheet = new Worksheet(application, this, "Sheet1");
        }

        public string Name { get; private set; }
        public object ActiveSheet { get; private set; }
    }

    public class Worksheet : _Worksheet
    {
        internal const int MaxRows = 1048576, MaxColumns = 16384;
        internal Dictionary<(int, int), Cell> cells = new Dictionary<(int, int), Cell>();
        internal Dictionary<int, double> rowHeights = new Dictionary<int, double>(), columnWidths = new Dictionary<int, double>();
        private List<WeakReference<Range>> live = new List<WeakReference<Range>>();

        internal Worksheet(Application application, Workbook parent, string name)
        {
            Application = application;
            Parent = parent;
            Name = name;
        }

        public Application Application { get; private set; }
        public Workbook Parent { get; private set; }
        public string Name { get; set; }

        public Range Cells
        {
            get { return new Range(this, 1, 1, MaxRows, MaxColumns); }
        }

        /// <summary>The box around the cells that hold something; A1 on an empty sheet.</summary>
        public Range UsedRange
        {
            get
            {
                // Only cells whose formula is not empty are counted. A cell that holds only a
                // format, or that kept its formats after its text was removed, stays outside the
                // box. Excel's UsedRange also takes in formatted cells.
                var keys = cells.Where(p => p.Value.Formula != "").Select(p => p.Key).ToList();
                if (keys.Count == 0)
                    return new Range(this, 1, 1, 1, 1);
                return new Range(this, keys.Min(k => k.Item1), keys.Min(k => k.Item2), keys.Max(k => k.Item1), keys.Max(k => k.Item2));
            }
        }

        /// <summary>From an A1 address ("A1:D20") or ranges; with two arguments, the box around both.</summary>
        public Range get_Range(object Cell1, [Optional] object Cell2)
        {
            Range a = Cell1 as Range ?? Parse((string)Cell1);
            Range b = Cell2 as Range ?? (Cell2 is string ? Parse((string)Cell2) : a);
            return new Range(this, Math.Min(a.top, b.top), Math.Min(a.left, b.left), Math.Max(a.bottom, b.bottom), Math.Max(a.right, b.right));
        }

        private Range Parse(string address)
        {
            // Only single cells and cell-to-cell blocks such as "$A$1:D20" are read here. Whole
            // columns ("A:A"), whole rows, names, sheet-qualified and comma-separated addresses,
            // which Excel accepts, fail the match. int.Parse then meets an empty group and throws
            // a FormatException, where Excel raises a COMException.
            var cellsFound = address.Split(':').Select(part => Regex.Match(part, @"^\$?([A-Za-z]+)\$?(\d+)$")).ToList();
            int[] rows = cellsFound.Select(m => int.Parse(m.Groups[2].Value)).ToArray();
            int[] columns = cellsFound.Select(m => A1.ColumnNumber(m.Groups[1].Value)).ToArray();
            return new Range(this, rows.Min(), columns.Min(), rows.Max(), columns.Max());
        }

        internal void Register(Range range)
        {
            live.Add(new WeakReference<Range>(range));
        }

        internal string Formula(int row, int column)
        {
            Cell cell;
            return cells.TryGetValue((row, column), out cell) ? cell.Formula : "";
        }

        internal Cell CellAt(int row, int column)
        {
            Cell cell;
            if (!cells.TryGetValue((row, column), out cell))
                cells[(row, column)] = cell = new Cell();
            return cell;
        }

        internal string Text(int row, int column, int depth)
        {
            string formula = Formula(row, column);
            if (!formula.StartsWith("="))
                return formula;
            string body = formula.Substring(1).Trim();
            double number;
            // A number comes back exactly as it was typed, so =1.50 shows "1.50". Excel shows the
            // value through the cell's number format, which gives "1.5" under General.
            if (double.TryParse(body, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return body;
            if (body.Length > 1 && body[0] == '"' && body[body.Length - 1] == '"')
                return body.Substring(1, body.Length - 2).Replace("\"\"", "\"");
            Match reference = Regex.Match(body, @"^\$?([A-Za-z]{1,3})\$?(\d+)$");
            if (reference.Success && depth < 64)
            {
                string text = Text(int.Parse(reference.Groups[2].Value), A1.ColumnNumber(reference.Groups[1].Value), depth + 1);
                return text == "" ? "0" : text;
            }
            return formula;
        }

        /// <summary>
        /// Deletes the block's cells and moves the cells behind it (below when up, else to the
        /// right) into the gap, with their formats; whole rows or columns take their heights or
        /// widths along. Live ranges inside the moved band follow their cells, as Excel's do.
        /// </summary>
        internal void Delete(Range block, bool up)
        {
            int first = up ? block.top : block.left, last = up ? block.bottom : block.right;
            int bandFirst = up ? block.left : block.top, bandLast = up ? block.right : block.bottom;
            int count = last - first + 1, max = up ? MaxRows : MaxColumns;
            var moved = new Dictionary<(int, int), Cell>();
            foreach (var pair in cells)
            {
                int line = up ? pair.Key.Item1 : pair.Key.Item2, band = up ? pair.Key.Item2 : pair.Key.Item1;
                if (band < bandFirst || band > bandLast)
                    moved[pair.Key] = pair.Value;
                else if (line > last)
                    moved[up ? (line - count, band) : (band, line - count)] = pair.Value;
                else if (line < first)
                    moved[pair.Key] = pair.Value;
            }
            cells = moved;
            if (bandFirst == 1 && bandLast == (up ? MaxColumns : MaxRows))
            {
                var sizes = up ? rowHeights : columnWidths;
                var kept = sizes.Where(p => p.Key < first || p.Key > last).ToList();
                sizes.Clear();
                foreach (var pair in kept)
                    sizes[pair.Key > last ? pair.Key - count : pair.Key] = pair.Value;
            }
            live.RemoveAll(w => { Range r; return !w.TryGetTarget(out r); });
            foreach (var weak in live)
            {
                Range r;
                weak.TryGetTarget(out r);
                if (r.deleted || (up ? r.left : r.top) < bandFirst || (up ? r.right : r.bottom) > bandLast)
                    continue;
                int start = up ? r.top : r.left, end = up ? r.bottom : r.right;
                int newStart = start > last ? start - count : Math.Min(start, first);
                int newEnd = end == max ? end : end > last ? end - count : Math.Min(end, first - 1);
                r.deleted = newEnd < newStart;
                if (up) { r.top = newStart; r.bottom = newEnd; }
                else { r.left = newStart; r.right = newEnd; }
            }
        }
    }

    internal class Cell
    {
        public string Formula = "";
        public Dictionary<string, object> Formats = new Dictionary<string, object>();
    }

    internal static class A1
    {
        public static int ColumnNumber(string name)
        {
            return name.ToUpperInvariant().Aggregate(0, (n, c) => n * 26 + c - 'A' + 1);
        }

        public static string ColumnName(int number)
        {
            string name = "";
            for (; number > 0; number = (number - 1) / 26)
                name = (char)('A' + (number - 1) % 26) + name;
            return name;
        }

        public static bool Given(object argument)
        {
            return argument != null && argument != Type.Missing;
        }
    }

    internal enum Kind { Cells, Rows, Columns }

    public class Range : IEnumerable
    {
        internal readonly Worksheet sheet;
        internal int top, left, bottom, right;
        internal bool deleted;
        private readonly Kind kind;
        private readonly List<Range> areas;

        internal Range(Worksheet sheet, int top, int left, int bottom, int right, Kind kind = Kind.Cells)
        {
            this.sheet = sheet;
            this.top = top;
            this.left = left;
            this.bottom = bottom;
            this.right = right;
            this.kind = kind;
            sheet.Register(this);
        }

        internal Range(List<Range> areas)
            : this(areas[0].sheet, areas[0].top, areas[0].left, areas[0].bottom, areas[0].right)
        {
            this.areas = areas;
        }

        internal IEnumerable<Range> AreaList
        {
            get { return areas ?? new List<Range> { this }; }
        }

        private IEnumerable<(int, int)> Positions
        {
            get
            {
                foreach (Range area in AreaList)
                    for (int row = area.Live.top; row <= area.bottom; row++)
                        for (int column = area.left; column <= area.right; column++)
                            yield return (row, column);
            }
        }

        /// <summary>This range, or an error when its cells were deleted.</summary>
        private Range Live
        {
            get
            {
                if (deleted)
                    throw new COMException("Object required: the range's cells were deleted.");
                return this;
            }
        }

        public Worksheet Worksheet
        {
            get { return sheet; }
        }

        public int Row
        {
            get { return Live.top; }
        }

        public int Column
        {
            get { return Live.left; }
        }

        /// <summary>Rows, columns or cells, as the range enumerates them.</summary>
        public int Count
        {
            get
            {
                return AreaList.Sum(a => kind == Kind.Rows ? a.Live.bottom - a.top + 1 : kind == Kind.Columns ? a.Live.right - a.left + 1 : (a.Live.bottom - a.top + 1) * (a.right - a.left + 1));
            }
        }

        public Areas Areas
        {
            get { return new Areas(AreaList.ToList()); }
        }

        public Range Rows
        {
            get { return new Range(sheet, Live.top, left, bottom, right, Kind.Rows); }
        }

        public Range Columns
        {
            get { return new Range(sheet, Live.top, left, bottom, right, Kind.Columns); }
        }

        public Range Cells
        {
            get { return new Range(sheet, Live.top, left, bottom, right); }
        }

        public Range EntireRow
        {
            get { return new Range(sheet, Live.top, 1, bottom, Worksheet.MaxColumns, Kind.Rows); }
        }

        public Range EntireColumn
        {
            get { return new Range(sheet, 1, Live.left, Worksheet.MaxRows, right, Kind.Columns); }
        }

        /// <summary>Item(row, column): the cell counted from this range's top-left cell, from 1.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get
            {
                int row = Live.top + Convert.ToInt32(RowIndex) - 1, column = left + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(sheet, row, column, row, column);
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (Range area in AreaList)
            {
                if (kind == Kind.Rows)
                    for (int row = area.Live.top; row <= area.bottom; row++)
                        yield return new Range(sheet, row, area.left, row, area.right, Kind.Rows);
                else if (kind == Kind.Columns)
                    for (int column = area.left; column <= area.right; column++)
                        yield return new Range(sheet, area.Live.top, column, area.bottom, column, Kind.Columns);
                else
                    foreach (var p in area.Positions)
                        yield return new Range(sheet, p.Item1, p.Item2, p.Item1, p.Item2);
            }
        }

        /// <summary>
        /// What was entered: a string for one cell, else a 1-based object[,]. Set a string to
        /// fill every cell, or an array to fill the cells from its top-left item on.
        /// </summary>
        public object Formula
        {
            get
            {
                if (Live.top == bottom && left == right)
                    return sheet.Formula(top, left);
                var values = Array.CreateInstance(typeof(object), new[] { bottom - top + 1, right - left + 1 }, new[] { 1, 1 });
                foreach (var p in Positions)
                    values.SetValue(sheet.Formula(p.Item1, p.Item2), p.Item1 - top + 1, p.Item2 - left + 1);
                return values;
            }
            set
            {
                var values = value as Array;
                foreach (var p in Positions)
                {
                    if (values == null)
                        sheet.CellAt(p.Item1, p.Item2).Formula = Convert.ToString(value, CultureInfo.InvariantCulture);
                    else if (p.Item1 - top <= values.GetUpperBound(0) - values.GetLowerBound(0) && p.Item2 - left <= values.GetUpperBound(1) - values.GetLowerBound(1))
                        sheet.CellAt(p.Item1, p.Item2).Formula = Convert.ToString(values.GetValue(values.GetLowerBound(0) + p.Item1 - top, values.GetLowerBound(1) + p.Item2 - left), CultureInfo.InvariantCulture);
                }
            }
        }

        /// <summary>The shown text; null when the cells show different texts.</summary>
        public string Text
        {
            get
            {
                var texts = Positions.Select(p => sheet.Text(p.Item1, p.Item2, 0)).Distinct().Take(2).ToList();
                return texts.Count == 1 ? texts[0] : null;
            }
        }

        public object Select()
        {
            sheet.Application.Selection = this;
            return true;
        }

        /// <summary>
        /// Whole rows always shift up and whole columns left; any other block as Shift says
        /// (up when not given).
        /// </summary>
        public object Delete([Optional] object Shift)
        {
            bool wholeRows = left == 1 && right == Worksheet.MaxColumns, wholeColumns = Live.top == 1 && bottom == Worksheet.MaxRows;
            // When Shift is not given, a block shifts up unless it spans whole columns. Excel
            // instead picks the direction from the range's shape when the argument is omitted.
            bool toLeft = A1.Given(Shift) && Convert.ToInt32(Shift) == (int)XlDeleteShiftDirection.xlShiftToLeft;
            sheet.Delete(this, wholeRows || !wholeColumns && !toLeft);
            return true;
        }

        /// <summary>Removes the values and formats of the cells.</summary>
        public object Clear()
        {
            foreach (var p in Positions)
                sheet.cells.Remove(p);
            return true;
        }

        /// <summary>The first column's width (null when they differ); 0 hides the columns.</summary>
        public object ColumnWidth
        {
            // The standard 8.43 width and 15-point height are fixed here. Excel derives its
            // standard column width and row height from the workbook's default font.
            get { return Size(sheet.columnWidths, left, right, 8.43); }
            set { SetSize(sheet.columnWidths, left, right, value); }
        }

        /// <summary>The rows' height (null when they differ); 0 hides the rows.</summary>
        public object RowHeight
        {
            get { return Size(sheet.rowHeights, Live.top, bottom, 15.0); }
            set { SetSize(sheet.rowHeights, Live.top, bottom, value); }
        }

        private static object Size(Dictionary<int, double> sizes, int first, int last, double standard)
        {
            var found = Enumerable.Range(first, last - first + 1).Select(i => sizes.ContainsKey(i) ? sizes[i] : standard).Distinct().Take(2).ToList();
            return found.Count == 1 ? (object)found[0] : null;
        }

        private static void SetSize(Dictionary<int, double> sizes, int first, int last, object value)
        {
            for (int i = first; i <= last; i++)
                sizes[i] = Convert.ToDouble(value, CultureInfo.InvariantCulture);
        }

        public Font Font
        {
            get { return new Font(this); }
        }

        public Interior Interior
        {
            get { return new Interior(this); }
        }

        /// <summary>The format's value in the first cell, or the default when it was never set.</summary>
        internal object GetFormat(string name, object standard)
        {
            Cell cell;
            object value;
            // Only the first cell is read, so a range whose cells hold different values of this
            // format reports the first cell's value. Excel reports no single value for a mixed
            // format.
            return sheet.cells.TryGetValue((Live.top, left), out cell) && cell.Formats.TryGetValue(name, out value) ? value : standard;
        }

        internal void SetFormat(string name, object value)
        {
            foreach (var p in Positions)
                sheet.CellAt(p.Item1, p.Item2).Formats[name] = value;
        }

        /// <summary>
        /// Address(RowAbsolute, ColumnAbsolute, ReferenceStyle, External, RelativeTo), a
        /// parameterized property in Excel: "$A$1:$D$4" by default, R1C1 when asked, relative
        /// R1C1 parts counted from RelativeTo (A1 when not given).
        /// </summary>
        public string Address([Optional] object RowAbsolute, [Optional] object ColumnAbsolute, [Optional] object ReferenceStyle, [Optional] object External, [Optional] object RelativeTo)
        {
            bool rowAbsolute = !A1.Given(RowAbsolute) || (bool)RowAbsolute, columnAbsolute = !A1.Given(ColumnAbsolute) || (bool)ColumnAbsolute;
            bool r1c1 = A1.Given(ReferenceStyle) && Convert.ToInt32(ReferenceStyle) == (int)XlReferenceStyle.xlR1C1;
            Range origin = RelativeTo as Range;
            Func<int, int, string> cell = (row, column) => r1c1
                ? "R" + (rowAbsolute ? row.ToString() : Offset(row - (origin == null ? 1 : origin.Row))) + "C" + (columnAbsolute ? column.ToString() : Offset(column - (origin == null ? 1 : origin.Column)))
                : (columnAbsolute ? "$" : "") + A1.ColumnName(column) + (rowAbsolute ? "$" : "") + row;
            string address = string.Join(",", AreaList.Select(a => cell(a.Live.top, a.left) + (a.top == a.bottom && a.left == a.right ? "" : ":" + cell(a.bottom, a.right))));
            return A1.Given(External) && (bool)External ? "[" + sheet.Parent.Name + "]" + sheet.Name + "!" + address : address;
        }

        private static string Offset(int offset)
        {
            return offset == 0 ? "" : "[" + offset + "]";
        }

        /// <summary>
        /// End(Direction), Excel's Ctrl+arrow from the top-left cell: along the filled cells to
        /// the last one, or else to the next filled cell, or to the sheet's edge.
        /// </summary>
        public Range End(XlDirection Direction)
        {
            int rowStep = Direction == XlDirection.xlDown ? 1 : Direction == XlDirection.xlUp ? -1 : 0;
            int columnStep = Direction == XlDirection.xlToRight ? 1 : Direction == XlDirection.xlToLeft ? -1 : 0;
            int row = Live.top, column = left;
            Func<int, int, bool> inside = (r, c) => r >= 1 && r <= Worksheet.MaxRows && c >= 1 && c <= Worksheet.MaxColumns;
            Func<int, int, bool> filled = (r, c) => inside(r, c) && sheet.Formula(r, c) != "";
            if (filled(row, column) && filled(row + rowStep, column + columnStep))
                while (filled(row + rowStep, column + columnStep))
                {
                    row += rowStep;
                    column += columnStep;
                }
            else
                while (inside(row + rowStep, column + columnStep))
                {
                    row += rowStep;
                    column += columnStep;
                    if (filled(row, column))
                        break;
                }
            return new Range(sheet, row, column, row, column);
        }
    }

    public class Areas
    {
        private readonly List<Range> areas;

        internal Areas(List<Range> areas)
        {
            this.areas = areas;
        }

        public int Count
        {
            get { return areas.Count; }
        }

        public Range this[int Index]
        {
            get { return areas[Index - 1]; }
        }
    }

    /// <summary>Format values are kept as set (OLE colours as int); unset ones read as Excel's defaults.</summary>
    public class Font
    {
        private readonly Range range;

        internal Font(Range range)
        {
            this.range = range;
        }

        public object Color { get { return range.GetFormat("Color", 0); } set { range.SetFormat("Color", value); } }
        public object Bold { get { return range.GetFormat("Bold", false); } set { range.SetFormat("Bold", value); } }
        public object Italic { get { return range.GetFormat("Italic", false); } set { range.SetFormat("Italic", value); } }
        public object Size { get { return range.GetFormat("Size", 11.0); } set { range.SetFormat("Size", value); } }
        public object Name { get { return range.GetFormat("Name", "Calibri"); } set { range.SetFormat("Name", value); } }
        /// <summary>
        /// In this stub, Underline reads false until it is set. Excel reports an XlUnderlineStyle
        /// number instead, xlUnderlineStyleNone (-4142) for text that has no underline.
        /// </summary>
        public object Underline { get { return range.GetFormat("Underline", false); } set { range.SetFormat("Underline", value); } }
        public object Strikethrough { get { return range.GetFormat("Strikethrough", false); } set { range.SetFormat("Strikethrough", value); } }
    }

    public class Interior
    {
        private readonly Range range;

        internal Interior(Range range)
        {
            this.range = range;
        }

        /// <summary>White (16777215) until a fill is set.</summary>
        public object Color { get { return range.GetFormat("Interior.Color", 16777215); } set { range.SetFormat("Interior.Color", value); } }
    }

    public class Shape
    {
        private readonly Worksheet sheet;

        /// <summary>The stand-in's way to put a shape (a drawing, a button) on a sheet.</summary>
        public Shape(Worksheet sheet, string name)
        {
            this.sheet = sheet;
            Name = name;
        }

        public string Name { get; set; }

        /// <summary>Replace false adds the shape to shapes already selected.</summary>
        public object Select([Optional] object Replace)
        {
            object selection = sheet.Application.Selection;
            var shapes = selection is ShapeRange ? ((ShapeRange)selection).shapes : selection is Shape ? new List<Shape> { (Shape)selection } : null;
            if (A1.Given(Replace) && !(bool)Replace && shapes != null)
                sheet.Application.Selection = new ShapeRange(shapes.Concat(new[] { this }).ToList());
            else
                sheet.Application.Selection = this;
            return true;
        }
    }

    public class ShapeRange
    {
        internal readonly List<Shape> shapes;

        internal ShapeRange(List<Shape> shapes)
        {
            this.shapes = shapes;
        }

        public int Count
        {
            get { return shapes.Count; }
        }
    }
}
