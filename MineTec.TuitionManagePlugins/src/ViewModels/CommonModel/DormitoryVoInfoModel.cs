/*
 * Wraps one DormitoryVoInfo for binding in dormitory lists; ChargeFeelInfoModel matches and
 * selects entries by DormitoryVoInfo.Id. The setter notifies only when a different instance is
 * assigned.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 宿舍Model
    /// </summary>
    public class DormitoryVoInfoModel : CommonModelBase
    {
        private DormitoryVoInfo _dormitoryVoInfo;
        public DormitoryVoInfoModel(DormitoryVoInfo info)
        {
            _dormitoryVoInfo = info;
        }

        /// <summary>
        /// 宿舍信息
        /// </summary>
        public DormitoryVoInfo DormitoryVoInfo
        {
            get { return _dormitoryVoInfo; }
            set { Set(() => DormitoryVoInfo, ref _dormitoryVoInfo, value); }
        }
    }
}
