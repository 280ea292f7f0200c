/*
 * Takes a payment code the user types and submits it for the order in an OpenPayResultInfo, using
 * that info's pay type. The constructor resolves ITuitionService from SimpleIoc and binds
 * RequestThirdpartyPayCommand to RequestThirdpartyPay. That method sends the code and, if the
 * service reports the payment still pending, polls SearchPayResult until a final status arrives.
 * Success is announced by sending the same OpenPayResultInfo through the default Messenger under
 * the ChargesCheduleChanger token, and failures are shown with ShowMessage.
 */
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.ConfirmPay
{
    public class EnteringPayNumberViewModel : CommonModelBase
    {
        /// <summary>
        /// Order being paid, read for its pay type and order id and updated before it is sent as
        /// the success message.
        /// </summary>
        private OpenPayResultInfo payRutInfo;
        /// <summary>
        /// Starts empty, so the bound text box never receives null.
        /// </summary>
        private string userThirdNumber = string.Empty;
        /// <summary>
        /// 第三方支付码
        /// </summary>
        public string UserThirdNumber
        {
            get
            {
                return userThirdNumber;
            }

            set
            {
                userThirdNumber = value;
                RaisePropertyChanged(() => UserThirdNumber);
            }
        }
        private ITuitionService mITuitionServer;
        public EnteringPayNumberViewModel(OpenPayResultInfo info)
        {
            mITuitionServer = SimpleIoc.Default.GetInstance<ITuitionService>();
            payRutInfo = info;
            // A null info leaves Title unset, and any pay type other than AliInteraction gets the
            // WeChat title.
            if (payRutInfo != null)
                Title = payRutInfo.PayType == (int)PayWayType.AliInteraction ? "支付宝" : "微信";
            RegisterEvent();
        }

        private void RegisterEvent()
        {
            // Created once here, so every binding to the command sees this same instance.
            RequestThirdpartyPayCommand = new RelayCommand(RequestThirdpartyPay);
        }

        private async void RequestThirdpartyPay()
        {
            // Set before the request, so the info sent on success tells the receiver to show the
            // wait-for-scan view.
            payRutInfo.OpenViewType = 2;//2为等待扫码，1为返回到打印小票界面.
            // Only the two interaction pay types are handled; any other type leaves after setting
            // OpenViewType, with no request or message.
            switch (payRutInfo.PayType)
            {
                case (int)PayWayType.AliInteraction:
                    {
                        // Status 1 means the code was accepted, and result.isWaitPaying, a text
                        // flag parsed as a bool, tells whether the payer still has to confirm.
                        var rut = await mITuitionServer.RequestThirdpartyPay((int)PayWayType.AliInteraction, UserThirdNumber, payRutInfo.OrderId);
                        if (rut != null && rut.status == 1)
                        {
                            //判断订单是否完成
                            if (!bool.Parse(rut.result.isWaitPaying))
                            {
                                // The payment finished at once, so the order is reported without
                                // polling.
                                Messenger.Default.Send<object>(payRutInfo, MessageTokenType.ChargesCheduleChanger);
                            }
                            else//没有完成查询订单
                            {
                                await SearchPayResult(rut, (int)PayWayType.AliInteraction);
                            }
                        }
                        else
                        {
                            ShowMessage("支付失败，请重新支付!");
                        }
                        break;
                    }
                // Same flow as the Ali branch, differing only in the pay type passed to the
                // service and to polling.
                case (int)PayWayType.WeChatInteraction:
                    {
                        var rut = await mITuitionServer.RequestThirdpartyPay((int)PayWayType.WeChatInteraction, UserThirdNumber, payRutInfo.OrderId);
                        if (rut != null && rut.status == 1)
                        {
                            //判断订单是否完成
                            if (!bool.Parse(rut.result.isWaitPaying))
                            {
                                Messenger.Default.Send<object>(payRutInfo, MessageTokenType.ChargesCheduleChanger);
                            }
                            else//没有完成查询订单
                            {
                                await SearchPayResult(rut, (int)PayWayType.WeChatInteraction);
                            }
                        }
                        else
                        {
                            ShowMessage("支付失败，请重新支付!");
                        }
                        break;
                    }
            }
        }
        /// <summary>
        /// 查询支付结果
        /// </summary>
        private async Task SearchPayResult(Json_PayResult payrut, int payType)
        {
            bool IsContinue = true;
            while (IsContinue)
            {
                // Waits 100 ms before each query.
                System.Threading.Thread.Sleep(100);
                var rut = await mITuitionServer.GetQueryThirdPayResult(payType, payRutInfo.OrderId);
                // A missing reply or a status below 1 ends polling with a failure message.
                if (rut == null || rut.status < 1)
                {
                    ShowMessage("支付失败！");
                    break;
                }
                else
                {
                    // Status 2 means the payment is still waiting, so the loop queries again; for
                    // example, replies 2, 2, 1 give three queries and then the success message.
                    if (rut.status == 2)   //等待支付
                    {
                        IsContinue = true;
                    }
                    else
                    {
                        // Reached with status 1 or above 2; status 1 reports success, and any
                        // higher status ends polling with no message.
                        switch (rut.status)
                        {
                            case 1:
                                Messenger.Default.Send<object>(payRutInfo, MessageTokenType.ChargesCheduleChanger);
                                break;
                            case 2:
                                ShowMessage("支付失败！");
                                break;
                            default: break;
                        }
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Window caption, set by the constructor from the pay type.
        /// </summary>
        string title;
        public string Title
        {
            get
            {
                return title;
            }

            set
            {
                title = value;
                RaisePropertyChanged(() => Title);
            }
        }
        #region 事件
        /// <summary>
        /// 发送支付宝或微信支付码
        /// </summary>
        ICommand _RequestThirdpartyPayCommand;
        /// <summary>
        /// The setter is private, so only RegisterEvent assigns the command.
        /// </summary>
        public ICommand RequestThirdpartyPayCommand
        {
            get
            {
                return _RequestThirdpartyPayCommand;
            }

            private set
            {
                _RequestThirdpartyPayCommand = value;
            }
        }
        #endregion
    }
}
