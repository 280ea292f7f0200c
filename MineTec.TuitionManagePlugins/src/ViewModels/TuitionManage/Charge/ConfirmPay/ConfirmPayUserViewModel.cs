/*
 * Drives the payment step of a charge: InitModel loads the order info and pre-fills the paid cash
 * and card amount with the amount due, and the pay-type command toggles the cash and POS panels.
 * The confirm command checks the chosen method and submits cash or POS payments through
 * ITuitionService.SubmitPay. On a status of 1 it sends the order info on the ChargesCheduleChanger
 * token, which moves the owning charge model to bill printing. Scan-code types instead forward the
 * order info to a separate view, and the return command sends the order key to take the owner back
 * to order entry. Commands are created in RegisterEvent and the service is resolved in Initialize.
 */
using System;
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Models.Enum;
using GalaSoft.MvvmLight.Messaging;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using MineTec.Models.Model;
using MineTec.Models.Enum;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.ConfirmPay
{
    public class ConfirmPayUserViewModel : CommonModelBase
    {

        #region PropertBase
        private ITuitionService mITuitionServer;
        private OpenPayResultInfo payRutInfo;
        private decimal paycashSum;
        /// <summary>
        /// Change starts at 0 and the pay type at 1 (cash), which matches the cash panel shown by
        /// default.
        /// </summary>
        private decimal changeNum = 0.00M;
        private string creditCardNumbers;
        private decimal swipingCard;
        private int selectedPayType = 1;
        private int _chargeStatus;
        // 支付请求未返回时为 true，防止重复提交
        private bool isPaying;

        //现金界面
        private bool setcashPayType;
        private bool setIsShowCashPayModule = true;
        public bool SetcashPayType
        {
            get { return setcashPayType; }
            set
            {
                setcashPayType = value;
                base.RaisePropertyChanged(() => SetcashPayType);
            }
        }

        public int ChargeStatus
        {
            get
            {
                return _chargeStatus;
            }

            set
            {
                this.Set(() => ChargeStatus, ref _chargeStatus, value);
            }
        }
        #endregion

        #region Property
        public OpenPayResultInfo PayRutInfo
        {
            get { return payRutInfo; }
            set { payRutInfo = value; base.RaisePropertyChanged(() => PayRutInfo); }
        }
        /// <summary>
        /// 实付现金
        /// </summary>
        public decimal PaycashSum
        {
            get { return paycashSum; }
            set
            {
                paycashSum = value;
                // Change is recomputed only when the paid amount covers PayMoney. For example,
                // PayMoney 350 paid with 400 gives change 50, while paying 300 leaves the earlier
                // change as it was. This setter reads payRutInfo, so InitModel must run first.
                if (paycashSum >= payRutInfo.PayMoney)
                {
                    ChangeNum = PaycashSum - payRutInfo.PayMoney;
                }
                base.RaisePropertyChanged(() => PaycashSum);
            }
        }

        /// <summary>
        /// 找零金额
        /// </summary>
        public decimal ChangeNum
        {
            get { return changeNum; }
            set { changeNum = value; base.RaisePropertyChanged(() => ChangeNum); }
        }
        #endregion

        #region 刷卡模块
        public string CreditCardcNumbers
        {
            get { return creditCardNumbers; }
            set { creditCardNumbers = value; base.RaisePropertyChanged(() => CreditCardcNumbers); }
        }

        public decimal SwipingCard
        {
            get { return swipingCard; }
            set { swipingCard = value; base.RaisePropertyChanged(() => SwipingCard); }
        }
        #endregion

        #region 支付界面的现金模块展示and  POS机 展示
        public bool SetIsShowCashPayModule
        {
            get { return setIsShowCashPayModule; }

            set
            {
                setIsShowCashPayModule = value;
                base.RaisePropertyChanged(() => SetIsShowCashPayModule);
            }
        }

        private bool setIsShowPosPayModule = false;

        public bool SetIsShowPosPayModule
        {
            get { return setIsShowPosPayModule; }

            set
            {
                setIsShowPosPayModule = value;
                base.RaisePropertyChanged(() => SetIsShowPosPayModule);
            }
        }
        #endregion


        #region PropertyEnd


        #region 支付选择
        /// <summary>
        /// 当前缴费方式
        /// </summary>
        public int SelectedPayType
        {
            get { return selectedPayType; }
            set { selectedPayType = value; base.RaisePropertyChanged(() => SelectedPayType); }
        }
        #endregion
         
        #endregion

        #region CommandProperty
        //确定缴费
        public ICommand EnteringPayCommand { get; private set; }
        /// <summary>
        /// 返回填写订单界面
        /// </summary>
        public ICommand ReturnCreateView { get; private set; }

        public ICommand SelectedPayTypeChangedCommnad { get; private set; }
        #endregion

        #region  Method
        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            this.EnteringPayCommand = new RelayCommand(EnteringPay);
            this.ReturnCreateView = new RelayCommand(ReturnCommand);
            this.SelectedPayTypeChangedCommnad = new RelayCommand<object>(SelectedPayTypeCommand);
        }

        protected virtual void ReturnCommand()
        {
            // Sends only the key string, which the parent charge model treats as a return to the
            // order tab with its data cleared.
            Messenger.Default.Send<object>(this.payRutInfo.Key, MessageTokenType.ChargesCheduleChanger);
        }

        protected override void Initialize()
        {
            base.Initialize();
            // The tuition service comes from the SimpleIoc container, and EnteringPay submits
            // every cash and POS payment through it.
            this.mITuitionServer = SimpleIoc.Default.GetInstance<ITuitionService>();
        }


        public void InitModel(OpenPayResultInfo vm)
        {
            // PayRutInfo is set before PaycashSum because the PaycashSum setter reads it.
            // Pre-filling the paid cash with PayMoney makes the change 0 and passes the cash
            // checks without any typing.
            PayRutInfo = vm;
            this.SetcashPayType = true;
            this.PaycashSum = PayRutInfo.PayMoney;
            this.SwipingCard = PayRutInfo.PayMoney;
            if (!string.IsNullOrEmpty(PayRutInfo.CardNumber)) CreditCardcNumbers = PayRutInfo.CardNumber;
            else CreditCardcNumbers = string.Empty;
        }

        void SelectedPayTypeCommand(object obj)
        {
            // The command parameter must be integer text, or int.Parse throws. A value of 1 shows
            // the cash panel, 2 shows the POS panel, and any other value, such as the scan-code
            // types, hides both.
            int payType = int.Parse(obj.ToString());
            switch (payType) { case 1: SetIsShowPosPayModule = false; SetIsShowCashPayModule = true; break; case 2: SetIsShowCashPayModule = false; SetIsShowPosPayModule = true; break; default: SetIsShowCashPayModule = false; SetIsShowPosPayModule = false; break; }
            SelectedPayType = payType;
        }
         

        /// <summary>
        /// 确定缴费
        /// </summary>
        private async void EnteringPay()
        {
            // A click while a payment is still awaiting the server is ignored.
            if (isPaying) return;
            if (payRutInfo == null)
            {
                Messenger.Default.Send(new PromptMessageModel() { Message = "未获取到订单信息，支付无效!" }, MessengerTokenEnum.MessageBoxModel);
                return;
            }


            // OpenViewType 2 is set before any check, so the message sent after a successful cash
            // or POS payment moves the parent charge model to the print tab. The scan-code path
            // also carries this value.
            payRutInfo.OpenViewType = 2;
            switch (SelectedPayType)
            {
                case 2://pos
                    // A POS payment needs a non-empty card number of at most 20 characters. It
                    // submits the full PayMoney with zero change.
                    if (string.IsNullOrEmpty(CreditCardcNumbers) || CreditCardcNumbers.Length > 20)
                    {
                        Messenger.Default.Send(new PromptMessageModel() { Message = "请输入有效的支付卡号." }, MessengerTokenEnum.MessageBoxModel);
                        return;
                    }
                    Console.WriteLine("####POS 支付 #1-1#####");
                    // isPaying is raised before the await and cleared after it, so a second click
                    // during the request returns at the top of the method.
                    isPaying = true;
                    Json_PayOrder posResult = await this.mITuitionServer.SubmitPay(SelectedPayType, PayRutInfo.PayMoney, 0.00M, CreditCardcNumbers, payRutInfo.OrderId);
                    isPaying = false;
                    // A null result, or any Status other than 1, counts as a failure and leaves
                    // the view on the payment step.
                    if (posResult == null || posResult.Status != 1)
                    {
                        Messenger.Default.Send(new PromptMessageModel() { Message = "支付失败" }, MessengerTokenEnum.MessageBoxModel);
                        return;
                    }
                    Console.WriteLine("####POS 支付 ok#1-1#####");
                    PayRutInfo.PayType = 2;
                    Messenger.Default.Send<object>(PayRutInfo, MessageTokenType.ChargesCheduleChanger);
                    break;
                case 1:  //现金支付
                    decimal cashnum = this.PaycashSum;
                    // Cash must be positive and at least PayMoney. For example, PayMoney 350 paid
                    // with 400 submits 400 with the change of 50 worked out by the PaycashSum
                    // setter.
                    if (cashnum <= 0)
                    {
                        Messenger.Default.Send(new PromptMessageModel() { Message = "请输入实付金额！" }, MessengerTokenEnum.MessageBoxModel);
                        return;
                    }

                    if (cashnum - this.payRutInfo.PayMoney < 0)
                    {
                        Messenger.Default.Send(new PromptMessageModel() { Message = "实付金额必须大于等于本次缴费合计！" }, MessengerTokenEnum.MessageBoxModel);
                        return;
                    }

                    isPaying = true;
                    Json_PayOrder cashResult = await this.mITuitionServer.SubmitPay(this.SelectedPayType, this.PaycashSum, this.ChangeNum, "", payRutInfo.OrderId);
                    isPaying = false;
                    if (cashResult == null || cashResult.Status != 1)
                    {
                        Messenger.Default.Send(new PromptMessageModel() { Message = "支付失败..." }, MessengerTokenEnum.MessageBoxModel);
                        return;
                    }
                    PayRutInfo.PayType = 1;
                    Messenger.Default.Send<object>(PayRutInfo, MessageTokenType.ChargesCheduleChanger);
                    break;
                // Scan-code payment is not submitted here. The order info goes to the
                // payment-number view under a different token, so the charge progress does not
                // move yet.
                case (int)PayWayType.AliInteraction:
                case (int)PayWayType.WeChatInteraction:
                    //扫码支付
                    PayRutInfo.PayType = this.SelectedPayType;
                    Messenger.Default.Send(PayRutInfo, MessageTokenType.OpenEnteringPayNumberView);
                    break;
                // Any other pay type does nothing, but OpenViewType has already been set to 2.
                default:
                    break;
            }
        }
        #endregion


        public override void Cleanup()
        {
            base.Cleanup();
        }

    }
}
