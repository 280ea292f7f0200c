/*
 * Builds and exposes the child view models for charging, refunds, criterion changes and
 * running-account queries, and a charge-selection command. Initialize creates all four children
 * and the command. Views are expected to bind to the properties below.
 */
using GalaSoft.MvvmLight.Command;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.ChargeStuSelValue;
using MineTec.TuitionManagePlugins.ViewModels.TuitionManage.RunningAccountQuery;
using MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage
{
    public class TuitionManageControlModel : CommonModelBase
    {
        /// <summary>
        /// Backing fields are filled once in Initialize and can later be replaced through the
        /// property setters.
        /// </summary>
        ChargeControlModel _chargeControlModel;
        CriterionchangeViewModel criterionchangeViewModel;
        RunningAccountQueryControlModel _runningAccountQueryControlModel;
        RefundControlModel _refundControlModel;

        public ICommand ChargeSelected { get; private set; }

        public ChargeControlModel ChargeControlModel
        {
            get { return _chargeControlModel; }
            set { Set(ref _chargeControlModel, value); }
        }

        public CriterionchangeViewModel CriterionchangeViewModel
        {
            get { return criterionchangeViewModel; }
            set { Set(ref criterionchangeViewModel, value); }
        }

        public RunningAccountQueryControlModel RunningAccountQueryControlModel
        {
            get { return _runningAccountQueryControlModel; }
            // Unlike the other setters, this one names the notified property through an expression
            // rather than relying on the calling member's name.
            set { Set(() => RunningAccountQueryControlModel, ref _runningAccountQueryControlModel, value); }
        }

           /// <summary>
        /// 退学费
        /// </summary>
        public RefundControlModel RefundControlModel
        {
            get { return _refundControlModel; }
            set { Set(ref _refundControlModel, value); }
        }

        /// <summary>
        /// Writes the backing fields directly, so creating the children here bypasses the setters
        /// and raises no property-change notification.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
            _chargeControlModel = new ChargeControlModel();
            _refundControlModel=new RefundControlModel();
            criterionchangeViewModel=new CriterionchangeViewModel();
            _runningAccountQueryControlModel = new RunningAccountQueryControlModel();
            // ChargeSelected raises no change notification, so bindings see the command only if
            // this runs before they read it.
            ChargeSelected = new RelayCommand(ChargeSelectedCommand);
        }

        private void ChargeSelectedCommand()
        {
           
        }
    }
}
