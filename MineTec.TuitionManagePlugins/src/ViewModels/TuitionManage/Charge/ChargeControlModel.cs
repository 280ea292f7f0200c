/*
 * Runs the three-step tuition charge flow (order entry, payment, bill printing) by switching a tab
 * index when messages arrive on the ChargesCheduleChanger token. Initialize creates the order,
 * payment and print child models and gives the order model a fresh GUID key. Messages carrying a
 * different key are dropped, so several instances can run side by side. An OpenPayResultInfo
 * message moves forward to the payment or print tab and loads the matching child. Any other
 * message whose string form equals the key goes back to the order tab and clears the order and
 * print children.
 */
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.ConfirmPay;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill;
using System;
using System.Windows.Input;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using System.Windows;
using GalaSoft.MvvmLight.Messaging;
using MineTec.Models.Model;
using MineTec.Models.Enum;
using GalaSoft.MvvmLight.Threading;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge
{
    public class ChargeControlModel : CommonModelBase
    {
        /// <summary>
        /// Random GUID set in Initialize and compared with every incoming progress message, so only
        /// messages meant for this instance are acted on.
        /// </summary>
        private string _key;//指定key防止view冲突
        private GenerateOrderControlModel _generateOrderControlModel;
        private ConfirmPay.ConfirmPayUserViewModel confirmPayUserVModel;
        private int tabSelectedIndex = 0;


        private PrintBillControlModel _printBillControlModel;
        public PrintBillControlModel PrintBillControlModel
        {
            get { return _printBillControlModel; }
            set { base.Set(() => PrintBillControlModel, ref _printBillControlModel, value); }
        }

        #region Property
        int mTabSedIndex = 0;
        /// <summary>
        /// Mirrors TabSelectedIndex: the message handler always sets both to the same value, and
        /// only this class can set it.
        /// </summary>
        public int TabSedIndex
        {
            get
            {
                return mTabSedIndex;
            }
            private set
            {
                mTabSedIndex = value;
                this.RaisePropertyChanged("TabSedIndex");
            }
        }


        public GenerateOrderControlModel GenerateOrderControlModel
        {
            get { return _generateOrderControlModel; }
            set { base.Set(() => GenerateOrderControlModel, ref _generateOrderControlModel, value); }
        }

        public int TabSelectedIndex
        {
            get
            {
                return tabSelectedIndex;
            }

            set
            {
                tabSelectedIndex = value;
                RaisePropertyChanged("TabSelectedIndex");
            }
        }

        /// <summary>
        /// 支付用户VM
        /// </summary>
        public ConfirmPayUserViewModel ConfirmPayUserVModel
        {
            get
            {
                return confirmPayUserVModel;
            }

            set
            {
                confirmPayUserVModel = value;
                this.RaisePropertyChanged("ConfirmPayUserVModel");
            }
        }
        #endregion

        #region Method
        protected override void Initialize()
        {
            base.Initialize();

            // Child models are assigned to their backing fields, so no property-change
            // notification is raised for them here.
            this._key = Guid.NewGuid().ToString();
            _generateOrderControlModel = new GenerateOrderControlModel();
            _generateOrderControlModel.Key = this._key;
            confirmPayUserVModel = new ConfirmPayUserViewModel();
            _printBillControlModel = new PrintBillControlModel();

            //进度状态变化
            Messenger.Default.Register<object>(this, MessageTokenType.ChargesCheduleChanger, (M) =>
             { 
                Console.WriteLine("### #2#收费进度发生变化#####"+this.GetType().ToString());
                 // Forward step: the payment info carries the target step in OpenViewType. Data
                 // with another instance's key is ignored. An OpenViewType other than 1 or 2 still
                 // ends card reading but leaves the tab unchanged.
                 if (M is OpenPayResultInfo)
                 {

                     var data = M as OpenPayResultInfo;
                     if (data.Key != this._key) return;

                     //结束读卡
                     this._generateOrderControlModel.SearchStudentControlModel.EndReadIdCard();
                     //进度向下  1缴费  2打印缴费单
                     switch (data.OpenViewType)
                     {
                         case 1:
                             this.TabSedIndex = 1;
                             this.TabSelectedIndex = 1;
                             confirmPayUserVModel.InitModel(data);
                             confirmPayUserVModel.ChargeStatus = 1;
                             break;
                         case 2:
                             this.TabSedIndex = 2;
                             this.TabSelectedIndex = 2;
                             this._printBillControlModel.InitModel(data);
                             _printBillControlModel.ChargeStatus = 2;
                             break;
                     }
                     return;
                 }

                 // Back step: a plain key string, as sent by the payment view's return command,
                 // matches here because a string's ToString is the string itself; any other
                 // message whose ToString differs from the key is ignored.
                 if (M.ToString() != this._key) return;

                 //订单更新成功
                 this.TabSedIndex = 0;
                 this.TabSelectedIndex = 0;
                 // Going back clears the print and order children, then turns ID card reading back
                 // on, since it was ended when the flow moved forward.
                 _printBillControlModel.ClearData();
                 this.GenerateOrderControlModel.ClearData();

                 this.GenerateOrderControlModel.SearchStudentControlModel.CheckReadIdCard();

             });
        }
        #endregion
    }
}
