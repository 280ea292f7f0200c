/*
 * Wraps one OrderBillInfo for a row in the bill list and turns it into print and cancel actions.
 * Each action first builds a PayItemContent with ConvertContent. It then passes that to
 * ExcelHelper.AssemblyModelByObjOrSave and uses the first returned path as the bill image.
 * Printing sends a BatchPrintViewModel over the MvvmLight Messenger. Cancelling sends an
 * OpenBillCancelViewParam and then reads back its IsCancel flag. Cover print and cancel act only
 * when BillType is 1, while repair print has no such check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System.IO;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage.Order
{
    /// <summary>
    /// 订单票据列表
    /// </summary>
    public class OrderBillInfoModel : CommonModelBase
    {

        /// <summary>
        /// The constructor stores this without a null check, and every getter and command handler
        /// dereferences it, so it must be non-null.
        /// </summary>
        private OrderBillInfo _orderBillInfo;

        public OrderBillInfo OrderBillInfo { get { return _orderBillInfo; } }

        /// <summary>
        /// Builds the payer label from the record. With no student number only the ID card is
        /// added, giving "Name(ID)". Otherwise student number, class and ID card follow in that
        /// order, giving "Name(S01,C2,ID)".
        /// </summary>
        public string PaymentName
        {
            get
            {
                if (string.IsNullOrEmpty(_orderBillInfo.PayStuNum))
                {
                    return string.Format("{0}({1})", _orderBillInfo.PaymentName, _orderBillInfo.PayIdCard);
                }
                else
                {
                    return string.Format("{0}({1},{2},{3})", _orderBillInfo.PaymentName, _orderBillInfo.PayStuNum, _orderBillInfo.PayAdminClass, _orderBillInfo.PayIdCard);
                }
            }
        }

        private int _index;
        public int Index
        {
            get { return _index; }
            // MvvmLight's Set raises the change notification only when the new value differs from
            // the stored one.
            set { Set("Index", ref _index, value); }
        }

        private bool _isChecked;

        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set("IsChecked", ref _isChecked, value); }
        }


        public OrderBillInfoModel(OrderBillInfo orderBillInfo)
        {
            _orderBillInfo = orderBillInfo;
        }

        /// <summary>
        /// 票据作废是否可用
        /// 活动收据不可以打票据
        /// </summary>
        public bool  BillTypeValid
        {
            // Only BillType 1 counts as valid, and CoverPrint and InValidBill both do nothing for
            // any other value.
            get
            {
                return _orderBillInfo.BillType==1;
            }
        }
   

        #region 命令

        /// <summary>
        /// 封面打印
        /// </summary>
        public ICommand CoverPrintCommand { get; set; }

        /// <summary>
        /// 修复打印
        /// </summary>
        public ICommand RepairPrintCommand { get; set; }

        /// <summary>
        /// 作废票据
        /// </summary>
        public ICommand InValidCommand { get; set; }

        #endregion
        #region 重写方法
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The commands are null until this override runs, and each one binds a single private
            // handler.
            CoverPrintCommand = new RelayCommand(CoverPrint);
            RepairPrintCommand = new RelayCommand(RepairPrint);
            InValidCommand = new RelayCommand(InValidBill);
        }
        #endregion
        #region 事件处理

        /// <summary>
        /// 作废票据
        /// </summary>
        private void InValidBill()
        {
            // Cancel flow: check the template id, reset the image folder, render the bill image,
            // open the cancel window, then report success if the window set IsCancel.
            if (BillTypeValid)
            {
                //检测模板
                if (string.IsNullOrEmpty(_orderBillInfo.BillTemplateNameId))
                {
                    ShowMessage("未找到票据模板。");
                    return;
                }
                //清空文件夹
                string url = System.IO.Path.Combine(ExcelHelper.GetFileUrl(), "CreateImgs");
                // The CreateImgs folder is deleted with all its contents and recreated empty
                // before this bill's image is generated.
                if (System.IO.Directory.Exists(url))
                {
                    System.IO.Directory.Delete(url, true);
                }
                System.IO.Directory.CreateDirectory(url);

                OpenBillCancelViewParam param = new OpenBillCancelViewParam();
                param.OrderBillInfo = this._orderBillInfo;
                PayItemContent content = ConvertContent();
                try
                {
                    //生成票据图片
                    string filePath = ExcelHelper.AssemblyModelByObjOrSave(new List<PayItemContent>() { content },this.OrderBillInfo.ChargeName,this.OrderBillInfo.HandleName).First();

                    param.Url = filePath;
                }
                catch (Exception ex)
                {
                    // If generation or First() throws, the error is only logged and the cancel
                    // window still opens with Url left unassigned. First() throws when the
                    // returned list is empty.
                    Log.SaveAs(GetType(), "【票据作废】方法异常：" + ex.Message, null);
                }
                // MvvmLight's Send calls registered recipients synchronously, so any handler of
                // the cancel window has already had its chance to set IsCancel when the next line
                // reads it.
                Messenger.Default.Send(param, MessageTokenType.OpenBillCancelWindow);

                if (param.IsCancel)
                {
                    Messenger.Default.Send(true, MessageTokenType.BillCancelSuccess);
                }
            }
        }

        /// <summary>
        /// 修复打印
        /// </summary>
        private void RepairPrint()
        {
            // Repair print skips both the BillType check and the print-count check, and opens the
            // print view with isCover false.
            OpenPrintView(false);
        }

        /// <summary>
        /// 获取已打印份数
        /// </summary>
        /// <returns></returns>
        public int GetPrintCount()
        {
            int num = 0;
            // A null PrintNum becomes an empty string. TryParse leaves num at 0 for empty or
            // non-numeric text, so "3" gives 3 and "abc" gives 0.
            int.TryParse(_orderBillInfo.PrintNum ?? string.Empty, out num);
            return num;
        }

        /// <summary>
        /// 封面打印
        /// </summary>
        private void CoverPrint()
        {
            if (BillTypeValid)
            {
                //判断是否打印过
                int num = GetPrintCount();
                // Any earlier print makes the user confirm first, and declining returns before the
                // print view opens.
                if (num > 0)
                {
                    //是否覆盖打印
                    if (!CommonModelBase.ShowTipMessage("该票据已经打印过，是否继续打印")) return;
                }
                OpenPrintView(true);
            }
        }
        private void OpenPrintView(bool isCover)
        {
            try
            {
                // isCover is passed straight through as the first constructor argument: true from
                // CoverPrint and false from RepairPrint.
                BatchPrintViewModel viewModel = new BatchPrintViewModel(isCover, false);
                PayItemContent content = ConvertContent();
                // The image folder is not reset here. Any exception, including First() on an empty
                // result, skips the Send and shows the failure message instead.
                string filePath = ExcelHelper.AssemblyModelByObjOrSave(new List<PayItemContent>() { content },this.OrderBillInfo.ChargeName,this.OrderBillInfo.HandleName).First();
                // Both the image path and the content object go to the print view, so it has the
                // rendered image and the data behind it.
                viewModel.AddPhoto(string.Empty, filePath, 1, content);

                //这里发送票据打印命令
                Messenger.Default.Send<BatchPrintViewModel>(viewModel, MessageTokenType.OpenBillBatchPrintWindow);
            }
            catch (Exception ex)
            {
                Log.SaveAs("打印失败", ex);
                ShowMessage("打印失败。");
            }
        }

        /// <summary>
        /// 订单票据转票据长图对象
        /// </summary>
        /// <returns></returns>
        public PayItemContent ConvertContent()
        {
            // Produces a PayItemContent with exactly one BillInfoItem, in which BillNum and
            // BillText both receive BillNo.
            PayItemContent content = new PayItemContent();
            content.CreateTime = _orderBillInfo.CreateTime;
            BillInfoItem billInfo = new BillInfoItem();
            content.RegistrationNum = _orderBillInfo.RegistrationNum;
            content.Id = _orderBillInfo.Id;
            content.PayName = _orderBillInfo.PaymentName;
            content.GradeName = _orderBillInfo.GradeName;
            content.StuNumber = _orderBillInfo.PayStuNum;
            content.AdminClass = _orderBillInfo.PayAdminClass;
            content.IdCard = _orderBillInfo.PayIdCard;
            content.OrderNumber = _orderBillInfo.OrderNum;
            content.Major = _orderBillInfo.Major;
            content.Enrollment = _orderBillInfo.Enrollment;
            content.AdmissionNum = _orderBillInfo.AdmissionNum;
            content.StudentSex = _orderBillInfo.StudentSex;
            content.HandleName = _orderBillInfo.HandleName;
            content.ChargeName = _orderBillInfo.ChargeName;
            content.OrderIds = _orderBillInfo.OrderIds;
            // billInfo is placed in the list before its fields are filled. The list holds the same
            // reference, so the later assignments are visible through BillingItemVOList.
            content.BillingItemVOList = new List<BillInfoItem>() { billInfo };
            billInfo.Id = _orderBillInfo.BillId;
            billInfo.TemplateName = _orderBillInfo.BillTemplateName;
            billInfo.TemplateNameId = _orderBillInfo.BillTemplateNameId;
            billInfo.BillNum = _orderBillInfo.BillNo;
            billInfo.BillText = _orderBillInfo.BillNo;
            billInfo.TollItemList = new List<TollItemList>();
            billInfo.SelectedBillNumber = _orderBillInfo.XfBillNoteId;
            TollItemList tollItem;
            // ItemAndTypeVOList must be non-null. Each entry becomes one TollItemList in the same
            // order, and every entry gets the order-level Major as its MajorName.
            foreach (OrderBillItemInfo item in _orderBillInfo.ItemAndTypeVOList)
            {
                tollItem = new TollItemList();
                tollItem.ItemCode = item.ItemCode;
                tollItem.ItemName = item.ItemName;
                tollItem.Name = item.Name;
                tollItem.ItemType = item.ItemType;
                tollItem.ItemTypeName = item.ItemTypeName;
                tollItem.PayAmt = item.PayAmt;
                tollItem.TermId = item.TermId;
                tollItem.TermName = item.TermName;
                tollItem.ItemId = item.ItemId;
                tollItem.ShouldFeeAmt = item.ShouldFeeAmt;
                tollItem.MajorName = content.Major;
                billInfo.TollItemList.Add(tollItem);
            }
            return content;
        }
        #endregion
    }
}
