/*
 * Confirms a charge and submits it as a pay order. The view model is built around a
 * Json_CreatePayOrder and resolves ITuitionService from the MvvmLight SimpleIoc container. It
 * exposes a command that runs CreatePayOrderFrom. That handler checks the date and the remark,
 * writes them into ConfirmChargeInfo, and awaits the service. On a status of 1 it sends two
 * Messenger messages: one closes the order view, and one carries an OpenPayResultInfo built from
 * the returned order.
 */
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder
{
    public class SubmitPayOrderViewModel: CommonModelBase
    {
        /// <summary>
        /// 提交费用信息
        /// </summary>
        ITuitionService mTuitionServer { get; set; }
        public SubmitPayOrderViewModel(Json_CreatePayOrder cfmObj):base()
        {
            // The service is resolved before the command is created, so CreatePayOrderFrom always
            // has it to call.
            this.mTuitionServer = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<ITuitionService>();
            // CreatePayOrderFrom writes Remark and Time into this same object before submitting
            // it.
            this.ConfirmChargeInfo = cfmObj;
            CreatePayOrderFromCommand = new GalaSoft.MvvmLight.Command.RelayCommand(CreatePayOrderFrom);
        }

        Json_CreatePayOrder confirmChargeInfo;
        public Json_CreatePayOrder ConfirmChargeInfo
        {
            get
            {
                return confirmChargeInfo;
            }
            set
            {
                confirmChargeInfo = value;
                RaisePropertyChanged("ConfirmChargeInfo");
            }
        }

        ICommand createPayOrderFromCommand;
        public ICommand CreatePayOrderFromCommand
        {
            get => createPayOrderFromCommand;
            set => createPayOrderFromCommand = value;
        }

        string _time;
        public string Time
        {
            get
            {
                return _time;
            }

            set
            {
                _time = value;
                RaisePropertyChanged(()=>Time);
            }
        }

        string remark;
        public string Remark
        {
            get
            {
                return remark;
            }
            set
            {
                remark = value;
                RaisePropertyChanged(()=>Remark);
            }
        }

        async void CreatePayOrderFrom()
        {
            Json_PayOrder payOrderResult = null;
            // Checks run in order and each one returns early, so nothing is submitted and the
            // loading flag stays untouched.
            if (string.IsNullOrEmpty(this.Time))
            {
                this.ShowMessage("请选择日期");
                return;
            }
            // A null or empty remark passes. Only text over 500 characters is rejected, so 500
            // passes and 501 fails.
            if (!string.IsNullOrEmpty(Remark) && Remark.Length > 500)
            {
                this.ShowMessage("描述字符长度不能大于500!");
                return;
            }
            this.IsShowloadControl = true;
            this.ConfirmChargeInfo.Remark = Remark;
            // The date is parsed in the current culture and reformatted, so text in "yyyy/MM/dd"
            // form is sent in "yyyy-MM-dd" form.
            this.ConfirmChargeInfo.Time = Convert.ToDateTime(this.Time).ToString("yyyy-MM-dd");
            payOrderResult = await this.mTuitionServer.SubmitPayOrder(ConfirmChargeInfo);
            // The loading flag is cleared once the awaited call returns, before the result is
            // checked.
            this.IsShowloadControl = false;
            // A null result or any status other than 1 counts as failure.
            if (payOrderResult == null || payOrderResult.Status != 1)
            {
                this.ShowMessage("生成订单失败");
            }
            else
            {
                // On success the server's creation time replaces the submitted date.
                this.ConfirmChargeInfo.Time = payOrderResult.Result.CreateTime;
                this.ConfirmChargeInfo.Remark = Remark;
                // PayMoney comes from the ShouldAmt string through decimal.Parse in the current
                // culture.
                OpenPayResultInfo orderResult = new OpenPayResultInfo()
                { 
                    Key = this.ConfirmChargeInfo.Key,
                    CreationDateTime = payOrderResult.Result.CreateTime,
                    OrderId = payOrderResult.Result.Id,
                    OrderNumber = payOrderResult.Result.OrderNumber,
                    CardNumber =payOrderResult.Result.CardNumber,
                    OrderInfo = this.ConfirmChargeInfo,
                    OpenViewType=1,
                    PayMoney= decimal.Parse(payOrderResult.Result.ShouldAmt)
                };
                // The close message is sent before the result message.
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<bool>(false, MessageTokenType.ClosePayOrderView);
                GalaSoft.MvvmLight.Messaging.Messenger.Default.Send<Object>(orderResult, MessageTokenType.ChargesCheduleChanger);
            }
        }
        protected override void Initialize()
        {
            base.Initialize();
            // Defaults the date to today in "yyyy/MM/dd" form, so the empty-date check only fails
            // if the user clears it.
            Time = DateTime.Now.ToString("yyyy/MM/dd");
        }
    }
}
