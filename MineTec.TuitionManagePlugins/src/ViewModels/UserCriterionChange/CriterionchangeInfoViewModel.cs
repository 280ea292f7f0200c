/*
 * Drives a view for moving a student from one fee specialty standard to another: it holds the
 * current fee rows (StudentInfos) beside the rows under the new standard (VerifyChangeLits) and
 * saves both sides through ICriterionChangeServer. The caller supplies StudentInfo, StudentInfos
 * and SearchList. VerifyStudentChangeCommand turns SearchList.Result into VerifyChangeLits rows
 * and copies the two specialty names into UseName and ChangeName. The save command requires a
 * RealityAmt on every row of both lists, builds one request keyed by student id and begin and end
 * standard ids, and on success sets IsUpdateData and broadcasts a close message.
 */
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using CommonServiceLocator;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.UserCriterionChange
{
    public class CriterionchangeInfoViewModel : CommonModelBase
    {
        /// <summary>
        /// Resolved once in the constructor and used only by the save command.
        /// </summary>
        private MineTec.TuitionManagePlugins.IServer.ICriterionChangeServer mChangeServer;
        /// <summary>
        /// Becomes true only after a successful save. Its setter raises no change notification, so
        /// code reads it rather than a binding.
        /// </summary>
        public bool IsUpdateData {
            get {
                return this.isUpdateData;
            }
            set {
                this.isUpdateData = value;
            }
        }
        /// <summary>
        /// Input for VerifyStudentChange. Setting it raises no notification and rebuilds nothing
        /// until the command runs.
        /// </summary>
        public Json_ChangeStuInfo SearchList {
            get {
                return this.searchList;
            }
            set {
                this.searchList = value;
            }
        }
        public StudentCriterionChange StudentInfo {
            get {
                return this.studentInfo;
            }
            set {
                this.studentInfo = value;
                base.RaisePropertyChanged(() => this.StudentInfo);
            }
        }
        public Json_ChangeStuInfo ChangedStuInfo {
            get {
                return this.changedStuInfo;
            }
            set {
                this.changedStuInfo = value;
            }
        }
        public ObservableCollection<StudentCriterionChange> StudentInfos {
            get {
                return this.studentInfos;
            }
            set {
                this.studentInfos = value;
                // Before notifying, each row's ViewExemptSureAmt is seeded from ExemptSureAmt.
                // That way the editable exemption starts at the confirmed amount, and the save
                // reads ViewExemptSureAmt. Assigning null skips the seeding.
                if (value != null)
                    value.ToList().ForEach(M => {
                        M.ViewExemptSureAmt = M.ExemptSureAmt;
                    });
                base.RaisePropertyChanged(() => this.StudentInfos);
            }
        }
        public ObservableCollection<StudentCriterionChange> VerifyChangeLits {
            get {
                return this.verifyChangeLits;
            }
            set {
                this.verifyChangeLits = value;
                base.RaisePropertyChanged(() => this.VerifyChangeLits);
            }
        }

        public CriterionchangeInfoViewModel()
        {
            // ICriterionChangeServer must already be registered in the default SimpleIoc
            // container, or construction fails here.
            this.mChangeServer = GalaSoft.MvvmLight.Ioc.SimpleIoc.Default.GetInstance<MineTec.TuitionManagePlugins.IServer.ICriterionChangeServer>();
            // Created before any command can run, so VerifyStudentChange can Clear and Add without
            // a null check.
            this.VerifyChangeLits = new ObservableCollection<StudentCriterionChange>();
            this.RegisterEvent();
        }

        public ICommand VerifyStudentChangeCommand {
            get {
                return this.verifyStudentChangeCommand;
            }
            private set {
                this.verifyStudentChangeCommand = value;
            }
        }
        public ICommand SaveXFStuFeeSpecialtyChange {
            get {
                return this.saveXFStuFeeSpecialtyChange;
            }
            private set {
                this.saveXFStuFeeSpecialtyChange = value;
            }
        }
        public string UseName {
            get {
                return this.useName;
            }
            set {
                this.useName = value;
                base.RaisePropertyChanged(() => this.UseName);
            }
        }
        public string ChangeName {
            get {
                return this.changeName;
            }
            set {
                this.changeName = value;
                base.RaisePropertyChanged(() => this.ChangeName);
            }
        }
        private void InitSpecialtyNames()
        {
            // Requires StudentInfo to be set. This runs at the end of VerifyStudentChange, so that
            // command throws while StudentInfo is null.
            UseName = StudentInfo.IsUseName;
            ChangeName = StudentInfo.ChangeSpecialtyName;
        }
        protected override void RegisterEvent()
        {
            VerifyStudentChangeCommand = new RelayCommand(VerifyStudentChange);
            SaveXFStuFeeSpecialtyChange = new RelayCommand(this.SaveChangeCommand);
        }
        private async void SaveChangeCommand()
        {
            // If any row on either side has a null or empty RealityAmt, the user gets a message
            // and nothing is sent to the server.
            if (this.StudentInfos.FirstOrDefault(M => string.IsNullOrEmpty(M.RealityAmt)) != null
                || this.VerifyChangeLits.FirstOrDefault(M => string.IsNullOrEmpty(M.RealityAmt)) != null)
            {
                this.ShowMessage("变更前和变更后的专业下所有收费项目的实际消费金额不能为空!");
                return;
            }
            try
            {
                OpenSaveXFStuFeeSpecialtyChange Params = new OpenSaveXFStuFeeSpecialtyChange();
                List<StudentCriterionSpecialty> beginItems = new List<StudentCriterionSpecialty>();
                Params.stuId = this.StudentInfo.info.StuBaseInfoId;
                Params.beginFeeSpecialtyStandardId = this.StudentInfo.info.XfFeeSpecialtyStandardId;
                Params.endFeeSpecialtyStandardId = this.StudentInfo.info.ChangeFeeSpecialtyStandardId;
                // Only rows whose ItemCode matches an entry in
                // StudentInfo.info.StuFeeSpecialtyItemVOList are sent. Unmatched rows are silently
                // left out of beginChangeItemList.
                foreach (StudentCriterionChange item in this.StudentInfos)
                {
                    StudentCriterionSpecialty node = this.StudentInfo.info.StuFeeSpecialtyItemVOList.FirstOrDefault(M => M.ItemCode.Equals(item.ItemCode));
                    if (node != null)
                    {
                        // The matched entry is changed in place, so StudentInfo.info carries these
                        // values even if the save later fails. Example: a decimal exemption of
                        // 150.00 is sent as "150.00".
                        node.ExemptAmt = item.ViewExemptSureAmt.ToString();
                        node.RealityAmt = item.RealityAmt;
                        node.dormitoryAmt = item.ChargeMoney;
                        node.Id = item.id;
                        beginItems.Add(node);
                    }
                }
                Params.beginChangeItemList = beginItems;
                List<StudentCriterionSpecialty> endItems = new List<StudentCriterionSpecialty>();
                // New-standard rows have no existing entry to match, so each row becomes a fresh
                // item carrying only the amounts and its id.
                foreach (StudentCriterionChange item in this.VerifyChangeLits)
                {
                    endItems.Add(new StudentCriterionSpecialty()
                    {
                        ExemptAmt = item.ViewExemptSureAmt.ToString(),
                        RealityAmt = item.RealityAmt,
                        dormitoryAmt = item.ChargeMoney,
                        Id = item.id
                    });
                }
                Params.endChangeItemList = endItems;
                bool IsSuccess = await this.mChangeServer.SaveXFStuFeeSpecialtyChange(Params);
                if (IsSuccess)
                {
                    this.ShowMessage("保存成功！");
                    this.IsUpdateData = true;
                    // Any listener registered for bool messages with this token receives true.
                    Messenger.Default.Send<bool>(true, "CloseCriterionchangeInfoView");
                }
                else
                    this.ShowMessage("保存失败...");
            }
            catch (Exception ex)
            {
                // The exception is logged and then rethrown, so the failure still leaves this
                // method.
                Log.SaveAs(this.GetType(), "【系统异常】异常信息：" + ex.Message);
                throw ex;
            }
        }
        public void VerifyStudentChange()
        {
            
            // ChangedStuInfo takes SearchList even when it is null, in which case VerifyChangeLits
            // keeps its previous rows.
            this.ChangedStuInfo = this.SearchList;
            if (this.SearchList != null)
            {
                StudentCriterionChange item;
                // Each call rebuilds VerifyChangeLits from SearchList. A null Result throws here.
                VerifyChangeLits.Clear();
                foreach (var Data in this.SearchList.Result)
                {
                    item = new StudentCriterionChange();
                    item.ItemCode = Data.ItemCode == null ? "" : Data.ItemCode;
                    // Each rebuild gives every row a new GUID, so GroupKey differs between runs
                    // even for the same item.
                    item.GroupKey = System.Guid.NewGuid().ToString();
                    // decimal.Parse follows the current culture and throws on text that is not
                    // numeric. Example: " 300.5 " becomes "300.5".
                    item.ChargeMoney = Data.FeeAmt != null ? decimal.Parse(Data.FeeAmt).ToString() : "";
                    item.ChargeName = Data.ItemName;
                    item.SysTermName = Data.TermName;
                    // A null exemption becomes "" rather than "0". The next line then turns ""
                    // into 0 for the editable amount, while "80" gives 80.
                    item.ExemptAmt = Data.ExemptAmt == null ? "" : decimal.Parse(Data.ExemptAmt).ToString();
                    item.ViewExemptSureAmt = string.IsNullOrEmpty(item.ExemptAmt) ? 0M : decimal.Parse(item.ExemptAmt);
                    item.FeeDormitoryVOList = Data.FeeDormitoryVOList != null ? Data.FeeDormitoryVOList.ToList<FeeDormitoryVOList>() : null;
                    // Selects the first dormitory option by default. Rows without options get
                    // null.
                    item.SelectedItem = item.FeeDormitoryVOList != null ? item.FeeDormitoryVOList.FirstOrDefault() : null;
                    // The dormitory picker is shown only when ItemType is exactly "2". A null or
                    // empty type hides it.
                    item.IsShowFeeDormitoryVO = !string.IsNullOrEmpty(Data.ItemType) ? Data.ItemType.Equals("2") : false;
                    item.id = Data.Id;
                    VerifyChangeLits.Add(item);
                }
            }
            // Runs even when SearchList is null, so the specialty names are refreshed from
            // StudentInfo either way.
            InitSpecialtyNames();

        }

        #region 添加支持字段
        private bool isUpdateData;
        private Json_ChangeStuInfo searchList;
        private StudentCriterionChange studentInfo;
        private Json_ChangeStuInfo changedStuInfo;
        private ObservableCollection<StudentCriterionChange> studentInfos;
        private ObservableCollection<StudentCriterionChange> verifyChangeLits;
        private ICommand verifyStudentChangeCommand;
        private string useName;
        private ICommand saveXFStuFeeSpecialtyChange;
        private string changeName;
      
        #endregion
    }
}
