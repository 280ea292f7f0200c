/*
 * Wraps one ChargeTermInfo so a view can bind to it; replacing it through the setter raises
 * PropertyChanged only when a different instance is assigned.
 */
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    public class ChargeTermInfoModel: CommonModelBase
    {
        private ChargeTermInfo _chargeTermInfo;
        public ChargeTermInfoModel(ChargeTermInfo info)
        {
            _chargeTermInfo = info;
        }
        public ChargeTermInfo ChargeTermInfo
        {
            get { return _chargeTermInfo; }
            set { Set(() => ChargeTermInfo, ref _chargeTermInfo, value); }
        }
    }
}
