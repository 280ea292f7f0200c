/*
 * Wraps one fee item returned by the server for a charging screen, adding the amount the operator
 * chooses to pay and, for dormitory fees, a chosen dormitory and fee standard. For items whose
 * ItemType is not 2, FeeAmt, ShouldAmt, OweAmt and ExemptAmt pass the server values through. For
 * dormitory items whose dormitory is not yet confirmed, these values are computed locally.
 * SetCurDormitory, or the two commands, reload the standard list, pick a standard and set FeeAmt,
 * from which ShouldAmt and OweAmt follow. GetOrderDetailInfo turns the item into an order line if
 * an amount is being charged.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.LogPlugin;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 收费项目信息
    /// </summary>
    public class ChargeFeelInfoModel : CommonModelBase
    {
        /// <summary>
        /// Static, so one lock is shared by every instance, and standard loads from different items
        /// run one at a time.
        /// </summary>
        private static object feelStandardLock = new object();
        /// <summary>
        /// Parsing "0.00" gives zero with two decimal places kept, so the amount shows as 0.00
        /// rather than 0 until it is set.
        /// </summary>
        private decimal _chargeAmount = decimal.Parse("0.00");
        private decimal exemptAmt;
        private FeelStandardInfoModel _selectFeelStandard;
        private ObservableCollection<FeelStandardInfoModel> _feelStandardItems;
        private Json_ChargeItems_Result_FeelInfo _feelInfo;
        private string _termName;
        private decimal _feeAmt;
        private ObservableCollection<DormitoryVoInfoModel> _dormitoryItems;
        private DormitoryVoInfoModel _selectDormitory;
        /// <summary>
        /// Prefix of the messenger token sent by FeelStandardChanged, so the summary update reaches
        /// only recipients registered with the same key.
        /// </summary>
        public string MesKey { get; set; }
        /// <summary>
        /// exemptAmount seeds the local exemption. A null DormitoryList leaves an empty dormitory
        /// collection. The standard collection starts empty and is filled only by SetCurDormitory
        /// or the dormitory command.
        /// </summary>
        public ChargeFeelInfoModel(Json_ChargeItems_Result_FeelInfo info, string termName, decimal exemptAmount, string key)
        {
            MesKey = key;
            _feelInfo = info;
            _termName = termName;
            exemptAmt = exemptAmount;
            _dormitoryItems = new ObservableCollection<DormitoryVoInfoModel>();
            _feelStandardItems = new ObservableCollection<FeelStandardInfoModel>();
            if (info.DormitoryList != null)
            {
                foreach (DormitoryVoInfo child in info.DormitoryList)
                {
                    _dormitoryItems.Add(new DormitoryVoInfoModel(child));
                }
            }
            DormitoryChangedCommand = new RelayCommand(DormitoryChanged);
            FeelStandardChangedCommand = new RelayCommand(FeelStandardChanged);
        }


        /// <summary>
        /// 选择的收费标准
        /// </summary>
        public FeelStandardInfoModel SelectFeelStandard
        {
            get { return _selectFeelStandard; }
            set { Set(() => SelectFeelStandard, ref _selectFeelStandard, value); }
        }

        /// <summary>
        /// 收费标准集合
        /// </summary>
        public ObservableCollection<FeelStandardInfoModel> FeelStandardItems { get { return _feelStandardItems; } set { Set(() => FeelStandardItems, ref _feelStandardItems, value); } }

        private int ExemptType { get; set; }

        /// <summary>
        /// 收费项目信息
        /// </summary>
        public Json_ChargeItems_Result_FeelInfo FeelInfo
        {
            get { return _feelInfo; }
            set { Set(() => FeelInfo, ref _feelInfo, value); }
        }

        /// <summary>
        /// 学期名称
        /// </summary>
        public string TermName
        {
            get { return _termName; }
            set { Set(() => TermName, ref _termName, value); }
        }

        /// <summary>
        /// 已选择的收费金额
        /// </summary>
        public decimal ChargeAmount
        {
            get { return _chargeAmount; }
            set { Set(() => ChargeAmount, ref _chargeAmount, value); }
        }

        /// <summary>
        /// 单项费用
        /// </summary>
        public decimal FeeAmt
        {
            // Non-dormitory items always return the server amount, so setting FeeAmt on them
            // changes only the backing field.
            get
            {
                if (IsHotelFee)
                {
                    return _feeAmt;
                }
                return _feelInfo.FeeAmt;
            }
            set
            {
                // Set returns true only on an actual change. The two dependent totals are
                // re-announced only then, because they are computed and have no setters of their
                // own.
                if (Set(() => FeeAmt, ref _feeAmt, value))
                {
                    RaisePropertyChanged("ShouldAmt");
                    RaisePropertyChanged("OweAmt");
                }
            }
        }

        /// <summary>
        /// 应收
        /// </summary>
        public decimal ShouldAmt
        {
            get
            {
                if (IsHotelFee)
                {
                    // Once the dormitory is confirmed, the server figure wins over any local
                    // choice.
                    if (_feelInfo.IsConfirmDormitory)
                    {
                        return _feelInfo.ShouldAmt;
                    }
                    // Example: FeeAmt 1200 and ExemptAmt 1500 give -300, which is clamped to 0, so
                    // an exemption larger than the fee never yields a negative amount due.
                    decimal should = FeeAmt - ExemptAmt;
                    if (should < 0) should = 0;
                    return should;
                }
                return _feelInfo.ShouldAmt;
            }
        }

        /// <summary>
        /// Sets the amount to charge to everything still owed; the setter notifies the view.
        /// </summary>
        public void ChargeAll()
        {
            ChargeAmount = OweAmt;
        }

        /// <summary>
        /// 欠费
        /// </summary>
        public decimal OweAmt
        {
            get
            {
                if (IsHotelFee)
                {
                    if (_feelInfo.IsConfirmDormitory)
                    {
                        return _feelInfo.OweAmt;
                    }
                    // Example: ShouldAmt 1000 with 400 already paid owes 600. If payments exceed
                    // ShouldAmt, the result is clamped to 0.
                    var owe = ShouldAmt - _feelInfo.PayAmt;
                    if (owe < 0) owe = 0;
                    return owe;

                }
                return _feelInfo.OweAmt;
            }
        }

        /// <summary>
        /// 是否为住宿费
        /// </summary>
        public bool IsHotelFee
        {
            get
            {
                return _feelInfo.ItemType == 2;
            }
        }

        /// <summary>
        /// 宿舍信息集合
        /// </summary>
        public ObservableCollection<DormitoryVoInfoModel> DormitoryItems { get { return _dormitoryItems; } set { Set(() => DormitoryItems, ref _dormitoryItems, value); } }

        /// <summary>
        /// 选择的宿舍信息
        /// </summary>
        public DormitoryVoInfoModel SelectDormitory
        {
            get { return _selectDormitory; }
            set { Set(() => SelectDormitory, ref _selectDormitory, value); }
        }
        /// <summary>
        /// 宿舍修改命令
        /// </summary>
        public ICommand DormitoryChangedCommand { get; set; }
        /// <summary>
        /// 收费标准修改命令
        /// </summary>
        public ICommand FeelStandardChangedCommand { get; set; }

        /// <summary>
        /// Runs when the dormitory selection changes: it reloads the standards for the new
        /// dormitory and picks a default one. FeeAmt and the exemption are not recomputed here;
        /// LoadSelectFeelStandard does that when FeelStandardChangedCommand runs. Nothing happens
        /// while no dormitory is selected.
        /// </summary>
        private async void DormitoryChanged()
        {

            if (_selectDormitory != null)
            {
                lock (feelStandardLock)
                {
                    LoadFeelStandard(_selectDormitory.DormitoryVoInfo.Id);
                }
                LoadDefaultStandard();
            }
        }

        public decimal ExemptAmt
        {
            get
            {
                if (IsHotelFee)
                {
                    if (_feelInfo.IsConfirmDormitory)
                    {
                        return _feelInfo.ExemptAmt;
                    }
                    return exemptAmt;
                }
                return _feelInfo.ExemptAmt;
            }
            // Always stores the value and raises ExemptAmt, even when the value is unchanged, but
            // does not re-announce ShouldAmt or OweAmt; LoadSelectFeelStandard raises those
            // itself.
            set
            {
                exemptAmt = value;
                RaisePropertyChanged(() => ExemptAmt);
            }
        }

        /// <summary>
        /// 设置当前宿舍
        /// </summary>
        /// <param name="roomTypeId"></param>
        public void SetCurDormitory(string roomTypeId, string termId, string studentId)
        {
            // Only dormitory fees get a dormitory and standard; other items return here with
            // nothing changed.
            if (!IsHotelFee) { return; }
            string id;
            // When PayDormitory is set, the server's PeferenceId decides the room; otherwise the
            // caller's roomTypeId does. An empty id becomes null, so it matches a dormitory whose
            // Id is null.
            if (_feelInfo.PayDormitory)
            {
                id = _feelInfo.PeferenceId;
            }
            else
            {
                id = roomTypeId;
            }
            if (string.IsNullOrEmpty(id))
            {
                id = null;
            }
            var curDormitory = _dormitoryItems.FirstOrDefault(m => m.DormitoryVoInfo.Id == id);
            if (curDormitory == null)
            {
                // Falls back to the first option when nothing matches; an empty dormitory list
                // leaves this null, which is taken as no dormitory.
                curDormitory = _dormitoryItems.FirstOrDefault();
            }
            SelectDormitory = curDormitory;
            // Reads the id back from the chosen dormitory, so an unmatched id now refers to the
            // fallback room, or is null when the list is empty.
            id = curDormitory?.DormitoryVoInfo.Id;
            lock (feelStandardLock)
            {
                LoadFeelStandard(id);
            }
            // With no dormitory, LoadFeelStandard has just added the single zero placeholder, so
            // First cannot fail here and the fee is 0.
            if (string.IsNullOrEmpty(id))
            {
                SelectFeelStandard = _feelStandardItems.First();
                FeeAmt = 0;
            }
            else
            {

                bool found = false;
                // Looks for the standard whose full-period price equals the server's FeeAmt,
                // iterating a copy of the list. Example: a Month standard of 100 with TotalMonths
                // 10 gives 1000; if the server FeeAmt is 1000, that standard is selected.
                // Standards of any other type compute 0.
                foreach (var feel in _feelStandardItems.ToList())
                {
                    decimal amt = 0;
                    switch (feel.FeelStandardInfo.FeelType)
                    {
                        case Models.Enum.FeelType.Month:
                            amt = _feelInfo.TermInfoVO.TotalMonths * feel.FeelAmt;
                            break;
                        case Models.Enum.FeelType.Term:
                            amt = _feelInfo.TermInfoVO.ItemsOfTerm * feel.FeelAmt;
                            break;
                        case Models.Enum.FeelType.Year:
                            amt = _feelInfo.TermInfoVO.Years * feel.FeelAmt;
                            break;
                    }
                    if (amt == _feelInfo.FeeAmt)
                    {
                        FeeAmt = _feelInfo.FeeAmt;
                        SelectFeelStandard = feel;
                        found = true;
                        break;

                    }
                }
                // No standard reproduces the server amount, so fall back to the default standard
                // and compute FeeAmt and the exemption from it.
                if (!found)
                {
                    LoadDefaultStandard();
                    LoadSelectFeelStandard();
                }

            }
        }

        /// <summary>
        /// Recomputes the amounts before sending, so recipients registered under MesKey that
        /// refresh the total summary read the updated figures.
        /// </summary>
        private void FeelStandardChanged()
        {
            LoadSelectFeelStandard();
            Messenger.Default.Send(true, MesKey + "DisplayUpdateTotalSummary");
        }

        //加载当前收费标准
        private void LoadSelectFeelStandard()
        {
            var standard = _selectFeelStandard;
            if (standard == null)
            {
                FeeAmt = 0;
                return;
            }

            // Multiplies the per-period price by the number of periods. For example, a Year
            // standard of 1500 with Years 2 gives 3000. Other types, including None, give 0.
            switch (standard.FeelStandardInfo.FeelType)
            {
                case Models.Enum.FeelType.Month:
                    FeeAmt = standard.FeelAmt * _feelInfo.TermInfoVO.TotalMonths;
                    break;
                case Models.Enum.FeelType.Term:
                    FeeAmt = standard.FeelAmt * _feelInfo.TermInfoVO.ItemsOfTerm;
                    break;
                case Models.Enum.FeelType.Year:
                    FeeAmt = standard.FeelAmt * _feelInfo.TermInfoVO.Years;
                    break;
                default:
                    FeeAmt = 0;
                    break;
            }
            // ExemptType 2 exempts the whole fee, so the ShouldAmt of an unconfirmed dormitory fee
            // becomes 0. Any other type takes the server's exemption.
            switch (_feelInfo.ExemptType)
            {
                case 2:
                    ExemptAmt = FeeAmt;
                    break;
                default:
                    ExemptAmt = _feelInfo.ExemptAmt;
                    break;
            }
            // Raised explicitly because the ExemptAmt setter does not announce these, and FeeAmt's
            // setter does so only when the fee changed.
            RaisePropertyChanged("ShouldAmt");
            RaisePropertyChanged("OweAmt");
        }



        /// <summary>
        /// Chooses a standard after a reload and expects a selected dormitory. With no dormitory
        /// id, the first entry, the zero placeholder, is taken. Otherwise a Term standard is
        /// preferred when ItemsOfTerm is 1, then Year, then Month. If none exists, the previous
        /// selection is kept.
        /// </summary>
        private void LoadDefaultStandard()
        {
            if (string.IsNullOrEmpty(_selectDormitory.DormitoryVoInfo.Id))
            {
                SelectFeelStandard = _feelStandardItems.FirstOrDefault();
            }
            else
            {
                if (_feelInfo.TermInfoVO.ItemsOfTerm == 1)
                {
                    var termStandard = _feelStandardItems.FirstOrDefault(m => m.FeelStandardInfo.FeelType == Models.Enum.FeelType.Term);
                    if (termStandard != null)
                    {
                        SelectFeelStandard = termStandard;
                        return;
                    }
                }
                var yearStandard = _feelStandardItems.FirstOrDefault(m => m.FeelStandardInfo.FeelType == Models.Enum.FeelType.Year);
                if (yearStandard != null)
                {
                    SelectFeelStandard = yearStandard;
                    return;
                }
                var monthStandard = _feelStandardItems.FirstOrDefault(m => m.FeelStandardInfo.FeelType == Models.Enum.FeelType.Month);
                if (monthStandard != null)
                {
                    SelectFeelStandard = monthStandard;
                    return;
                }
            }
        }

        /// <summary>
        /// 加载收费标准
        /// </summary>
        /// <param name="dormitoryId"></param>
        private void LoadFeelStandard(string dormitoryId)
        {
            // Clearing first leaves only the latest load's standards. An empty or null id yields a
            // single placeholder of type None priced 0. Otherwise the service from the SimpleIoc
            // container is queried synchronously for that dormitory.
            _feelStandardItems.Clear();
            if (string.IsNullOrEmpty(dormitoryId))
            {
                _feelStandardItems.Add(new FeelStandardInfoModel(new FeelStandardInfo
                {
                    FeeAmt = 0,
                    FeelType = Models.Enum.FeelType.None,
                    Id = null
                }));
            }
            else
            {
                ITuitionService service = SimpleIoc.Default.GetInstance<ITuitionService>();
                IEnumerable<FeelStandardInfo> feelStandards = service.SearchFeelStandardInfo(dormitoryId);
                foreach (var f in feelStandards)
                {
                    _feelStandardItems.Add(new FeelStandardInfoModel(f));
                }
            }
        }

        /// <summary>
        /// Returns null when the amount to charge is zero or negative, so such items produce no
        /// line. The order's ShouldAmt is filled from FeeAmt, the amount before exemption.
        /// </summary>
        public OrderDetailInfo GetOrderDetailInfo()
        {
            if (_chargeAmount <= 0) return null;
            OrderDetailInfo order = new OrderDetailInfo
            {
                TermId = _feelInfo.TermId,
                SpecialtyName = _feelInfo.SpecialtyName,
                TermName = TermName,
                ItemName = _feelInfo.ItemName,
                PayAmt = ChargeAmount,
                ShouldAmt = FeeAmt,
                XfFeeSpecialtyItemId = _feelInfo.XfFeeSpecialtyItemId,
                xfFeeSpecialtyStandId = _feelInfo.XfFeeSpecialtyStandardId,
                ItemCode = _feelInfo.ItemCode
            };
            // Only dormitory fees carry a room type and standard; others clear them. A dormitory
            // fee without a dormitory list carries no room type.
            if (IsHotelFee)
            {
                order.BedRoomType = _selectDormitory?.DormitoryVoInfo.Id;
                order.BedRoomStandard = FeeAmt;
            }
            else
            {
                order.BedRoomType = null;
                order.BedRoomStandard = 0;
            }
            return order;
        }
    }
}
