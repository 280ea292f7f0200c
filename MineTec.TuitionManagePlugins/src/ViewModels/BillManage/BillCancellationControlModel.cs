/*
 * Collects bill ranges chosen for cancellation, validates them together with a reason, and submits
 * them to IPrintBillServer. Selected rows arrive through the messenger and are added as clones,
 * skipping bill numbers already listed. Rows can be removed one at a time or by selection, and
 * selection can be toggled for all rows. RegisterMessenger resolves the service from SimpleIoc, so
 * Commit depends on it having run first. A successful commit clears the list; a failed one shows a
 * prompt and logs the server message.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using CommonHelper.Json;
using System.Text.RegularExpressions;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage
{
    public class BillCancellationControlModel : CommonModelBase
    {
        internal IPrintBillServer _service;
        /// <summary>
        /// Each BillNo appears here at most once, because BillUnuseSelected skips numbers already
        /// present.
        /// </summary>
        protected ObservableCollection<BillUnuseUIModel> _dataGrid = new ObservableCollection<BillUnuseUIModel>();

        /// <summary>
        /// 数据
        /// </summary>
        public ObservableCollection<BillUnuseUIModel> DataSource
        {
            get => _dataGrid;
            set => Set(ref _dataGrid,value);
        }
        private string _remark;
        public string Remark
        {
            get
            {
                return _remark;
            }
            set
            {
                // Null and empty both become "" before trimming. Remark is therefore never null
                // once set, and whitespace-only input ends up empty, which Commit rejects.
                if(string.IsNullOrEmpty(value))
                {
                    value = ""; 
                }
                Set(ref _remark, value.Trim());
            }
        }

        public ICommand CommitBillCancellationCommand { get; set; }
        public ICommand RemoveCommand { get; set; }
        public ICommand SelectAllCommand { get; set; }
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            //提交作废
            CommitBillCancellationCommand = new RelayCommand(Commit);
            // The parameter is a BillNo, or "all" to remove every row marked IsSelected.
            RemoveCommand = new RelayCommand<string>(RemoveBill);
            SelectAllCommand = new RelayCommand<bool>(SelectedAll);
        }

        protected override void RegisterMessenger()
        {
            _service = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IPrintBillServer>();

            base.RegisterMessenger();
            // The token is the enum's name string, so a sender must pass that same string to reach
            // this handler.
            Messenger.Default.Register<IList<BillUnuseUIModel>>(this, MessageTokenType.BillUnuseSelected_BillCancellation.ToString(), (selbills) =>
            {
                BillUnuseSelected(selbills);
            });
        }
        /// <summary>
        /// 提交作废
        /// </summary>
        protected virtual async void Commit()
        {
            if(string.IsNullOrEmpty(_remark))
            {
                ShowMessage("请输入票据作废的原因。");
                return;
            }
            if (_dataGrid.Count < 1)
            {
                ShowMessage("请选择要作废的票据本！");
                return;
            }
            // Only the first run of digits is compared. For example, "NO00123" yields "00123",
            // which parses as 123, so prefixes and leading zeros are ignored.
            var regex = new Regex(@"\d{1,}");
            foreach(var item in _dataGrid)
            {
                if(string.IsNullOrEmpty(item.BeginNumber) ||string.IsNullOrEmpty(item.EndNumber) )
                {
                    ShowMessage("作废的起始、结束票据号都不能为空。");
                    return;
                }
                var match = regex.Match(item.BeginNumber);
                var beg = match.Value;
                match = regex.Match(item.EndNumber);
                var end = match.Value;
                var begnum = 0d;
                // A failed parse leaves 0, so a number with no digits (Match.Value is "") compares
                // as 0.
                double.TryParse(beg, out begnum);
                var endnum = 0d;
                double.TryParse(end, out endnum);
                // Example: begin "A100" and end "A099" give 100 > 99, which stops the whole
                // commit. Equal numbers pass as a one-bill range.
                if(begnum>endnum)
                {
                    ShowMessage("作废的起始票据号必须小于等于作废的结束票据号！");
                    return;
                }
            }

            var result = await _service.CommitUsedBillCancel(_remark, _dataGrid);
            // A null result or a Status below 1 counts as failure, and the list is kept as it is.
            if (null == result || result.Status < 1)
            {
                ShowMessage("作废的起始票据号/作废的结束票据号必须是票据本下领用的有效状态的票据号！");
                if(null!=result)
                    Log.SaveAs(this.GetType(), "票据作废：" + result.Message);
            }
            else
            {
                ShowMessage("票据作废——成功！");
                if (null != this.DataSource)
                {
                    // The grid is emptied only after a successful commit.
                    this.DataSource.Clear();
                }
            }
            
        }
        private void RemoveBill(string billno)
        {
            // For a single number, only the first matching row is removed. If none matches, item
            // is null and Remove returns false, changing nothing.
            if (billno != "all")
            {
                var item = _dataGrid.FirstOrDefault(c => c.BillNo == billno);
                    _dataGrid.Remove(item);
            }
            else
            {
                for (var i = 0; i < _dataGrid.Count(); i++)
            {
                var item = _dataGrid[i];
                if (item.IsSelected)
                {
                    _dataGrid.Remove(item);
                    // Stepping i back after a removal keeps the loop from skipping the row that
                    // shifted into index i.
                    i--;
                }
            }
            }
        }
        /// <summary>
        /// 取到选择的可作废的票据
        /// </summary>
        /// <param name="sels"></param>
        protected void BillUnuseSelected(IList<BillUnuseUIModel> sels)
        {
            foreach (var itm in sels)
            {
                // Rows are matched by BillNo, and an incoming duplicate is ignored rather than
                // replacing the listed row.
                if(null==_dataGrid.FirstOrDefault(c=>c.BillNo==itm.BillNo))
                {
                    // This clears IsSelected on the incoming item itself before cloning it, so the
                    // sender's object also ends up unselected.
                    itm.IsSelected = false;
                    _dataGrid.Add(itm.Clone());
                }
            }
        }
        /// <summary>
        /// Sets IsSelected on every listed row to the value passed as the command parameter.
        /// </summary>
        private void SelectedAll(bool sel)
        {
            foreach(var item in _dataGrid)
            {
                item.IsSelected = sel;
            }
        }
    }
}
