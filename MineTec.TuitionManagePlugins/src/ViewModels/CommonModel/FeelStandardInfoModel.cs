/*
 * Wraps a fee standard for binding in a selection list, deriving a display price and label from
 * its stored amount and period type. ChargeFeelInfoModel multiplies FeelAmt by a period count to
 * get a full fee.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 收费标准
    /// </summary>
    public class FeelStandardInfoModel : CommonModelBase
    {
        private FeelStandardInfo _feelStandardInfo;
        public FeelStandardInfoModel(FeelStandardInfo info)
        {
            _feelStandardInfo = info;
        }
        public FeelStandardInfo FeelStandardInfo
        {
            get { return _feelStandardInfo; }
            set { Set(() => FeelStandardInfo, ref _feelStandardInfo, value); }
        }
        /// <summary>
        /// The label is the period word followed by FeelAmt. Type None gives the text 0.00, and any
        /// other value gives an empty label.
        /// </summary>
        public string Name
        {
            get
            {
                switch (_feelStandardInfo.FeelType)
                {
                    case Models.Enum.FeelType.Month:
                        {
                           return string.Format("每月/{0}", FeelAmt.ToString());
                        }
                    case Models.Enum.FeelType.Term:
                        {
                            return string.Format("每学期/{0}", FeelAmt.ToString());
                        }
                    case Models.Enum.FeelType.Year:
                        {
                             return string.Format("每年/{0}", FeelAmt.ToString());
                        }
                    case Models.Enum.FeelType.None:
                        {
                            return "0.00";
                        }
                    default:
                        return "";
                }
            }
        }
        /// <summary>
        /// 收费金额
        /// </summary>
        public decimal FeelAmt
        {
            get
            {
                // The division happens in decimal, so fractions are kept: a stored 150000 gives
                // 1500, and 150 gives 1.5.
                return (decimal)_feelStandardInfo.FeeAmt / 100;
            }
        }
    }
}
