/*
 * Keeps this machine's plugin settings in one lazily loaded object that is read from and written
 * to an XML file. The static helpers all go through the same Instance. Each save helper sets one
 * member and then rewrites the whole file, so the file holds every member of the shared instance
 * as it is at that moment. The readers never hand back null: a missing search type becomes an
 * empty string, and missing lists become new empty lists.
 */
using System.Collections.Generic;
using System.IO;
using CommonHelper;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.XML
{
    /// <summary>
    /// 本机配置：收费查询方式、票据模板、选用的票据本与打印机，保存在插件目录的 AppConfig.xml
    /// </summary>
    public class AppConfig
    {
        /// <summary>
        /// Cached shared instance. It is created on the first read of Instance and never reloaded,
        /// so changes made to the file while the program runs are not seen.
        /// </summary>
        private static AppConfig instance;

        /// <summary>
        /// 当前配置，首次使用时从文件读取，文件不存在时为空配置
        /// </summary>
        public static AppConfig Instance
        {
            get
            {
                if (instance == null)
                {
                    // When the loader returns null, a default instance is used; nothing is written
                    // to disk until something calls Save.
                    instance = XMLDataHelper.LoadXmlFile<AppConfig>(FilePath) ?? new AppConfig();
                }
                return instance;
            }
        }

        private static string FilePath
        {
            // Recomputed on every access from ExcelHelper.GetFileUrl(), so the file goes wherever
            // that call points at the time.
            get { return Path.Combine(ExcelHelper.GetFileUrl(), "AppConfig.xml"); }
        }

        /// <summary>
        /// 收费时查询学生的方式（名称）
        /// </summary>
        public string SearchFeesType { get; set; }

        /// <summary>
        /// 票据模板列表（JSON）
        /// </summary>
        public string Template { get; set; }

        /// <summary>
        /// 各票据模板选用的票据本（JSON，BillTextConfigModel 列表）
        /// </summary>
        public string SelectedBillText { get; set; }

        /// <summary>
        /// 各票据模板使用的打印机
        /// </summary>
        public List<SetupPrinterModel> SetupPrinters { get; set; } = new List<SetupPrinterModel>();

        /// <summary>
        /// 写入文件
        /// </summary>
        public void Save()
        {
            // Creates the folder first so the write does not fail when the directory is missing;
            // CreateDirectory does nothing if the folder already exists.
            Directory.CreateDirectory(Path.GetDirectoryName(FilePath));
            XMLDataHelper.SaveConfig<AppConfig>(FilePath, this);
        }

        /// <summary>
        /// 保存票据模板列表
        /// </summary>
        public void SaveTemplate(string template)
        {
            Template = template;
            Save();
        }

        /// <summary>
        /// 上次查询收费项目所用的类型
        /// </summary>
        public static string GetSearchFeesType()
        {
            return Instance.SearchFeesType ?? string.Empty;
        }

        /// <summary>
        /// 保存查询收费项目所用的类型
        /// </summary>
        public static void SaveSearchFeesType(string typeName)
        {
            Instance.SearchFeesType = typeName;
            Instance.Save();
        }

        /// <summary>
        /// 各模板选用的票据本，没有时为空列表
        /// </summary>
        public static List<BillTextConfigModel> GetTemplateBillTexts()
        {
            if (string.IsNullOrEmpty(Instance.SelectedBillText))
                return new List<BillTextConfigModel>();
            // A JSON null deserializes to null, which is replaced by an empty list so callers can
            // loop over the result without checks.
            return Instance.SelectedBillText.ToObject<List<BillTextConfigModel>>() ?? new List<BillTextConfigModel>();
        }

        /// <summary>
        /// 保存各模板选用的票据本（JSON）
        /// </summary>
        public static void SaveSelectedBillText(string json)
        {
            Instance.SelectedBillText = json;
            Instance.Save();
        }

        /// <summary>
        /// 各模板使用的打印机，没有时为空列表
        /// </summary>
        public static List<SetupPrinterModel> GetSetupPrinterModels()
        {
            // Returns a shallow copy. Callers can add or remove entries without touching the
            // cached list until they pass a list to SaveSetupPrinter, but the printer objects
            // themselves are shared.
            return new List<SetupPrinterModel>(Instance.SetupPrinters ?? new List<SetupPrinterModel>());
        }

        /// <summary>
        /// 保存各模板使用的打印机
        /// </summary>
        public static void SaveSetupPrinter(List<SetupPrinterModel> printers)
        {
            // Stores the caller's list itself, not a copy, so later changes to that list also
            // change the cached settings.
            Instance.SetupPrinters = printers;
            Instance.Save();
        }
    }
}
