/*
 * Backs a dialog where bill numbers are entered per order and saved in one request. Assigning
 * DataSource runs CheckBillNo, which requires every template to have at least one positive numeric
 * bill text and then rebuilds the shared _saveRequest, with one entry per order and one sub-entry
 * per filled bill row, each carrying its template's largest bill text. ConfimSaveCommand runs
 * SaveBillInfos, which sends that prepared request through IPrintBillServer and, on status 1,
 * disables submission and passes the returned ids to mySaveBill. SetInfo has to run before
 * DataSource is assigned, because its ids are copied into the request only inside CheckBillNo.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.ObjectModel;
using System.Windows;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    /// <summary>
    /// 保存票据信息
    /// </summary>
    public class SaveBillInfoViewModel : CommonModelBase
    {

        /// <summary>
        /// 是否可以提交
        /// </summary>
        private bool _confimEnabled = true;
        /// <summary>
        /// 是否可以提交
        /// </summary>
        public bool ConfimEnabled 
        {
            get
            {
                return _confimEnabled;
            }
            set
            {
                Set(ref _confimEnabled, value);
            }
        }

        // 其他数据录入
        private ObservableCollection<PrintBillModel2> _dataSource;
        
        /// <summary>
        /// 票据信息 ps:列表启用验证
        /// </summary>
        public ObservableCollection<PrintBillModel2> DataSource 
        {
            get
            {
                return _dataSource;
            }
            set
            {
                Set(ref _dataSource, value);

                // CheckBillNo runs only from this setter, so edits inside the collection after
                // assignment do not rebuild _saveRequest.
                CheckBillNo();
            }
        }


        /// <summary>
        /// A single request object is reused: CheckBillNo overwrites its three fields in place, and
        /// SaveBillInfos sends it as it stands.
        /// </summary>
        OpenSaveBillInfo _saveRequest = new OpenSaveBillInfo();

        /// <summary>
        /// 票据保存成功
        /// </summary>
        /// <param name="serverid">返回的服务器id</param>
        public delegate void SaveBillSuccessful(List<string> serverid);
        /// <summary>
        /// 票据保存成功
        /// </summary>
        public SaveBillSuccessful mySaveBill;


        // 服务器返回id-收费操作员
        private string _handlerId = null;
        // 专业缴费项id
        private string _chargeId = null;

        /// <summary>
        /// 存入所需信息
        /// </summary>
        /// <param name="handlerid">收费操作员id</param>
        /// <param name="chargid">专业缴费项id</param>
        public void SetInfo(string handlerid,string chargid) 
        {
            // These values reach _saveRequest only when CheckBillNo next runs, not here.
            this._handlerId = handlerid;
            this._chargeId = chargid;
        }

        /// <summary>
        /// 提交请求
        /// </summary>
        public ICommand ConfimSaveCommand{get;set;}

        protected override void Initialize()
        {
            base.Initialize();
            // The RelayCommand has no CanExecute, so enabling is expressed only through
            // ConfimEnabled.
            ConfimSaveCommand = new GalaSoft.MvvmLight.Command.RelayCommand(SaveBillInfos);
        }

        /// <summary>
        /// 根据数据启用提交
        /// </summary>
        private void CheckBillNo()
        {

            if (null == DataSource)
            {
                // _saveRequest is left unchanged here.
                ConfimEnabled = false;
                return;
            }


            IPrintBillServer server = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            List<BillOrderVoItem> BillOrderVOList = new List<BillOrderVoItem>();


            // 各个种类票据最大号码集合
            Dictionary<string, string> BillMaxNumbers = new Dictionary<string, string>();

            // 1.对模板进行分组，找出其最大号
            var templateGroups = DataSource.GroupBy(p => p.TemplateId);
            // For each template, every BillText is parsed as an int and the text of the largest
            // positive one is kept; failed parses set theNumber to 0 and are ignored. E.g. "0012",
            // "15" and "abc" give maxBillText "15". The original text is kept, so leading zeros
            // survive when that entry is the maximum.
            foreach (var item in templateGroups)
            {
                var billTexts = item.ToList().Select(c => c.BillText).ToList();
                int maxNumber = 0;
                string maxBillText = "0";
                int theNumber = 0;
                foreach (var billText in billTexts)
                {
                    int.TryParse(billText, out theNumber);
                    if (theNumber > maxNumber) { maxNumber = theNumber; maxBillText = billText; }

                }
                // A template whose texts are all empty, zero or non-numeric gets no entry here,
                // which the count check below turns into a disabled submit.
                if (maxNumber > 0)
                {
                    BillMaxNumbers.Add(item.Key, maxBillText);
                }
                
            }
            // 表示有些模板没有填写票据号
            if (BillMaxNumbers.Count != templateGroups.Count())
            {
                // Leaving early also skips rebuilding _saveRequest, so it keeps earlier content.
                ConfimEnabled = false;
                return;
            }


            // The second pass groups rows by OrderNo to build one BillOrderVoItem for each order
            // that has at least one filled bill.
            var orderList = DataSource.GroupBy(c => c.OrderNo);
            foreach (var item in orderList)
            {
                var oneOrder = item.ToList();
                BillOrderVoItem orderbillmodel = new BillOrderVoItem();
                // OrderIds come from the first row of the group only; FirstOrDefault cannot return
                // null here because GroupBy yields no empty groups.
                orderbillmodel.orderId = string.Join(",", oneOrder.FirstOrDefault().OrderIds);
                List<templateAndBillNoteInfoVOItem> templateAndBillNoteInfoVOList = new List<templateAndBillNoteInfoVOItem>();
                foreach (var data in oneOrder)
                {
                    // 先不包含杂项费的录入
                    if (string.IsNullOrEmpty(data.BillText))
                    {
                        continue;
                    }
                    // userId is overwritten by each row with a bill number, so the order ends up
                    // with the BillInfo.Id of the last such row.
                    orderbillmodel.userId = data.BillInfo.Id;
                    templateAndBillNoteInfoVOItem templateBill = new templateAndBillNoteInfoVOItem();
                    // 考虑到可以编辑
                    templateBill.billNoteId = data.BillId;
                    templateBill.billNumber = data.BillText;
                    // 待录入票据：票据前缀
                    templateBill.prefix = data.BillPrefix;
                    // After the count check, every template has an entry, so each row gets its
                    // group's largest text, e.g. "15" for all rows of that template.
                    if (BillMaxNumbers.ContainsKey(data.TemplateId))
                    {
                        templateBill.maxNumber = BillMaxNumbers[data.TemplateId];
                    }
                    else
                    {
                        continue;
                    }

                    // The detail ids are joined with commas, e.g. ["a","b"] becomes "a,b".
                    templateBill.specialtyItemIds = string.Join(",", data.XfFeeOrderDetailIds);
                    templateAndBillNoteInfoVOList.Add(templateBill);

                }

                // 如果票据列表有值
                if (templateAndBillNoteInfoVOList.Count>0)
                {
                    // Orders whose rows all have an empty BillText are left out of the request
                    // entirely.
                    orderbillmodel.templateAndBillNoteInfoVOList = templateAndBillNoteInfoVOList;
                    BillOrderVOList.Add(orderbillmodel);   
                }
              
            }


            // 组装数据
            _saveRequest.billOrderVOList = BillOrderVOList;
            _saveRequest.chargeId = _chargeId;
            _saveRequest.handleId = _handlerId;
            // 数据有效，可以提交（之前无效的数据源曾禁用提交）
            ConfimEnabled = true;

        }


        /// <summary>
        /// 保存票据
        /// </summary>
        private async void SaveBillInfos()
        {
            // Nothing is sent without a DataSource; otherwise the request built by the most recent
            // complete CheckBillNo is sent without being rebuilt.
            if (null != this.DataSource)
            {
                IPrintBillServer server = SimpleIoc.Default.GetInstance<IPrintBillServer>();

                // 现在保存票据相关信息
                var reply = await server.SaveBillInfo(_saveRequest);
                // Only Status 1 counts as success; a null reply or any other status shows the
                // failure message.
                if (null!=reply && reply.Status == 1)
                {
                    // After a successful save, submission is disabled through ConfimEnabled.
                    ConfimEnabled = false;

                    if (null != mySaveBill)
                    {
                        // 回传服务器销售id
                        mySaveBill(reply.Result);
                    }
                }
                else
                {
                    ShowMessage("保存票据失败！");
                    if (null != reply)
                    {
                        // Failure details are logged only when a reply exists; a null reply just
                        // shows the message.
                        Log.SaveAs("#84#保存票据失败！ msg=" + reply.Message + " , result=" + reply.Result);
                    }
                }
            }
        }



    }
}
