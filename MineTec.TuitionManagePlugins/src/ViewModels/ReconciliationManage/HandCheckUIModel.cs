using System.Collections.Generic;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 手工对账的一行
    /// </summary>
    public class HandCheckUIModel : ViewModelBase
    {
        /// <summary>
        /// 订单Id
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// 订单号
        /// </summary>
        public string OrderNo { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        public decimal OrderAmount { get; set; }

        /// <summary>
        /// 订单类型
        /// </summary>
        public string OrderType { get; set; }

        /// <summary>
        /// 付款账号
        /// </summary>
        public string PayAccount { get; set; }

        /// <summary>
        /// 付款时间
        /// </summary>
        public string PayTime { get; set; }

        /// <summary>
        /// 对账状态名称（用于筛选）
        /// </summary>
        public string CheckStautsName { get; set; }

        /// <summary>
        /// 对账状态（用于排序）
        /// </summary>
        public string ReconciliationStatus { get; set; }

        /// <summary>
        /// 已对平的订单：全选时只勾选这些行
        /// </summary>
        public bool IsNormal
        {
            get { return CheckStautsName == "已对平"; }
        }

        private List<HandThridReconciliationVO> thridReconciliationVOList;
        /// <summary>
        /// 对上的第三方（POS）记录
        /// </summary>
        public List<HandThridReconciliationVO> ThridReconciliationVOList
        {
            get { return thridReconciliationVOList; }
            set { Set(ref thridReconciliationVOList, value); }
        }

        private bool isSelected;
        /// <summary>
        /// 是否勾选
        /// </summary>
        public bool IsSelected
        {
            get { return isSelected; }
            set { Set(ref isSelected, value); }
        }
    }
}
