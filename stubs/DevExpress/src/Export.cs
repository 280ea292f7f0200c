// Stand-in for the DevExpress export members that ExportHelper calls: export options and their
// controllers, the grid's TableView export (the rows shown, written with NPOI as xlsx or xls, or
// as csv), the message box, the splash screen and the small helpers around the save dialog.
using System;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Export;
using DevExpress.XtraPrinting;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

namespace DevExpress.Export
{
    public delegate void ExportProgressCallback(ProgressChangedEventArgs ea);

    /// <summary>
    /// 导出进度
    /// </summary>
    public interface IDataAwareExportOptions
    {
        event ExportProgressCallback ExportProgress;
    }
}

namespace DevExpress.XtraPrinting
{
    /// <summary>
    /// 导出选项
    /// </summary>
    public class ExportOptionsBase : IDataAwareExportOptions
    {
        public event ExportProgressCallback ExportProgress;

        internal void OnProgress(int percent)
        {
            ExportProgress?.Invoke(new ProgressChangedEventArgs(percent, null));
        }
    }

    public class XlsxExportOptions : ExportOptionsBase { }

    public class XlsExportOptions : ExportOptionsBase { }

    public class CsvExportOptions : ExportOptionsBase { }

    public class XlsxExportOptionsEx : XlsxExportOptions { }

    public class XlsExportOptionsEx : XlsExportOptions { }

    public class CsvExportOptionsEx : CsvExportOptions { }
}

namespace DevExpress.XtraPrinting.Native.ExportOptionsControllers
{
    /// <summary>
    /// 一种导出格式的扩展名与保存对话框的筛选
    /// </summary>
    public class ExportOptionsControllerBase
    {
        public string[] FileExtensions { get; private set; }

        public string Filter { get; private set; }

        public static ExportOptionsControllerBase GetControllerByOptions(ExportOptionsBase options)
        {
            // Any options other than xlsx or xls fall through to csv here, whereas DevExpress has
            // a controller for each export format.
            string extension = options is XlsxExportOptions ? ".xlsx" : options is XlsExportOptions ? ".xls" : ".csv";
            return new ExportOptionsControllerBase { FileExtensions = new[] { extension }, Filter = string.Format("{0}文件|*{1}", extension.TrimStart('.').ToUpper(), extension) };
        }
    }
}

namespace DevExpress.XtraPrinting.Native
{
    public static class FileHelper
    {
        /// <summary>
        /// 扩展名不在 extensions 中时加上默认扩展名
        /// </summary>
        public static string SetValidExtension(string fileName, string defaultExtension, string[] extensions)
        {
            return extensions.Contains(Path.GetExtension(fileName), StringComparer.OrdinalIgnoreCase) ? fileName : fileName + defaultExtension;
        }
    }

    public static class ProcessLaunchHelper
    {
        /// <summary>
        /// 用系统关联的程序打开文件
        /// </summary>
        public static void StartProcess(string fileName, bool waitForExit)
        {
            Process process = Process.Start(new ProcessStartInfo(fileName) { UseShellExecute = true });
            if (waitForExit) process?.WaitForExit();
        }
    }
}

namespace DevExpress.XtraPrinting.Localization
{
    public enum PreviewStringId
    {
        SaveDlg_Title
    }

