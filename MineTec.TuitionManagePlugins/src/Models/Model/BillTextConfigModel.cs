namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 本地保存的票据模板选用的票据本
    /// </summary>
    public class BillTextConfigModel
    {
        /// <summary>
        /// 票据本编号
        /// </summary>
        public string BillTextID { get; set; }

        /// <summary>
        /// 票据本名称
        /// </summary>
        public string BillTextName { get; set; }

        /// <summary>
        /// 票据模板编号
        /// </summary>
        public string TempLateID { get; set; }
    }
}
