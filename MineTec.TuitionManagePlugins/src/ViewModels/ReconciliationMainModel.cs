/*
 * Groups three child view models for reconciliation: automatic checking, manual checking and
 * viewing already checked records. Initialize creates all three after the base initialization has
 * run. Because each is assigned through a notifying setter, a view already bound to this model
 * picks up the new instances. Each child can later be replaced through its setter, which notifies
 * only when a different instance is assigned.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Ioc;
using MineTec.LogPlugin;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models;

namespace MineTec.TuitionManagePlugins.ViewModels
{
    public class ReconciliationMainModel : CommonModelBase
    {
        ReconciliationManage.AutoCheckViewModel _autoCheckViewModel;
        /// <summary>
        /// 获取或设置 自动对账
        /// </summary>
        public ReconciliationManage.AutoCheckViewModel AutoCheckViewModel
        {
            get { return _autoCheckViewModel; }
            set { Set(ref _autoCheckViewModel, value); }
        }

        ReconciliationManage.HandCheckViewModel _handCheckViewModel;
        /// <summary>
        /// 获取或设置 手动对账
        /// </summary>
        public ReconciliationManage.HandCheckViewModel HandCheckViewModel
        {
            get { return _handCheckViewModel; }
            set { Set(ref _handCheckViewModel, value); }
        }


        ReconciliationManage.CheckedShowViewModel _checkedShowViewModel;
        /// <summary>
        /// 获取或设置 已对账信息
        /// </summary>
        public ReconciliationManage.CheckedShowViewModel CheckedShowViewModel
        {
            get { return _checkedShowViewModel; }
            set { Set(ref _checkedShowViewModel, value); }
        }


        /// <summary>
        /// 初始化
        /// </summary>
        protected override void Initialize()
        {
            // Base initialization runs first, so its setup is in place before the children are
            // created.
            base.Initialize();
            AutoCheckViewModel = new ReconciliationManage.AutoCheckViewModel();
            HandCheckViewModel = new ReconciliationManage.HandCheckViewModel();
            CheckedShowViewModel = new ReconciliationManage.CheckedShowViewModel();
        }
    }
}
