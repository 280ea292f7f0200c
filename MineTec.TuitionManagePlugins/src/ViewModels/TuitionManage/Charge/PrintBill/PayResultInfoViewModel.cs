/*
 * Holds a payment result for binding, plus an optional nested instance of the same type.
 * OpenViewCommand passes its parameter on to whatever handler is attached to OpenPrintView.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System.Windows;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill
{
    public class PayResultInfoViewModel : CommonModelBase
    {
        public delegate void OpenPrint(object type);
        public event OpenPrint OpenPrintView;

        public PayResultInfoViewModel PayInfo { get; set; }
        /// <summary>
        /// PayInfo is null when no instance is passed in.
        /// </summary>
        public PayResultInfoViewModel(PayResultInfoViewModel vmodel = null)
        {
            this.PayInfo = vmodel;
            OpenViewCommand = new RelayCommand<object>(OpenView);
        }

        private void OpenView(object val)
        {
            // A handler must be attached before the command runs, because the event is invoked
            // without a null check.
            OpenPrintView(val);
        }

        public ICommand OpenViewCommand { get; private set; }
        private OpenPayResultInfo payRutInfo;
        public OpenPayResultInfo PayRutInfo
        {
            get { return payRutInfo; }
            set
            {
                // Bindings are notified on every assignment, even when the value has not changed.
                payRutInfo = value; this.RaisePropertyChanged(() => this.PayRutInfo);
            }
        }
    }
}
