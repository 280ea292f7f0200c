using System.Collections.Generic;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;

namespace MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange
{
    /// <summary>
    /// 收费标准变更的一行：学生的一个收费项目
    /// </summary>
    public class StudentCriterionChange : ViewModelBase
    {
        /// <summary>
        /// 学生及其变更前后的标准
        /// </summary>
        public StudentCriterionInfo info { get; set; }

        /// <summary>
        /// 收费项目明细Id
        /// </summary>
        public string id { get; set; }

        /// <summary>
        /// 序号（同一学生的各行相同）
        /// </summary>
        public int Index { get; set; }

        /// <summary>
        /// 同一学生各行共用的标识
        /// </summary>
        public string GroupKey { get; set; }

        /// <summary>
        /// 收费项目编码
        /// </summary>
        public string ItemCode { get; set; }

        /// <summary>
        /// 收费项目名称
        /// </summary>
        public string ChargeName { get; set; }

        private string chargeMoney;
        /// <summary>
        /// 应收金额
        /// </summary>
        public string ChargeMoney
        {
            get { return chargeMoney; }
            set { Set(ref chargeMoney, value); }
        }

        /// <summary>
        /// 减免金额
        /// </summary>
        public string ExemptAmt { get; set; }

        /// <summary>
        /// 确认的减免金额
        /// </summary>
        public decimal ExemptSureAmt { get; set; }

        private decimal viewExemptSureAmt;
        /// <summary>
        /// 界面上填写的减免金额（保存时发送）
        /// </summary>
        public decimal ViewExemptSureAmt
        {
            get { return viewExemptSureAmt; }
            set { Set(ref viewExemptSureAmt, value); }
        }

        private string realityAmt;
        /// <summary>
        /// 实际消费金额
        /// </summary>
        public string RealityAmt
        {
            get { return realityAmt; }
            set { Set(ref realityAmt, value); }
        }

        /// <summary>
        /// 实缴金额
        /// </summary>
        public string RealityCollectAmt { get; set; }

        /// <summary>
        /// 学期
        /// </summary>
        public string SysTermName { get; set; }

        /// <summary>
        /// 行政班
        /// </summary>
        public string AdminClassName { get; set; }

        /// <summary>
        /// 在读专业
        /// </summary>
        public string IsUseName { get; set; }

        /// <summary>
        /// 变更后的专业
        /// </summary>
        public string ChangeSpecialtyName { get; set; }

        /// <summary>
        /// 是否可以变更
        /// </summary>
        public bool StuIsChange { get; set; }

        /// <summary>
        /// 可选的住宿标准
        /// </summary>
        public List<FeeDormitoryVOList> FeeDormitoryVOList { get; set; }

        private FeeDormitoryVOList selectedItem;
        /// <summary>
        /// 选中的住宿标准
        /// </summary>
        public FeeDormitoryVOList SelectedItem
        {
            get { return selectedItem; }
            set { Set(ref selectedItem, value); }
        }

        /// <summary>
        /// 是否显示住宿标准的选择
        /// </summary>
        public bool IsShowFeeDormitoryVO { get; set; }

        /// <summary>
        /// 复制一行
        /// </summary>
        public StudentCriterionChange Clone()
        {
            return (StudentCriterionChange)MemberwiseClone();
        }
    }
}
