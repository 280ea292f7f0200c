/*
 * Registers the tuition services with the MVVM Light container and subscribes to messenger tokens,
 * each of which opens a modal dialog owned by the currently active Win32 window. The constructor
 * points ServiceLocator at SimpleIoc.Default, chooses test or live services by
 * CommonConst.IsDummyData, and then calls RegisterMessenger. The main page model and the bill main
 * model are resolved from the container on each read. The other view models are plain properties
 * over fields that start as null and change only through their setters.
 */
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using MineTec.Models.Enum;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Server;
using MineTec.TuitionManagePlugins.ServerTest;
using MineTec.TuitionManagePlugins.ViewModels;
using MineTec.TuitionManagePlugins.ViewModels.BillManage.Order;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel.NotPay;
using MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.ConfirmPay;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.GenerateOrder;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.RunningAccountQuery;
using MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange;
using MineTec.TuitionManagePlugins.Views.BillManage;
using MineTec.TuitionManagePlugins.Views.BillManage.Order;
using MineTec.TuitionManagePlugins.Views.OrderManage;
using MineTec.TuitionManagePlugins.Views.ReconciliationManage;
using MineTec.TuitionManagePlugins.Views.TuitionManage.Charge;
using MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.ConfirmPay;
using MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.GenerateOrder;
using MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill;
using MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill.PreviewImgs;
using MineTec.TuitionManagePlugins.Views.TuitionManage.RunningAccountQuery;
using MineTec.TuitionManagePlugins.Views.UserCriterionChange;
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using MineTec.TuitionManagePlugins.Charge;

namespace MineTec.TuitionManagePlugins
{
    /// <summary>
    /// This class contains references to the view models in the
    /// application and provides an entry point for the bindings.
    /// </summary>
    public class ViewModelLocator
    {
        /// <summary>
        /// Win32 GetActiveWindow returns the active top-level window attached to the calling
        /// thread's message queue, or IntPtr.Zero if that thread has none; SetWindowOwner uses it
        /// as the owner handle for every dialog opened here.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetActiveWindow();

        /// <summary>
        /// These fields start as null, and nothing in this class assigns them except the matching
        /// property setters, so a binding that reads one before other code sets it gets null.
        /// </summary>
        private TuitionManageControlModel tuitionManageControlModel = null;
        private ChargeControlModel chargeControlModel = null;
        private GenerateOrderControlModel generateOrderControlModel = null;
        private SearchStudentControlModel searchStudentControlModel = null;
        private StudentInfoModel studentInfoModel = null;
        private SelectStudentViewModel selectStudentViewModel = null;
        private PageModelBase pageModelBase = null;
        private DisplayChargeControlModel displayChargeControlModel = null;
        private PrintBillControlModel printBillControlModel = null;
        private BillPrintSetControlModel billPrintSetControlModel = null;
        private BillTemplateSetControlModel billTemplateSetControlModel = null;
        private RunningAccountQueryControlModel runningAccountQueryControlModel = null;
        private RunningAccountDetailViewModel runningAccountDetailViewModel = null;
        private OrderBillManageControlModel orderBillManageControlModel = null;
        private BatchPrintViewModel batchPrintViewModel = null;
        private BillCancelViewModel billCancelViewModel = null;
        private OrderManageControlModel orderManageControlModel = null;
        private NotPayOrderManageControlModel notPayOrderManageControlModel = null;
        private SearchNotPayOrderControlModel searchNotPayOrderControlModel = null;

        /// <summary>
        ///  Initializes a new instance of the ViewModelLocator class.
        /// </summary>
        public ViewModelLocator()
        {
            // This must run before any ServiceLocator.Current.GetInstance call, including the
            // DrarerenTuitionMainControlModel and BillMainControlModel getters, because
            // ServiceLocator.Current resolves through the provider set here.
            ServiceLocator.SetLocatorProvider(() => SimpleIoc.Default);
            // Registered by concrete type with no key, so SimpleIoc builds one instance on the
            // first request and returns that same cached instance afterwards.
            SimpleIoc.Default.Register<DrarerenTuitionMainControlModel>();
            // In dummy-data mode only ITuitionService is mapped, to the test implementation; the
            // refund, criterion-change, print-bill, reconciliation and order interfaces get no
            // mapping in that mode.
            if (CommonConst.IsDummyData)
            {
                SimpleIoc.Default.Register<ITuitionService, TestTuitionService>();
            }
            else
            {
                // Server
                SimpleIoc.Default.Register<ITuitionService, Server.TuitionService>();
                // Each interface maps to one Server class, and SimpleIoc creates it only when
                // something first resolves the interface.
                SimpleIoc.Default.Register<IRefundServer, Server.RefundServer>();
                SimpleIoc.Default.Register<ICriterionChangeServer, Server.CriterionChangeServer>();
                SimpleIoc.Default.Register<IPrintBillServer, Server.BillMangeServer>();
                SimpleIoc.Default.Register<IReconciliationServer, Server.ReconciliationServer>();
                SimpleIoc.Default.Register<IOrderService, Server.OrderService>();
            }
            // Subscriptions are made after the service registrations; every one uses this locator
            // as recipient, which lets a single Unregister(this) remove them all.
            RegisterMessenger();
        }

