/*
 * Drives a refund dialog for one queried order. Initialize resolves IOrderService from SimpleIoc,
 * wires CommitTuiFeiCommand to Commit and enables editing. Commit checks the reason text, calls
 * Refund with Content.JsonItem.Id, and on success marks the model invalid, shows a message, waits
 * about two seconds and closes the window. On failure it re-enables editing so the user can try
 * again.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    public class TuiFeiUIModel : CommonModelBase
    {
        /// <summary>
        /// Starts true and becomes false only after a successful refund, so IsValid returns false
        /// once the refund has gone through.
        /// </summary>
        bool _isvalid = true;

        /// <summary>
        /// 单张票据服务接口
        /// </summary>
        private IOrderService _service;

        /// <summary>
        /// 填纸票据退费
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return _isvalid;
        }

        private QueryContentUIModel _content;

        /// <summary>
        /// 遗传的退费信息
        /// </summary>
        public QueryContentUIModel Content
        {
            get
            {
                  return _content;
            }
            set
            {
                Set(ref _content, value); 
            }
        }


        private string _tuiFeiReason = null;
        /// <summary>
        /// 退费原因
        /// </summary>
        public string TuiFeiReason 
        {
            get
            {
                return _tuiFeiReason;
            }
            set
            {
                Set(ref _tuiFeiReason, value);
            }
        }

        private bool _isEnable = false;
        /// <summary>
        /// 是否可编辑
        /// </summary>
        public bool IsEnable 
        {
            get
            {
                return _isEnable;
            }
            set
            {
                Set("IsEnable", ref _isEnable, value);
            }
        }

        /// <summary>
        /// 退费命令
        /// </summary>
        public ICommand CommitTuiFeiCommand { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            _service = SimpleIoc.Default.GetInstance<IOrderService>();
            CommitTuiFeiCommand = new RelayCommand(Commit);
            // Editing starts enabled only once Initialize has run; before that, IsEnable is false.
            IsEnable = true;
        }



        /// <summary>
        /// 提交退费
        /// </summary>
        private async void Commit()
        {
            // An empty or null reason is rejected; whitespace-only text passes this check.
            if (string.IsNullOrEmpty(_tuiFeiReason))
            {
                ShowMessage("请输入退费原因。");                
                return;
            }
            // Length counts UTF-16 chars, so 400 characters pass and 401 are rejected.
            if (_tuiFeiReason.Length > 400)
            {
                ShowMessage("退费原因请控制在400个字。");   
                return;
            }

            // Editing stays disabled while the request is pending; Content and its JsonItem must
            // already be set, because the call reads JsonItem.Id.
            IsEnable = false;
            // 远程接口请求

            var data = await _service.Refund(_content.JsonItem.Id, _tuiFeiReason);
            // No reply, or a Status below 1, counts as failure and re-enables editing.
            if (null == data || data.Status < 1)
            {
                ShowMessage("退费失败");
                IsEnable = true;
                return;
            }


            //退费成功
            _isvalid = false;
            ShowMessage("退费成功");
            // The two-second sleep runs on a pool thread, keeping the UI thread free while the
            // success message stays up before CloseWindow.
            await Task.Factory.StartNew(()=> {
                Thread.Sleep(2000);
            });
            
            CloseWindow();
        }
    }
}
