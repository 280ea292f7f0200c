/*
 * Holds five boolean flags that views can bind to. Each setter goes through ViewModelBase.Set, so
 * a change raises PropertyChanged for that property.
 */
using GalaSoft.MvvmLight;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.ChargeStuSelValue
{
    public class RefundDataGridClounmVisible:ViewModelBase
    {

        #region 定义字段
        /// <summary>
        /// All five flags start as false. The first two say so explicitly, and the other three take
        /// the bool default.
        /// </summary>
        private bool _stunumVisible = false;
        private bool _regnumVisible = false;
        private bool _gradeNameVisible;
        private bool _adminClassVisible;
        private bool _stuTypeVisible;
        #endregion

        #region 定义属性

        /// <summary>
        /// Set raises PropertyChanged only when the new value differs from the stored one, so
        /// assigning the same value again notifies nothing.
        /// </summary>
        public bool StuNmuberVisible
        {
            get { return _stunumVisible; }
            set { Set(ref _stunumVisible, value); }
        }

        public bool RegNumberVisible
        {
            get { return _regnumVisible; }
            set { Set(ref _regnumVisible , value); }
        }
        public bool GradeNameVisible
        {
            get { return _gradeNameVisible; }
            set { Set(ref _gradeNameVisible, value); }
        }
        public bool AdminClassVisible
        {
            get { return _adminClassVisible; }
            set { Set(ref _adminClassVisible, value); }
        }
        public bool StuTypeVisible
        {
            get { return _stuTypeVisible; }
            set { Set(ref _stuTypeVisible, value); }
        }
        #endregion
    }
}