        /// <summary>
        /// 设置窗体属于父窗体线程
        /// </summary>
        /// <param name="win"></param>
        private void SetWindowOwner(Window win)
        {
            // Messenger.Default runs handlers synchronously on the sending thread, so this reads
            // the window that is active on the thread that sent the open message.
            IntPtr handle = GetActiveWindow();
            // WindowInteropHelper.Owner takes a raw handle, so the owner can be any Win32 window
            // and need not be a WPF Window; it has to be set before ShowDialog, which every
            // handler here follows.
            WindowInteropHelper wih = new WindowInteropHelper(win);
            wih.Owner = handle;
            // CenterOwner places the dialog over the owner handle set just above rather than over
            // the screen.
            win.WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }


        /// <summary>
        /// 注册消息
        /// </summary>
        public void RegisterMessenger()
        {
            //打开消息窗口
            Messenger.Default.Register<Json_CreatePayOrder>(
            this,
            MessageTokenType.OpenPayOrderView,
            (M) =>
            {
                // The same Json_CreatePayOrder payload goes to both the view model and the view
                // constructor, so each gets the order data directly.
                SubmitPayOrderViewModel viewModel = new SubmitPayOrderViewModel(M);
                SubmitPayOrderView view = new SubmitPayOrderView(M);
                view.DataContext = viewModel;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<OpenPayResultInfo>(
            this,
            MessageTokenType.OpenEnteringPayNumberView,
            (M) =>
            {
                // Only the view model receives the OpenPayResultInfo payload; the view is built
                // with no arguments and sees the data through DataContext.
                EnteringPayNumberView view = new EnteringPayNumberView();
                EnteringPayNumberViewModel viewModel = new EnteringPayNumberViewModel(M);
                view.DataContext = viewModel;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<PreviewImagesViewModel>(
            this,
            MessageTokenType.OpenPreviewImagesView,
            (M) =>
            {
                // The message payload is itself the view model and becomes the DataContext as-is,
                // so any state the dialog changes stays on the object the sender holds after
                // ShowDialog returns.
                PreviewImagesView view = new PreviewImagesView();
                view.DataContext = M;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // ShowDialog blocks until the window closes, so the sender's Send call on this token
            // does not return until the batch print dialog is dismissed; the same holds for every
            // dialog registered here.
            Messenger.Default.Register<BatchPrintViewModel>(
            this,
            MessageTokenType.OpenBillBatchPrintWindow,
            (M) =>
            {
                BatchPrintView view = new BatchPrintView();
                view.DataContext = M;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<OpenBillCancelViewParam>(
            this,
            MessageTokenType.OpenBillCancelWindow,
            (M) =>
            {
                BillCancelView view = new BillCancelView();
                BillCancelViewModel viewModel = new BillCancelViewModel(M);
                // The view model closes its own dialog through ClosedWindow; BeginInvoke queues
                // Close on the view's dispatcher, so it runs on the window's thread even if the
                // event is raised elsewhere, and it runs after the current handler finishes.
                viewModel.ClosedWindow += () =>
                {
                    view.Dispatcher.BeginInvoke(new Action(view.Close));
                };
                view.DataContext = viewModel;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // Two registrations here take a string payload, this one and OpenTemplateSetWindow,
            // and the token alone decides which runs; for this one the string is passed as the id
            // for RunningAccountDetailViewModel.
            Messenger.Default.Register<string>(this, MessageTokenType.OpenRunningAccountDetailView, (id) =>
            {
                RunningAccountDetailView view = new RunningAccountDetailView();
                view.DataContext = new RunningAccountDetailViewModel(id);
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // The sender's SetBillTextViewModel is bound directly, with no ClosedWindow wiring, so
            // closing is left to the view or the user.
            Messenger.Default.Register<SetBillTextViewModel>(this, MessageTokenType.OpenSetBillNumberText, (M) =>
            {
                SetBillTextView view = new SetBillTextView();
                view.DataContext = M;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<CriterionchangeInfoViewModel>(
            this,
            MessageTokenType.OpenStudentChangeView,
            (M) =>
            {
                CriterionchangeInfoView view = new CriterionchangeInfoView();
                view.DataContext = M;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // Each message creates a new SelectStudentViewModel from the
            // OpenSelectStudentViewParam; the SelectStudentViewModel property of this class is not
            // read or set here.
            Messenger.Default.Register<OpenSelectStudentViewParam>(
               this,
               MessageTokenType.OpenSelectStudentView,
               (result) =>
               {
                   SelectStudentView view = new SelectStudentView();
                   view.DataContext = new SelectStudentViewModel(result);
                   SetWindowOwner(view);
                   view.ShowDialog();
               });
            //关闭
            Messenger.Default.Register<bool>(
              this,
              MessengerTokenEnum.CloseAccountWindow,
              (result) =>
              {
                  //取消订阅
                  Messenger.Default.Unregister(this);
              });
            // The bool registration just above, on CloseAccountWindow, calls Unregister(this),
            // which removes every subscription this method made, itself included; no dialog here
            // opens again until RegisterMessenger is called once more, which is possible because
            // it is public.
            Messenger.Default.Register<QueryContentUIModel>(this, MessageTokenType.OpenOrderItemInfoWindow, (param) =>
            {
                OrderShowWindow view = new OrderShowWindow();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<TuiFeiUIModel>(this, MessageTokenType.OpenOrderTuiFeiWindow, (param) =>
            {
                TuiFeiWindow view = new TuiFeiWindow();
                view.DataContext = param;
                // Unlike the bill-cancel dialog, Close is called directly instead of through the
                // dispatcher, so ClosedWindow has to be raised on the window's thread, since WPF
                // throws when a window is touched from another thread.
                param.ClosedWindow += () => view.Close();
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // KaiPiaoViewModel is registered under two tokens, this one and
            // OpenSaveBillInfoWindow, so the same view model instance can drive both the
            // KaiPiaoWindow and the ConfimBillInfoWindow, depending on which token the sender
            // uses.
            Messenger.Default.Register<KaiPiaoViewModel>(this, MessageTokenType.OpenKaiPiaoWindow, (param) =>
            {
                KaiPiaoWindow view = new KaiPiaoWindow();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            Messenger.Default.Register<KaiPiaoViewModel>(this, MessageTokenType.OpenSaveBillInfoWindow, (param) =>
            {
                ConfimBillInfoWindow view = new ConfimBillInfoWindow();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // The sender's SelectPosInfoViewModel is bound as-is, so a selection made in the
            // dialog can be read from that object once ShowDialog returns.
            Messenger.Default.Register<SelectPosInfoViewModel>(this, MessageTokenType.OpenSelectPosInfoView, (param) =>
            {
                SelectPosInfoWindow view = new SelectPosInfoWindow();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // The string payload is not used. The owner and centering are applied to the newly
            // created BillSettingWindow, while ShowDialog is called on whatever its GetInstance
            // method returns.
            Messenger.Default.Register<string>(this, MessageTokenType.OpenTemplateSetWindow, (param) => 
            {
                BillSettingWindow view = new BillSettingWindow();
                SetWindowOwner(view);
                view.GetInstance().ShowDialog();
            });
            // Like most handlers here, this takes the sender's RefundHistoryViewModel as
            // DataContext without wrapping or copying it.
            Messenger.Default.Register<RefundHistoryViewModel>(this,MessageTokenType.OpenRefundHistoryWindow,(param) => 
            {
                RefundHistory view = new RefundHistory();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
            // CheckedShowUIModel is bound directly; the window gets no close callback from this
            // handler.
            Messenger.Default.Register<CheckedShowUIModel>(this, MessageTokenType.OpenShowOrderInfoWindow, (param) => 
            {
                ShowOrderInfoWindow view = new ShowOrderInfoWindow();
                view.DataContext = param;
                SetWindowOwner(view);
                view.ShowDialog();
            });
        }
        /// <summary>
        /// Each read goes through ServiceLocator, and because the type is registered without a key
        /// it returns the same SimpleIoc instance, created on the first read.
        /// </summary>
        public DrarerenTuitionMainControlModel DrarerenTuitionMainControlModel // 主页面
        {
            get
            {
                return ServiceLocator.Current.GetInstance<DrarerenTuitionMainControlModel>();
            }
        }
        /// <summary>
        /// Resolved through ServiceLocator like the main page model, although BillMainModel is not
        /// among the types this constructor registers.
        /// </summary>
        public BillMainModel BillMainControlModel // 单据主页面
        {
            get
            {
                return ServiceLocator.Current.GetInstance<BillMainModel>();
            }
        }

        #region 教杂管理

        /// <summary>
        /// These properties are plain get/set with no change notification, so a WPF binding reads
        /// the value once when it is evaluated; assigning a property later does not update targets
        /// that are already bound.
        /// </summary>
        public TuitionManageControlModel TuitionManageControlModel
        {
            get { return tuitionManageControlModel; }
            set { tuitionManageControlModel = value; }
        }

        public ChargeControlModel ChargeControlModel
        {
            get { return chargeControlModel; }
            set { chargeControlModel = value; }
        }

        public GenerateOrderControlModel GenerateOrderControlModel
        {
            get { return generateOrderControlModel; }
            set { generateOrderControlModel = value; }
        }

        public SearchStudentControlModel SearchStudentControlModel
        {
            get { return searchStudentControlModel; }
            set { searchStudentControlModel = value; }
        }

        public StudentInfoModel StudentInfoModel
        {
            get { return studentInfoModel; }
            set { studentInfoModel = value; }
        }

        /// <summary>
        /// Dialogs opened through OpenSelectStudentView build their own SelectStudentViewModel, so
        /// this property is independent of those windows.
        /// </summary>
        public SelectStudentViewModel SelectStudentViewModel
        {
            get { return selectStudentViewModel; }
            set { selectStudentViewModel = value; }
        }


        public PageModelBase PageModelBase
        {
            get { return pageModelBase; }
            set { pageModelBase = value; }
        }

        public DisplayChargeControlModel DisplayChargeControlModel
        {
            get { return displayChargeControlModel; }
            set { displayChargeControlModel = value; }
        }

        public PrintBillControlModel PrintBillControlModel
        {
            get { return printBillControlModel; }
            set { printBillControlModel = value; }
        }

        public BillPrintSetControlModel BillPrintSetControlModel
        {
            get { return billPrintSetControlModel; }
            set { billPrintSetControlModel = value; }
        }
        public BillTemplateSetControlModel BillTemplateSetControlModel
        {
            get { return billTemplateSetControlModel; }
            set { billTemplateSetControlModel = value; }
        }

        public RunningAccountQueryControlModel RunningAccountQueryControlModel
        {
            get { return runningAccountQueryControlModel; }
            set { runningAccountQueryControlModel = value; }
        }

        /// <summary>
        /// The running-account detail dialog creates a new RunningAccountDetailViewModel for each
        /// message, so assigning this property does not affect an open dialog.
        /// </summary>
        public RunningAccountDetailViewModel RunningAccountDetailViewModel
        {
            get { return runningAccountDetailViewModel; }
            set { runningAccountDetailViewModel = value; }
        }

        public OrderBillManageControlModel OrderBillManageControlModel
        {
            get { return orderBillManageControlModel; }
            set { orderBillManageControlModel = value; }
        }

        /// <summary>
        /// The batch print dialog binds the BatchPrintViewModel carried in its message, not the
        /// value stored in this property.
        /// </summary>
        public BatchPrintViewModel BatchPrintViewModel
        {
            get { return batchPrintViewModel; }
            set { batchPrintViewModel = value; }
        }

        /// <summary>
        /// The bill-cancel handler constructs its own BillCancelViewModel from
        /// OpenBillCancelViewParam, so the instance held here is not the one driving that dialog.
        /// </summary>
        public BillCancelViewModel BillCancelViewModel
        {
            get { return billCancelViewModel; }
            set { billCancelViewModel = value; }
        }

        public OrderManageControlModel OrderManageControlModel
        {
            get { return orderManageControlModel; }
            set { orderManageControlModel = value; }
        }

        public NotPayOrderManageControlModel NotPayOrderManageControlModel
        {
            get { return notPayOrderManageControlModel; }
            set { notPayOrderManageControlModel = value; }
        }

        /// <summary>
        /// Like the other properties in this region, this returns null until some caller assigns
        /// it.
        /// </summary>
        public SearchNotPayOrderControlModel SearchNotPayOrderControlModel
        {
            get { return searchNotPayOrderControlModel; }
            set { searchNotPayOrderControlModel = value; }
        }
        #endregion
    }
}
