// Stand-in for GemBox.Spreadsheet: the members the plug-in uses; SaveXls writes the .xls through NPOI (HSSF).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Keeps each worksheet's cells in memory, keyed by (row, column) and created on first access,
    /// so even reading a cell through Cells or Rows adds it. SaveXls walks each sheet's cells in
    /// row-then-column order and writes them to a new .xls file through NPOI. Doubles and dates
    /// keep their type; any other non-null value is written as text. Cells with the same fill
    /// colour and borders share one NPOI style, built once per Style.Key, while date cells take
    /// only the dd.MM.yyyy hh:mm format.
    /// </summary>
    public enum IndividualBorder { Top, Bottom, Left, Right }

    public enum LineStyle { None, Thin }

    public class FillPattern
    {
        internal Color? Color;

        public void SetSolid(Color color) { Color = color; }
    }

    public class CellBorder
    {
        public LineStyle LineStyle;
    }

    public class CellBorders
    {
        internal readonly CellBorder[] All = { new CellBorder(), new CellBorder(), new CellBorder(), new CellBorder() };

        public CellBorder this[IndividualBorder border] { get { return All[(int)border]; } }
    }

    public class CellStyle
    {
        public readonly FillPattern FillPattern = new FillPattern();
        public readonly CellBorders Borders = new CellBorders();

        internal string Key
        {
            get
            {
                string key = FillPattern.Color.HasValue ? FillPattern.Color.Value.ToArgb().ToString() : "-";
                foreach (CellBorder b in Borders.All) key += (int)b.LineStyle;
                return key;
            }
        }
    }

    public class ExcelCell
    {
        public object Value;
        public readonly CellStyle Style = new CellStyle();
    }

    public class CellRange
    {
        readonly ExcelWorksheet sheet;
        readonly int row;

        internal CellRange(ExcelWorksheet sheet, int row)
        {
            this.sheet = sheet;
            this.row = row;
        }

        public ExcelCell this[int column] { get { return sheet.Cells[row, column]; } }
    }

    public class ExcelRow
    {
        public readonly CellRange Cells;

        internal ExcelRow(CellRange cells) { Cells = cells; }
    }

    public class ExcelRowCollection
    {
        readonly ExcelWorksheet sheet;

        internal ExcelRowCollection(ExcelWorksheet sheet) { this.sheet = sheet; }

        public ExcelRow this[int row] { get { return new ExcelRow(new CellRange(sheet, row)); } }
    }

    public class ExcelCellCollection
    {
        internal readonly SortedDictionary<Tuple<int, int>, ExcelCell> All = new SortedDictionary<Tuple<int, int>, ExcelCell>();

        public ExcelCell this[int row, int column]
        {
            get
            {
                var key = Tuple.Create(row, column);
                ExcelCell cell;
                if (!All.TryGetValue(key, out cell)) All[key] = cell = new ExcelCell();
                return cell;
            }
        }
    }

    public class ExcelWorksheet
    {
        public readonly string Name;
        public readonly ExcelCellCollection Cells = new ExcelCellCollection();
        public readonly ExcelRowCollection Rows;

        internal ExcelWorksheet(string name)
        {
            Name = name;
            Rows = new ExcelRowCollection(this);
        }
    }

    public class ExcelWorksheetCollection : List<ExcelWorksheet>
    {
        public ExcelWorksheet Add(string name)
        {
            var sheet = new ExcelWorksheet(name);
            Add(sheet);
            return sheet;
        }
    }

    public class ExcelFile
    {
        public readonly ExcelWorksheetCollection Worksheets = new ExcelWorksheetCollection();

        public void SaveXls(string fileName)
        {
            var book = new HSSFWorkbook();
            var styles = new Dictionary<string, ICellStyle>();
            ICellStyle dateStyle = book.CreateCellStyle();
            dateStyle.DataFormat = book.CreateDataFormat().GetFormat("dd.MM.yyyy hh:mm");
            foreach (ExcelWorksheet sheet in Worksheets)
            {
                ISheet s = book.CreateSheet(sheet.Name);
                foreach (var pair in sheet.Cells.All)
                {
                    IRow row = s.GetRow(pair.Key.Item1) ?? s.CreateRow(pair.Key.Item1);
                    ICell cell = row.CreateCell(pair.Key.Item2);
                    ExcelCell c = pair.Value;
                    if (c.Value is DateTime) { cell.SetCellValue((DateTime)c.Value); cell.CellStyle = dateStyle; continue; }
                    if (c.Value is double) cell.SetCellValue((double)c.Value);
                    else if (c.Value != null) cell.SetCellValue(c.Value.ToString());
                    ICellStyle style;
                    if (!styles.TryGetValue(c.Style.Key, out style)) styles[c.Style.Key] = style = Create(book, c.Style);
                    cell.CellStyle = style;
                }
            }
            using (var file = new FileStream(fileName, FileMode.Create)) book.Write(file);
        }

        static ICellStyle Create(HSSFWorkbook book, CellStyle from)
        {
            ICellStyle style = book.CreateCellStyle();
            if (from.FillPattern.Color.HasValue)
            {
                Color c = from.FillPattern.Color.Value;
                style.FillForegroundColor = book.GetCustomPalette().FindSimilarColor(c.R, c.G, c.B).Indexed;
                style.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            }
            BorderStyle[] b = Array.ConvertAll(from.Borders.All, x => x.LineStyle == LineStyle.Thin ? BorderStyle.Thin : BorderStyle.None);
            style.BorderTop = b[0];
            style.BorderBottom = b[1];
            style.BorderLeft = b[2];
            style.BorderRight = b[3];
            return style;
        }
    }
}
