/*
 * Handles handing over or returning unused bill books to another clerk. The books chosen in the
 * search window arrive through the messenger, and the base class keeps them in its grid.
 * Initialize fills the list of clerks to choose from and sets a default return date. Commit checks
 * the date, the per-book counts and the chosen clerk before sending everything to the print-bill
 * service. Initialize has to run before Commit, because it resolves the service that Commit calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using GalaSoft.MvvmLight.Messaging;
using CommonHelper.Json;
using MineTec.TuitionManagePlugins.IServer;
using AutoCompleteTextBox.Model;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.Helper;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage
{
    public class BillMoveControlModel : BillCancellationControlModel
    {
        /// <summary>
        /// 退回时间
        /// </summary>
        private string _backtime = null;

        /// <summary>
        /// Entries for the clerk auto-complete box, filled once in Initialize from the shared clerk
        /// list; each entry carries the clerk's Id, which Commit sends.
        /// </summary>
        private ObservableCollection<AutoCompleteEntry> _chargePersions =
                new ObservableCollection<AutoCompleteEntry>();

        private AutoCompleteEntry selectedChargePersion = null;

        /// <summary>
        /// 退票时间
        /// </summary>
        public string BackTime
        {
            get { return _backtime; }
            set { Set(ref _backtime, value); }
        }

        /// <summary>
        /// 移交——经办人 列表
        /// </summary>
        public ObservableCollection<AutoCompleteEntry> ChargePersions
        {
            get { return _chargePersions; }
            set { Set("ChargePersions", ref _chargePersions, value); }
        }

        public AutoCompleteEntry SelectedChargePersion
        {
            get { return selectedChargePersion; }
            set
            {
                Set(ref selectedChargePersion, value);
            }
        }

        public ICommand TextInputCommand { get; set; }
        public ICommand UserSelectedCommand { get; set; }

        /// <summary>
        /// 票据退回到部分，需要接收，从查询到的未使用的票据信息
        /// </summary>
        protected override void RegisterMessenger()
        {
            // Listens on the BillUnuseSelected_BillRebackWindow token, which BillRebackWindowModel
            // uses whenever its use type is not BillCancellation, and passes the selected books to
            // BillUnuseSelected.
            Messenger.Default.Register<IList<BillUnuseUIModel>>(this,
               MessageTokenType.BillUnuseSelected_BillRebackWindow.ToString(),
                (selbills) =>
                {
                    BillUnuseSelected(selbills);
                });
        }

        protected override void Initialize()
        {
            base.Initialize();
            // Resolved from the SimpleIoc container after base initialization; Commit depends on
            // this field being set.
            _service = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            try
            {
                // The default return date is today, written with slashes, so Commit can parse it
                // back under a culture that accepts that pattern.
                BackTime = DateTime.Now.ToString("yyyy/MM/dd");
                CommonDataHelper.ClerkList.ForEach(M =>
                {
                    // The logged-in user is left out, so books cannot be handed to oneself.
                    if (M.Id.Equals(CommonConst.UserId)) return;
                    ChargePersions.Add(new AutoCompleteEntry(M.NameAndUserNumber, M.Id));
                });
            }
            catch (Exception)
            {
            }
        }


        /// <summary>
        /// 转移——保存
        /// </summary>
        protected override async void Commit()
        {
            string backtime = _backtime;
            // An empty date is sent unchanged; any other text is parsed under the current
            // culture, and text that is no date is reported.
            if (!String.IsNullOrEmpty(_backtime))
            {//  格式 2016/10/18
                DateTime parsedTime;
                if (!DateTime.TryParse(_backtime, out parsedTime))
                {
                    ShowMessage("退回时间格式不正确！");
                    return;
                }
                // Whatever form was typed, the service always receives the date as year-month-day
                // with dashes.
                backtime = parsedTime.ToString("yyyy-MM-dd");
            }
            // At least one book must be in the grid before anything is sent.
            if (_dataGrid.Count < 1)
            {
                ShowMessage(@"请选择要移交/退回的票据本！");
                return;
            }

            foreach (BillUnuseUIModel item in _dataGrid)
            {
                if (string.IsNullOrEmpty(item.TakedNumber))
                {
                    ShowMessage("本次移交/退回总张数不能为空。");
                    return;
                }
                else
                {
                    int takeNumber = 0;
                    // Text that is not a whole number leaves takeNumber at 0 and is rejected
                    // below. For example, "abc" gives 0, while "3" passes.
                    int.TryParse(item.TakedNumber, out takeNumber);
                    if (takeNumber < 1)
                    {
                        ShowMessage("本次移交/退回总张数不能小于1张。");
                        return;
                    }
                }
            }

            // The handler must be picked from the auto-complete list; free text alone leaves this
            // null.
            if (null == selectedChargePersion)
            {
                ShowMessage("请选择经办人！");
                return;
            }

            string chargePerson = selectedChargePersion.Id;

            Json_ResposeResultBase res = await _service.CommitTransferOrBackBill(
                            chargePerson/*经办人*/, backtime/*退票时间*/, _dataGrid);
            // A missing response and a status below 1 both count as failure; the server message
            // can only be logged when a response exists.
            if ((null == res) || (res.Status < 1))
            {
                ShowMessage("票据移交失败！");
                if (null != res)
                    Log.SaveAs(GetType(), "票据移交：" + res.Message);
            }
            else
            {
                ShowMessage("票据移交——成功！");

                if (null != DataSource)
                {
                    // After a successful transfer, the handed-over books are removed from the
                    // grid.
                    DataSource.Clear();
                }
            }
        }

        private void UserSelected(UserVo obj)
        {
            Console.WriteLine("###sel###");
        }
    }
}
