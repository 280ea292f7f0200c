/*
 * Wraps one running-account record for a list with a check box and a row number, and offers a
 * command to show its details. The record cannot be replaced after construction; only IsChecked
 * and Index change and notify.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using System;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 账单Model
    /// </summary>
    public class RunningAccountInfoModel : CommonModelBase
    {
        private RunningAccountInfo _runningAccountInfo;
        private bool _isChecked;
        private int _index;
        public RunningAccountInfoModel(RunningAccountInfo accountInfo)
        {
            _runningAccountInfo = accountInfo;
            ShowCommand = new RelayCommand(Show);
        }
        /// <summary>
        /// 账单信息
        /// </summary>
        public RunningAccountInfo RunningAccountInfo { get { return _runningAccountInfo; } }

        /// <summary>
        /// 选中当前记录
        /// </summary>
        public bool IsChecked
        {
            get { return _isChecked; }
            set { Set(() => IsChecked, ref _isChecked, value); }
        }

        /// <summary>
        /// 当前索引
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { Set(() => Index, ref _index, value); }
        }

        public ICommand ShowCommand { get; set; }

        /// <summary>
        /// Sends the record's Id under the OpenRunningAccountDetailView token. Only recipients
        /// registered for both that token and the Id's type receive it.
        /// </summary>
        private void Show()
        {
            Messenger.Default.Send(_runningAccountInfo.Id, MessageTokenType.OpenRunningAccountDetailView);
        }
    }
}
