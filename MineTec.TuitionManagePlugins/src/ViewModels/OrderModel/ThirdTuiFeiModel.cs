/*
 * Runs a third-party refund query for a chosen date range and pay type, then polls the order
 * service for progress and publishes each value through ProgressValue until the server reports 100
 * or a poll fails. Initialize has to run before Query because it creates QueryCommand and resolves
 * _service. Query and TimerCallBack share the _timer field: Query creates the timer, and the
 * callback disposes it and clears the field when polling ends.
 */
using CommonHelper.Json;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.ViewModels.OrderModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    public class ThirdTuiFeiModel:CommonModelBase
    {
        IOrderService _service;
        string _starttime;
        string _endtime;
        List<PayTypeVo> _payTypes;
        string _selPayTypeid;
        int _progressValue=0;
        /// <summary>
        /// Runs TimerCallBack on thread-pool threads. It is null before the first query and after
        /// polling stops.
        /// </summary>
        System.Threading.Timer _timer;
        ICommand _queryCommand;

        public string PayStartTime
        {
            get { return _starttime; }
            set{Set(ref _starttime,value);}
        }
        public string PayEndTime
        {
            get { return _endtime; }
            set { Set(ref _endtime, value); }
        }
        /// <summary>
        /// The setter raises no change notification, so bindings see only the list that Initialize
        /// assigns.
        /// </summary>
        public List<PayTypeVo> PayTypes
        {
            get { return _payTypes; }
            set { _payTypes = value; }
        }
        public string SelPayTypeid
        {
            get { return _selPayTypeid; }
            set { _selPayTypeid = value; }
        }
        public int ProgressValue
        {
            get { return _progressValue; }
            set { Set(ref _progressValue, value); }
        }

        public ICommand QueryCommand
        {
            get { return _queryCommand; }
            set { _queryCommand = value; }
        }
        protected override void Initialize()
        {
            base.Initialize();
            this.QueryCommand = new RelayCommand(Query);
            // Keeps only pay types whose Name contains one of two fixed substrings, in their
            // original order, so the first match becomes the default selection.
            List<PayTypeVo> list = new List<PayTypeVo>();
            foreach (var item in CommonDataHelper.PayTypes)
            {
                if (item.Name.Contains("微信") || item.Name.Contains("支付宝"))
                {
                    list.Add(item);
                }
            }
            this.PayTypes = list;
            // Only the end date gets a default, today's date. The start date stays null, so Query
            // refuses to run until one is picked.
            this.PayEndTime = DateTime.Now.ToString("yyyy/MM/dd");
            // If no pay type matches, SelPayTypeid stays null and is passed to the service
            // unchanged.
            if (list.Count > 0)
            {
                this.SelPayTypeid = list.FirstOrDefault().Id;
            }
            _service=GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<IOrderService>();
        }
        //查询
        private async void Query()
        {
            // Both dates are required; on an empty value or one the current culture cannot parse
            // the query stops here with a message and nothing is sent.
            DateTime starttime, endtime;
            if (string.IsNullOrEmpty(this._starttime) || string.IsNullOrEmpty(this._endtime)
                || !DateTime.TryParse(this._starttime, out starttime) || !DateTime.TryParse(this._endtime, out endtime))
            {
                this.ShowMessage("请选择时间范围!");
            }
            else
            {
                // Any time of day is dropped, so the range always covers whole days, from 00:00:00
                // on the start date to 23:59:59 on the end date.
                var qstarttime = starttime.ToString("yyyy-MM-dd");
                var qendtime = endtime.ToString("yyyy-MM-dd");
                var result = await _service.Manage_GetThirdRefundInfo(qstarttime + " 00:00:00", qendtime + " 23:59:59", this._selPayTypeid);
                // Progress is set to 1 before polling so the view shows the export has started.
                this.ProgressValue = 1;
                // The timer is created only after the query call has completed.
                _timer = new System.Threading.Timer(new System.Threading.TimerCallback(TimerCallBack));
                // A due time of 0 makes the first poll run at once, with later polls every 300 ms.
                _timer.Change(0, 300);
            }
        }
        //定时事件
        private async void TimerCallBack(object e)
        {
            var result = await _service.Manage_GetThirdRefundInfoSpeed();
            if (result!=null&&result.Status>0)
            {
                int value = 1;
                // If Result does not parse, TryParse sets value to 0 and not 1, so progress drops
                // to 0 and polling continues.
                int.TryParse(result.Result.ToString(), out value);
                this.ProgressValue = value;
                // Polling stops once the server reports 100 or more. Callbacks overlap when a
                // request takes longer than 300 ms, so an earlier one may have stopped it already.
                if (value>=100)
                {
                    _timer?.Dispose();
                    _timer = null;
                }
            }
            else
            {
                // A null result or a Status of 0 or less stops polling and leaves ProgressValue at
                // its last value.
                _timer?.Dispose();
                _timer = null;
                Console.WriteLine("##第三方退费轮询接口失败#");
            }
           
        }
    }
}