    public static class PreviewLocalizer
    {
        public static string GetString(PreviewStringId id)
        {
            // Returns the same text for every id and culture, unlike DevExpress, which looks up
            // the localized string for the id.
            return "另存为";
        }
    }
}

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// 消息框
    /// </summary>
    public static class DXMessageBox
    {
        public static MessageBoxResult Show(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Shows the plain WPF message box rather than DevExpress's themed one.
            return MessageBox.Show(messageBoxText, caption, button, icon);
        }
    }

    /// <summary>
    /// 能显示进度的等待窗体
    /// </summary>
    public interface ISplashScreen
    {
        void Progress(double value, double maxValue);
    }

    /// <summary>
    /// 等待窗体：同一时刻一个
    /// </summary>
    public static class DXSplashScreen
    {
        private static Window splash;

        public static void Show<T>(WindowStartupLocation startupLocation) where T : Window, new()
        {
            // The splash window is created and shown on the calling thread, unlike DevExpress's
            // DXSplashScreen, which runs it on a separate thread.
            splash = new T { WindowStartupLocation = startupLocation };
            splash.Show();
        }

        public static void Progress(double value, double maxValue)
        {
            (splash as ISplashScreen)?.Progress(value, maxValue);
        }

        public static void Close()
        {
            splash?.Close();
            splash = null;
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// 表格视图：导出其所在表格显示的行与列
    /// </summary>
    public class TableView : FrameworkElement
    {
        /// <summary>
        /// 所在的表格
        /// </summary>
        public DataGrid Grid { get; internal set; }

        public void ExportToXlsx(string file, XlsxExportOptionsEx options)
        {
            ExportWorkbook(new XSSFWorkbook(), file, options);
        }

        public void ExportToXls(string file, XlsExportOptionsEx options)
        {
            ExportWorkbook(new HSSFWorkbook(), file, options);
        }

        public void ExportToCsv(string file, CsvExportOptionsEx options)
        {
            var text = new StringBuilder();
            foreach (string[] row in Rows(options))
            {
                text.AppendLine(string.Join(",", row.Select(v => v.Contains(",") || v.Contains("\"") ? "\"" + v.Replace("\"", "\"\"") + "\"" : v)));
            }
            File.WriteAllText(file, text.ToString(), Encoding.UTF8);
        }

        private void ExportWorkbook(IWorkbook workbook, string file, ExportOptionsBase options)
        {
            ISheet sheet = workbook.CreateSheet("Sheet1");
            int r = 0;
            foreach (string[] values in Rows(options))
            {
                IRow row = sheet.CreateRow(r++);
                for (int c = 0; c < values.Length; c++)
                {
                    // Every value is written as text, so numbers and dates lose their type, unlike
                    // DevExpress's data-aware export, which keeps cell types.
                    row.CreateCell(c).SetCellValue(values[c]);
                }
            }
            using (var stream = File.Create(file))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// 标题行与各数据行：显示的、绑定了字段的列，按列绑定的路径取值
        /// </summary>
        private System.Collections.Generic.IEnumerable<string[]> Rows(ExportOptionsBase options)
        {
            var columns = Grid.Columns.Where(c => c.Visibility == Visibility.Visible && !string.IsNullOrEmpty(Path(c))).ToList();
            yield return columns.Select(c => c.Header?.ToString() ?? string.Empty).ToArray();
            var items = Grid.Items.Cast<object>().Where(i => i != CollectionView.NewItemPlaceholder).ToList();
            for (int i = 0; i < items.Count; i++)
            {
                yield return columns.Select(c => Value(items[i], c)).ToArray();
                options.OnProgress((i + 1) * 100 / items.Count);
            }
        }

        private static string Path(DataGridColumn column) => ((column as DataGridBoundColumn)?.Binding as Binding)?.Path?.Path;

        private static string Value(object item, DataGridColumn column)
        {
            object value = item;
            foreach (string name in Path(column).Split('.'))
            {
                value = value?.GetType().GetProperty(name)?.GetValue(value);
            }
            return value?.ToString() ?? string.Empty;
        }
    }

    /// <summary>
    /// 表格：WPF 的 DataGrid，View 为导出用的表格视图
    /// </summary>
    public class GridControl : DataGrid
    {
        private TableView view;

        public TableView View
        {
            get { return view; }
            set
            {
                view = value;
                view.Grid = this;
            }
        }
    }

    /// <summary>
    /// 合计项
    /// </summary>
    public class GridSummaryItem
    {
        public string DisplayFormat { get; set; }
    }

    /// <summary>
    /// 合计的数据
    /// </summary>
    public class GridTotalSummaryData
    {
        public GridSummaryItem Item { get; set; }

        public object Value { get; set; }
    }
}
