// Stand-in for the called members of the paid spreadsheet library: opening a workbook, reading
// cells, filling the smart markers of a receipt template and saving it hand on to NPOI; the sheet
// background is the first picture the workbook holds.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    /// <summary>
    /// 保存格式
    /// </summary>
    public enum FileFormatType
    {
        Xlsx
    }

    /// <summary>
    /// 工作簿
    /// </summary>
    public class Workbook
    {
        internal IWorkbook Inner { get; }

        public Workbook(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                Inner = WorkbookFactory.Create(stream);
            }
            Worksheets = new WorksheetCollection(this);
        }

        public WorksheetCollection Worksheets { get; }
    }

    /// <summary>
    /// 工作表集合
    /// </summary>
    public class WorksheetCollection
    {
        private readonly Workbook workbook;

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public Worksheet this[int index] => new Worksheet(workbook, workbook.Inner.GetSheetAt(index));
    }

    /// <summary>
    /// 工作表
    /// </summary>
    public class Worksheet
    {
        internal Workbook Workbook { get; }

        internal ISheet Inner { get; }

        internal Worksheet(Workbook workbook, ISheet sheet)
        {
            Workbook = workbook;
            Inner = sheet;
            Cells = new Cells(sheet);
        }

        public Cells Cells { get; }

        /// <summary>
        /// 背景图（票据的底图）：工作簿中的第一张图片，没有时为 null
        /// </summary>
        public byte[] BackgroundImage => Workbook.Inner.GetAllPictures().Cast<IPictureData>().FirstOrDefault()?.Data;
    }

    /// <summary>
    /// 单元格集合
    /// </summary>
    public class Cells
    {
        private readonly ISheet sheet;

        internal Cells(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column] => new Cell(sheet.GetRow(row)?.GetCell(column));
    }

    /// <summary>
    /// 单元格
    /// </summary>
    public class Cell
    {
        private readonly ICell cell;

        internal Cell(ICell cell)
        {
            this.cell = cell;
        }

        /// <summary>
        /// 单元格显示的文字，空单元格为空字符串
        /// </summary>
        public string StringValue => cell == null ? string.Empty : new DataFormatter().FormatCellValue(cell);
    }

    /// <summary>
    /// 按模板中的标记 &amp;=$名称 填入数据
    /// </summary>
    public class WorkbookDesigner
    {
        /// <summary>
        /// Only the &amp;=$name variable form is recognised here. Aspose.Cells smart markers also
        /// accept data-source field forms such as &amp;=Source.Field.
        /// </summary>
        private static readonly Regex Marker = new Regex(@"&=\$([A-Za-z0-9_.]+)");

        private readonly Dictionary<string, object> dataSources = new Dictionary<string, object>();

        private IWorkbook workbook;

        public void Open(string file)
        {
            using (var stream = File.OpenRead(file))
            {
                workbook = WorkbookFactory.Create(stream);
            }
        }

        public void SetDataSource(string name, object value)
        {
            dataSources[name] = value;
        }

        /// <summary>
        /// 替换全部标记；没有数据的标记被清空，单元格只有一个标记且数据为数字时写入数字
        /// </summary>
        public void Process()
        {
            for (int s = 0; s < workbook.NumberOfSheets; s++)
            {
                foreach (IRow row in workbook.GetSheetAt(s))
                {
                    foreach (ICell cell in row.Cells.Where(c => c.CellType == CellType.String))
                    {
                        string text = cell.StringCellValue;
                        Match whole = Marker.Match(text);
                        if (!whole.Success) continue;
                        if (whole.Value == text && dataSources.TryGetValue(whole.Groups[1].Value, out object value) && (value is int || value is decimal || value is double))
                        {
                            cell.SetCellValue(System.Convert.ToDouble(value));
                            continue;
                        }
                        cell.SetCellValue(Marker.Replace(text, m => dataSources.TryGetValue(m.Groups[1].Value, out object v) ? v?.ToString() ?? string.Empty : string.Empty));
                    }
                }
            }
        }

        /// <summary>
        /// The format argument is ignored, and the workbook is written in whatever format the
        /// template had, unlike Aspose.Cells, which saves in the requested format.
        /// </summary>
        public void Save(string file, FileFormatType type)
        {
            using (var stream = File.Create(file))
            {
                workbook.Write(stream);
            }
        }
    }
}
