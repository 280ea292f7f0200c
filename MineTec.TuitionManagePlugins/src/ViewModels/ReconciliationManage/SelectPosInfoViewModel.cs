/*
 * Holds the third-party records offered for manual reconciliation. The caller fills them through
 * SetAllData, the user ticks rows, and Confirm sends the ticked ones on by message.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.ReconciliationManage
{
    /// <summary>
    /// 手工对账时挑选第三方（POS）记录：勾选后确定，选中的记录交给手工对账
    /// </summary>
    public class SelectPosInfoViewModel : CommonModelBase
    {
        private ObservableCollection<HandThridReconciliationVO> dataSource = new ObservableCollection<HandThridReconciliationVO>();
        /// <summary>
        /// 可选的第三方记录
        /// </summary>
        public ObservableCollection<HandThridReconciliationVO> DataSource
        {
            get { return dataSource; }
            set { Set(ref dataSource, value); }
        }

        /// <summary>
        /// 确定
        /// </summary>
        public ICommand ConfirmCommand { get; private set; }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            ConfirmCommand = new RelayCommand(Confirm);
        }

        /// <summary>
        /// 可选的记录
        /// </summary>
        public void SetAllData(List<HandThridReconciliationVO> data)
        {
            // The list's items go into a new collection and a property change is raised, so the
            // view rebinds; the previous rows are dropped.
            DataSource = new ObservableCollection<HandThridReconciliationVO>(data);
        }

        /// <summary>
        /// 把勾选的记录交给手工对账
        /// </summary>
        public void Confirm()
        {
            // Ticks are read from each record's IsSelected; a new list is sent even when nothing
            // is ticked, so the receiver may get an empty list.
            Messenger.Default.Send(DataSource.Where(d => d.IsSelected).ToList(), MessageTokenType.SelectedThirdPosInfo);
        }
    }
}
