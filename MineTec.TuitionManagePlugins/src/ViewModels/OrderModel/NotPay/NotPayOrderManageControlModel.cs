/*
 * Drives a tabbed page through a confirm-pay step and a print-bill step by switching
 * TabSelectedIndex in response to messenger notifications. Initialize creates the child models and
 * a per-instance GUID key, which it hands to the search model. The messenger handler drops any
 * message whose key differs from this instance's key. Tab 1 pairs with the confirm-pay model, tab
 * 2 with the print model, and tab 0 is the reset state.
 */
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.ConfirmPay;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill;
using System;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel.NotPay
{
    /// <summary>
    /// 收银管理控制model
    /// </summary>
    public class NotPayOrderManageControlModel : PageModelBase
    {

        private string _key;
        private int _tabSelectedIndex;
        public int TabSelectedIndex
        {
            get { return _tabSelectedIndex; }
            set { Set(() => TabSelectedIndex, ref _tabSelectedIndex, value); }
        }
        private PrintBillControlModel _printModel;
        public PrintBillControlModel PrintModel
        {
            get { return _printModel; }
            set { Set(() => PrintModel, ref _printModel, value); }
        }

        private ConfirmPayUserViewModel _ConfirmPayModel;
        public ConfirmPayUserViewModel ConfirmPayModel
        {
            get { return _ConfirmPayModel; }
            set { Set(() => ConfirmPayModel, ref _ConfirmPayModel, value); }
        }


        private SearchNotPayOrderControlModel _searchModel;
        public SearchNotPayOrderControlModel SearchModel
        {
            get { return _searchModel; }
            set { Set(() => SearchModel, ref _searchModel, value); }
        }

        private PayResultInfoViewModel _payInfoVModel;

        public PayResultInfoViewModel PayInfoVModel
        {
            get { return _payInfoVModel; }
            // Unlike the other setters, this one raises PropertyChanged on every assignment, even
            // when the value is unchanged.
            set { _payInfoVModel = value; RaisePropertyChanged(() => PayInfoVModel); }
        }


        protected override void Initialize()
        {
            base.Initialize();
            // Fields are assigned directly here, bypassing Set, so no change notifications are
            // raised during initialization.
            _tabSelectedIndex = 0;

            _searchModel = new SearchNotPayOrderControlModel();
            // A new GUID is made for each instance so the handler below can tell this instance's
            // messages apart from others on the same token.
            _key = Guid.NewGuid().ToString();
            _searchModel.Key = _key;

            _ConfirmPayModel = new ConfirmPayUserViewModel();
            _printModel = new PrintBillControlModel();
            _payInfoVModel = new PayResultInfoViewModel(null);
        }

        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();

            // The message is typed as object, so both OpenPayResultInfo values and plain key
            // values arrive through this one registration.
            Messenger.Default.Register<object>(this, MessageTokenType.ChargesCheduleChanger, message =>
            {
                Console.WriteLine("#####收费进度发生变化#####" + this.GetType().ToString());
                if (message is OpenPayResultInfo)
                {
                    OpenPayResultInfo obj = message as OpenPayResultInfo;

                    if (obj.Key != _key) return;
                    switch (obj.OpenViewType)
                    {
                        // Any OpenViewType other than 1 or 2 leaves the page unchanged.
                        case 1:
                            {
                                TabSelectedIndex = 1;
                                _ConfirmPayModel.InitModel(obj);
                                _ConfirmPayModel.ChargeStatus = 1;
                            }
                            break;
                        case 2:
                            {
                                TabSelectedIndex = 2;
                                PrintModel.InitModel(obj);
                                PrintModel.ChargeStatus = 2;

                                // The search model also receives the same payment result, in
                                // addition to the print model.
                                _searchModel.OrderPaySuccess(obj);
                            }
                            break;
                        default:
                            break;
                    }
                }
                else
                {
                    // Any other message is matched by its ToString text. For example, a string
                    // equal to this instance's key resets to tab 0 and clears the print model,
                    // while any other value is ignored.
                    if (message.ToString() != _key) return;
                    TabSelectedIndex = 0;

                    PrintModel.ClearData();
                }
            });
        }
    }
}
