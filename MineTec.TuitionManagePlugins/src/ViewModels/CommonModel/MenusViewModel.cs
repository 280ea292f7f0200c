/*
 * Holds two ChargeControl references that callers can read and write as contrla and contrlb. The
 * constructor runs data, event and messenger setup in that order. Those methods have no body, so
 * both controls stay null until a caller assigns them.
 */
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.Charge;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    public class MenusViewModel : ViewModelBase
    {
        #region 成员变量


        private ChargeControl _contrla;

        private ChargeControl _contrlb;


        #endregion

        int i = 0;

        public MenusViewModel()
        {
            InitializeData();
            RegisterEvent();
            RegisterMessenger();

        }

        /// <summary>
        /// 注册接受消息
        /// </summary>
        private void RegisterMessenger()
        {

        }

        /// <summary>
        /// 注册界面事件
        /// </summary>
        private void RegisterEvent()
        {

        }

        /// <summary>
        /// These are plain pass-through properties and raise no change notification when set.
        /// </summary>
        public ChargeControl contrla { get => _contrla; set => _contrla = value; }

        public ChargeControl contrlb { get => _contrlb; set => _contrlb = value; }

        /// <summary>
        /// 初始化界面数据
        /// </summary>
        private void InitializeData()
        {

        }


    }
}
