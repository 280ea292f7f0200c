/*
 * Backs a window for searching unused bill books page by page and building a selection that can
 * span pages. The selection is sent through the messenger to one of two screens, chosen by the use
 * type given at construction. Initialize fills the type and template filters, each with a leading
 * "全部" entry that has an empty code. The query command clears the selection and loads the first
 * page, and Navigate fetches that page from BillMangeServer and rebuilds DataSource with new row
 * objects. The add, remove and select-all commands keep SelectedUnuseBill in step with the rows'
 * IsSelected flags, matching books by Id so a selection survives page changes.
 */
using AutoCompleteTextBox.Model;
using CommonHelper.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Server;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage
{
    public class BillRebackWindowModel : PageModelBase
    {
        /// <summary>
        /// Decides which message token SelectedCompleate uses, and so which screen receives the
        /// selection.
        /// </summary>
        public enum BillRebackWindowUseType
        {
            BillRebackWindow,
            BillCancellation
        };

        #region "   内部变量定义区域   "

        /// <summary>
        /// 窗口的使用场景
        /// </summary>
        private BillRebackWindowUseType _wintype = new BillRebackWindowUseType();

        /// <summary>
        /// 查询页面标题
        /// </summary>
        string _title = null;

        /// <summary>
        /// 票据类型列表
        /// </summary>
        List<BillTypeModel> _billTypes = null;

        /// <summary>
        /// 票据模版列表
        /// </summary>
        List<BillTemplateModel> _billTemplateData = null;

        /// <summary>
        /// 表格数据列表
        /// </summary>
        private ObservableCollection<BillUnuseUIModel> _dataGrid = new ObservableCollection<BillUnuseUIModel>();

        /// <summary>
        /// 票据编码
        /// </summary>
        private string _billNum = null;

        /// <summary>
        /// 票据类型
        /// </summary>
        BillTypeModel _billtype = null;

        /// <summary>
        /// 票据模版Id
        /// </summary>
        private string _billTemplateId = string.Empty;

        /// <summary>
        /// 分页控件的页面数据
        /// </summary>
        PageModelBase _splitPage = null;

        /// <summary>
        /// 已选择的未使用票据
        /// </summary>
        private ObservableCollection<BillUnuseUIModel> _selectedUnuseBill = new ObservableCollection<BillUnuseUIModel>();

        #endregion

        #region  "  构造函数    "

        /// <summary>
        /// 票据退回窗口使用构造函数
        /// </summary>
        public BillRebackWindowModel()
        {
        }

        /// <summary>
        /// 窗口使用构造函数。
        /// </summary>
        /// <param name="usetype"></param>
        public BillRebackWindowModel(BillRebackWindowUseType usetype)
        {
            // The only place the use type is set, since WindowUseType has no setter.
            _wintype = usetype;
        }

        #endregion

        #region    " 外部属性定义区域  "

        /// <summary>
        /// 窗口用途
        /// </summary>
        public BillRebackWindowUseType WindowUseType
        {
            get { return _wintype; }
        }

        /// <summary>
        /// 查询页面标题
        /// </summary>
        public string Title
        {
            get { return _title; }
            set { Set(ref _title, value); }
        }
        /// <summary>
        /// 票据池中未使用的票据列表
        /// </summary>

        public ObservableCollection<BillUnuseUIModel> DataSource
        {
            get { return _dataGrid; }
            set
            {
                Set(ref _dataGrid, value);
            }
        }

        /// <summary>
        /// 票据类型
        /// </summary>
        public List<BillTypeModel> BillTypeData
        {
            get { return _billTypes; }
            set { Set("BillTypeData", ref _billTypes, value); }
        }

        /// <summary>
        /// 票据模板
        /// </summary>
        public List<BillTemplateModel> BillTemplateData
        {
            get { return _billTemplateData; }
            set { Set("BillTemplateData", ref _billTemplateData, value); }
        }

        /// <summary>
        /// 票据编码
        /// </summary>
        public string BillNum
        {
            get { return _billNum; }
            set
            {
                // Null or empty text becomes "" so Trim cannot throw; surrounding spaces are
                // dropped, so " 123 " is stored as "123".
                if (string.IsNullOrEmpty(value))
                    value = "";
                Set(ref _billNum, value.Trim());
            }
        }

        /// <summary>
        /// 票据类型
        /// </summary>
        public BillTypeModel SelectedBillType
        {
            get { return _billtype; }
            set
            {
                Set(ref _billtype, value);
            }
        }

        /// <summary>
        /// 票据模板ID
        /// </summary>
        public string SelectedBillTemplateId
        {
            get { return _billTemplateId; }
            set
            {
                Set(ref _billTemplateId, value);
            }
        }

        public PageModelBase PageModel
        {
            get { return _splitPage; }
            set { Set(ref _splitPage, value); }
        }

        /// <summary>
        /// 已选择的未使用票据
        /// </summary>
        public ObservableCollection<BillUnuseUIModel> SelectedUnuseBill
        {
            get
            {
                return _selectedUnuseBill;
            }
            set
            {
                Set(ref _selectedUnuseBill, value);
            }
        }
        #endregion

        #region    " 外部命令定义区域 "

        /// <summary>
        /// 选择完成
        /// </summary>
        public ICommand SelectedCommand { get; set; }

        /// <summary>
        /// 查询
        /// </summary>
        public ICommand QueryNotUsedListCommand { get; set; }

        /// <summary>
        /// 票据去选
        /// </summary>
        public ICommand RemoveCommand { get; set; }

        /// <summary>
        /// 票据选中
        /// </summary>
        public ICommand AddCommand { get; set; }

        /// <summary>
        /// 选中当前页数据
        /// </summary>
        public ICommand SelectAllCommand { get; set; }

        #endregion

        #region   "  方法定义区域 "

        /// <summary>
        /// 消息注册的方法
        /// </summary>
        protected override void RegisterEvent()
        {
            base.RegisterEvent();

            // A new search always starts from the first page and drops the earlier selection.
            QueryNotUsedListCommand = new RelayCommand(QueryNotUsedList);

            SelectedCommand = new RelayCommand(SelectedCompleate);

            // Bound to the header checkbox, whose bool value ticks or unticks every row on the
            // current page.
            SelectAllCommand = new RelayCommand<bool>(CheckboxSelected);

            // AddCommand and RemoveCommand both receive a bill number as text; RemoveCommand also
            // accepts "all".
            AddCommand = new RelayCommand<string>(AddBill);

            RemoveCommand = new RelayCommand<string>(RemoveBill);
        }

        /// <summary>
        /// 窗口初始化
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();

            List<BillTypeModel> res = new List<BillTypeModel>();
            res.AddRange(CommonDataHelper.BillTypes);
            // A leading "全部" entry with an empty DictCode, which Navigate sends as the type filter
            // when it is chosen.
            BillTypeModel allTypes = new BillTypeModel() { DictCode = "", DictName = "全部", };

            res.Insert(0, allTypes);
            BillTypeData = res;
            // Preselecting the first entry keeps _billtype non-null, because Navigate reads
            // _billtype.DictCode without a check.
            SelectedBillType = res.FirstOrDefault();

            List<BillTemplateModel> tmps = new List<BillTemplateModel>();
            tmps.AddRange(CommonDataHelper.BillTemplates);
            BillTemplateModel allTemplates = new BillTemplateModel() { TemplateName = "全部", Id = "" };
            tmps.Insert(0, allTemplates);
            // No template is preselected; _billTemplateId starts as an empty string, so the first
            // query is sent with an empty template filter.
            BillTemplateData = tmps;
        }

        /// <summary>
        /// 查询未被使用的票据集合
        /// </summary>
        private void QueryNotUsedList()
        {
            // Selections from an earlier search are discarded before the new results load.
            if (null != SelectedUnuseBill)
            {
                SelectedUnuseBill.Clear();
            }
            // Pages are counted from 1 here; Navigate lowers the number by one.
            Navigate(1);
        }

        /// <summary>
        /// 页面数据变化后，执行查询
        /// </summary>
        protected async override void Navigate(int number)
        {
            // The page number is zero-based from here on. For example, a call with 1 passes 0 to
            // both the base class and the server.
            number--;
            //设置当前页面
            base.Navigate(number);

            if (null != DataSource)
            {
                // Cleared before the await, so the grid stays empty when the query fails or finds
                // nothing.
                DataSource.Clear();
            }

            BillMangeServer server = new BillMangeServer();

            // Sends the current filter fields, so edits to the filters apply to every page change,
            // not only to a new query.
            Json_QueryNotUsedList res = await server.QueryNotUsedList(_billNum, _billtype.DictCode, _billTemplateId, number);

            if ((null == res) || (res.Status < 1))
            {
                ShowMessage("查询可用的票据本时失败！");
                return;
            }
            // A successful status with no result body ends the query without a message box.
            if (null == res.Result)
            {
                Console.WriteLine("##202#未使用的票据本，查询失败");
                return;
            }
            if (res.Result.Content.Count < 1)
            {
                ShowMessage("没有可用的票据本。");
                return;
            }
            // Paging information is updated only when the page has rows.
            LoadPageInfo(res.Result);
            List<Json_QueryBillNotUsedVo> list = res.Result.Content;

            //更新数据源。
            ObservableCollection<BillUnuseUIModel> rows = new ObservableCollection<BillUnuseUIModel>();

            // New row objects are made on every load, and IsSelected is not set here, which is why
            // selection matching elsewhere uses Id rather than object identity.
            foreach (Json_QueryBillNotUsedVo vo in list)
            {
                BillUnuseUIModel item = new BillUnuseUIModel()
                {
                    BillNo = vo.BillNo,  // 票据编号
                    BillTemplateID = vo.BillTemplateID, // 票据模板ID
                    NotUsedBill = vo.NotUsedBill,  // 未使用张数
                    BillTemplateName = vo.BillTemplateName, //票据模板名称
                    BillType = vo.BillType,   //票据类型
                    BillTypeName = vo.BillTypeName,
                    Id = vo.Id,

                    TotalBillNumber = vo.TotalBillNumber, // 总张数。
                };

                rows.Add(item);
            }

            // Replacing the whole collection raises the change notification for DataSource, so the
            // grid rebinds to the new rows.
            DataSource = rows;
        }

        /// <summary>
        /// 选中已选择的数据，返回到会计退票页面
        /// </summary>
        private void SelectedCompleate()
        {
            // Both branches pass the _selectedUnuseBill instance; only the token differs, and it
            // decides whether the cancellation screen or the return screen receives the selection.
            if (_wintype == BillRebackWindowUseType.BillCancellation)
            {
                //发送已选择的数据到  票据注销功能
                Messenger.Default.Send<IList<BillUnuseUIModel>>(_selectedUnuseBill,
               MessageTokenType.BillUnuseSelected_BillCancellation.ToString());
            }
            else
            {
                //发送已选择的数据到  会计退票功能
                Messenger.Default.Send<IList<BillUnuseUIModel>>(_selectedUnuseBill,
                MessageTokenType.BillUnuseSelected_BillRebackWindow.ToString());
            }
        }
        /// <summary>
        /// 添加
        /// 
        /// </summary>
        /// <param name="billno"></param>
        private void AddBill(string billno)
        {
            // Called after a row's checkbox has changed: the row's current IsSelected decides
            // whether it is added to or removed from the selection. Only the first row with that
            // bill number on the current page is considered. Each page load makes new row objects,
            // so a book is matched in the selection by its Id.
            var m = DataSource.Where(c => c.BillNo == billno).FirstOrDefault();
            // A bill number not on the current page is ignored.
            if (null != m)
            {
                if (m.IsSelected)
                {
                    if (!_selectedUnuseBill.Any(c => c.Id == m.Id))
                        _selectedUnuseBill.Add(m);
                }
                else
                {
                    // When the book is not in the selection, FirstOrDefault gives null and Remove
                    // simply returns false.
                    _selectedUnuseBill.Remove(_selectedUnuseBill.FirstOrDefault(c => c.Id == m.Id));
                }
            }
        }

        /// <summary>
        /// 全选
        /// </summary>
        /// <param name="sel"></param> 
        private void CheckboxSelected(bool sel)
        {
            // Acts only on the rows of the current page; the Id check keeps a book from being
            // added twice, also when its page was loaded again.
            foreach (var item in _dataGrid)
            {
                // Every row on the page gets the checkbox value, including rows already in the
                // selection.
                item.IsSelected = sel;
                if (sel)
                {
                    if (!_selectedUnuseBill.Any(c => c.Id == item.Id))
                    {
                        _selectedUnuseBill.Add(item);
                    }
                }
                else
                {
                    // Rows not in the selection give null here, and removing null changes nothing.
                    _selectedUnuseBill.Remove(_selectedUnuseBill.FirstOrDefault(c => c.Id == item.Id));
                }
            }
        }

        /// <summary>
        /// 删除
        /// </summary>
        /// <param name="billno"></param>
        private void RemoveBill(string billno)
        {
            // "all" stands for every ticked row on the current page; selected books from other
            // pages stay in the selection.
            if (billno == "all")
            {
                foreach (BillUnuseUIModel item in DataSource)
                {
                    if (item.IsSelected)
                    {
                        item.IsSelected = false;
                        _selectedUnuseBill.Remove(_selectedUnuseBill.FirstOrDefault(c => c.Id == item.Id));
                    }
                }
            }
            else
            {
                // Only the first row with this bill number on the current page is considered.
                var item = DataSource.Where(c => c.BillNo == billno).FirstOrDefault();
                if (null != item)
                {
                    // The book is removed from the selection by Id before its row is unticked.
                    _selectedUnuseBill.Remove(_selectedUnuseBill.FirstOrDefault(c => c.Id == item.Id));
                    item.IsSelected = false;
                }
            }
        }
        #endregion
    }
}
