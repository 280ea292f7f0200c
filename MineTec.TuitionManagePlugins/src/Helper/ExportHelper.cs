/*
 * Exports the rows of a DevExpress grid TableView to XLSX, XLS or CSV files, and expands bill
 * number ranges. Each export first asks the user for a path through a save dialog whose filter and
 * extensions come from the export options controller. It then runs the grid's export under a
 * splash screen that shows progress and reports any exception in a message box. After a successful
 * export it asks whether to open the file. An empty path from a cancelled dialog ends the export
 * silently.
 */
using System;
using System.Collections.Generic;
using DevExpress.XtraPrinting;
using System.Windows;
using DevExpress.Xpf.Grid;
using DevExpress.Export;
using DevExpress.XtraPrinting.Native.ExportOptionsControllers;
using MineTec.TuitionManagePlugins.Helper;
using DevExpress.Xpf.Core;
using Microsoft.Win32;
using MineTec.TuitionManagePlugins.ViewModels;
using DevExpress.XtraPrinting.Native;
using DevExpress.XtraPrinting.Localization;
using MineTec.TuitionManagePlugins.Views.CommonControl;

namespace MineTec.TuitionManagePlugins.Helper {
    public class ExportHelper {
        /// <summary>
        /// Grid view passed to the constructor; all three export methods write its contents.
        /// </summary>
        readonly TableView view;

        public ExportHelper(TableView view) {
            this.view = view;
        }

        public void ExportToXlsx() {
            // The plain XlsxExportOptions only selects the controller for the dialog's filter and
            // extensions, while a separate XlsxExportOptionsEx instance is passed to the export
            // and raises the progress events.
            string fileName = GetFileName(new XlsxExportOptions());
            Export<XlsxExportOptionsEx>((file, options) => view.ExportToXlsx(file, options), fileName, new XlsxExportOptionsEx());
        }

        public void ExportToXls() {
            string fileName = GetFileName(new XlsExportOptions());
            Export<XlsExportOptionsEx>((file, options) => view.ExportToXls(file, options), fileName, new XlsExportOptionsEx());
        }

        public void ExportToCsv() {
            string fileName = GetFileName(new CsvExportOptions());
            Export<CsvExportOptionsEx>((file, options) => view.ExportToCsv(file, options), fileName, new CsvExportOptionsEx());
        }

        void Export<T>(Action<string, T> exportToFile, string fileName, T options) where T : ExportOptionsBase {
            // An empty name means the dialog was cancelled or gave no path, so nothing is exported
            // and no message is shown.
            if(string.IsNullOrEmpty(fileName))
                return;
            try {
                ExportCore(exportToFile, fileName, options);
            }
            catch(Exception e) {
                // Also catches failures from the open-file prompt and launch, which run inside
                // ExportCore after the export itself.
                DXMessageBox.Show(e.Message, "Error", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        void ExportCore<T>(Action<string, T> exportToFile, string fileName, T options) where T : ExportOptionsBase {
            DXSplashScreen.Show<ExportWaitIndicator>(WindowStartupLocation.CenterScreen);
            ((IDataAwareExportOptions)options).ExportProgress += ExportProgress;
            try {
                exportToFile(fileName, options);
            }
            finally {
                ((IDataAwareExportOptions)options).ExportProgress -= ExportProgress;
                DXSplashScreen.Close();
            }
            // Reached only when the export finished without throwing.
            if(ShouldOpenExportedFile())
                ProcessLaunchHelper.StartProcess(fileName, false);
        }

        void ExportProgress(System.ComponentModel.ProgressChangedEventArgs ea) {
            // Progress is reported against a fixed maximum of 100, matching ProgressPercentage.
            DXSplashScreen.Progress(ea.ProgressPercentage, 100);
        }

        static string GetFileName(ExportOptionsBase options) {
            return GetFileName(ExportOptionsControllerBase.GetControllerByOptions(options));
        }

        static string GetFileName(ExportOptionsControllerBase controller) {
            SaveFileDialog dialog = CreateSaveFileDialog(controller);
            // A false or null dialog result, or an empty name, both return string.Empty, which
            // Export treats as a cancel.
            if(dialog.ShowDialog() != true || string.IsNullOrEmpty(dialog.FileName))
                return string.Empty;
            // The controller's first extension is passed as the default along with the full list
            // of allowed extensions.
            return FileHelper.SetValidExtension(dialog.FileName, controller.FileExtensions[0], controller.FileExtensions);
        }

        static SaveFileDialog CreateSaveFileDialog(ExportOptionsControllerBase controller) {
            // The dialog opens with "Document" as the suggested name and only the controller's
            // filter types.
            return new SaveFileDialog {
                Title = PreviewLocalizer.GetString(PreviewStringId.SaveDlg_Title),
                ValidateNames = true,
                FileName = "Document",
                Filter = controller.Filter
            };
        }

        static bool ShouldOpenExportedFile() {
            // Asks whether the user wants to view the file; the answer decides if the exported
            // file is launched.
            return CommonModelBase.ShowTipMessage("是否需要查看文件？");
        }

        /// <summary>
        /// Expands "start-end" entries into single numbers padded to the width of start. For
        /// example, "0098-0101" gives 0098, 0099, 0100, 0101. Every entry needs a '-', or parts[1]
        /// throws. Non-numeric parts throw in Convert.ToInt64, and a start greater than end adds
        /// nothing. Duplicates across entries are kept.
        /// </summary>
        public static List<string> ConvertBillNumbersByList(List<string> ranges) {
            List<string> billNumbers = new List<string>();
            foreach (string range in ranges) {
                string[] parts = range.Split('-');
                string start = parts[0];
                string end = parts[1];
                //计算号码长度                                  
                int width = start.Length;
                // Equal halves are added as written without parsing, so "A12-A12" works even
                // though it is not numeric.
                if (start == end) {
                    billNumbers.Add(start);
                }
                else {
                    long s1 = Convert.ToInt64(start);
                    long s2 = Convert.ToInt64(end);
                    // For a start of width 4 this builds "{0:0000}", so 99 prints as 0099; a
                    // number wider than the start, as in "98-100", prints in full as 100 and is
                    // not cut.
                    string format = "{0:";
                    for (int i = 0; i < width; i++) {
                        format += "0";
                    }
                    format += "}";

                    //输出s1到s2的号码,自动补零  
                    for (long n = s1; n <= s2; n++) {
                        billNumbers.Add(string.Format(format, n));
                    }
                }
            }
            return billNumbers;
        }
    }
}
