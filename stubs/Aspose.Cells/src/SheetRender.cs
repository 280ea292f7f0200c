// Stand-in for the renderer of the paid spreadsheet library: a plain picture of the sheet's cell
// texts, line by line, drawn with WPF, and printing that picture on the named printer.
using System.IO;
using System.Linq;
using System.Printing;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using NPOI.SS.UserModel;

namespace Aspose.Cells.Rendering
{
    /// <summary>
    /// 输出选项
    /// </summary>
    public class ImageOrPrintOptions
    {
        public System.Drawing.Imaging.ImageFormat ImageFormat { get; set; }

        public bool OnePagePerSheet { get; set; }

        public bool OnlyArea { get; set; }
    }

    /// <summary>
    /// 把工作表输出为图片或打印
    /// </summary>
    public class SheetRender
    {
        private readonly Worksheet sheet;

        /// <summary>
        /// This stub drops the options, so image format, one-page-per-sheet and area settings have
        /// no effect, unlike Aspose.Cells, which renders by them.
        /// </summary>
        public SheetRender(Worksheet sheet, ImageOrPrintOptions options)
        {
            this.sheet = sheet;
        }

        private DrawingVisual Draw()
        {
            var formatter = new DataFormatter();
            var visual = new DrawingVisual();
            using (DrawingContext context = visual.RenderOpen())
            {
                context.DrawRectangle(Brushes.White, null, new Rect(0, 0, 800, 600));
                double y = 10;
                foreach (IRow row in sheet.Inner)
                {
                    string line = string.Join("  ", row.Cells.Select(c => formatter.FormatCellValue(c)).Where(t => t.Length > 0));
                    if (line.Length == 0) continue;
                    context.DrawText(new FormattedText(line, System.Globalization.CultureInfo.CurrentCulture, FlowDirection.LeftToRight,
                        new Typeface("SimSun"), 14, Brushes.Black, 1.0), new Point(10, y));
                    y += 20;
                }
            }
            return visual;
        }

        /// <summary>
        /// 把第 page 页保存为 PNG
        /// </summary>
        public void ToImage(int page, string file)
        {
            // The page argument is ignored: the output is always one 800×600 PNG of plain cell
            // text, unlike Aspose.Cells, which renders the requested page.
            var bitmap = new RenderTargetBitmap(800, 600, 96, 96, PixelFormats.Pbgra32);
            bitmap.Render(Draw());
            var encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(file))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>
        /// 在指定打印机上打印
        /// </summary>
        public void ToPrinter(string printerName)
        {
            using (var server = new LocalPrintServer())
            {
                PrintQueue.CreateXpsDocumentWriter(server.GetPrintQueue(printerName)).Write(Draw());
            }
        }
    }
}
