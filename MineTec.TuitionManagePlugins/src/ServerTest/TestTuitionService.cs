/*
 * Supplies fixed sample data in place of a real tuition back end, implementing ITuitionService
 * with hard-coded students, terms, charge items and fee standards. Every argument is ignored, and
 * the data-returning methods build new objects with the same values on each call. Some build a
 * list directly, and others use yield iterators whose objects are created only when the caller
 * enumerates. The async methods contain no await, so their bodies run synchronously and return
 * already-completed tasks. The members for payments, orders, running accounts and organisation
 * queries throw NotImplementedException whenever they are called.
 */
namespace MineTec.TuitionManagePlugins.ServerTest
{
    using MineTec.TuitionManagePlugins.IServer;
    using MineTec.TuitionManagePlugins.Models.Enum;
    using MineTec.TuitionManagePlugins.Models.JsonData;
    using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;
    using MineTec.TuitionManagePlugins.Models.Model;
    using MineTec.TuitionManagePlugins.Models.Model.Params;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// The class has no fields, so instances share no state and each call rebuilds its data from
    /// scratch.
    /// </summary>
    public class TestTuitionService : ITuitionService
    {
        /// <summary>
        /// Returns one page holding a single student, whatever type, typeValue, name or pageNumber
        /// is passed. The paging fields agree with that: page 1 of 1, with 1 element shown out of 1
        /// in total and a size of 1.
        /// </summary>
        public async Task<Json_StudentCharge_Result> SearchChargeStudentInfo(int type, string typeValue, string name, int pageNumber)
        {
            var json = new Json_StudentCharge_Result()
            {
                First=true, Last=true,
                Number=1, NumberOfElements=1,
                TotalPages=1,TotalElements=1,
                Size=1,
                Content = new List<StudentInfo>(),
            };
            // RoomTypeId "1" with RoomType "4人间" is the same id and name pair as the first
            // dormitory option in the sample charge items, so the student's room can be matched
            // against those options.
            json.Content.Add(new StudentInfo()
            {
                AdmissionNum = "223432",
                AdminClass = "计科系",
                Campus = "本部",
                EnrollType = "01",
                GradeId = "2007",
                GradeName = "2007级",
                Id = "1",
                IdCard = "513701",
                IsInSchool = true,
                Name = "bb",
                Nation = "hanzu",
                RegistrationNum = "9999",
                RoomType = "4人间",
                RoomTypeId = "1",
                Sex = "nan",
                SpecialtyId = "2",
                SpecialtyName = "计算机科学与技术",
                StuType = "学生",
                UserNum = "0000"
            });
            return json;
        }

        /// <summary>
        /// Returns the iterator without starting it. No ChargeTermInfo exists until the caller
        /// enumerates, and each enumeration creates fresh instances, so edits made to items in one
        /// pass are not seen in the next.
        /// </summary>
        public async Task<IEnumerable<ChargeTermInfo>> SearchChargeTermInfo()
        {
            return GetTestChargeTermInfo();
        }

        private IEnumerable<ChargeTermInfo> GetTestChargeTermInfo()
        {
            // Of the two terms, only the one with Id "2" has IsCurryTerm set to true.
            yield return new ChargeTermInfo()
            {
                Id = "1",
                IsCurryTerm = false,
                Name = "第一学期"
            };
            yield return new ChargeTermInfo()
            {
                Id = "2",
                IsCurryTerm = true,
                Name = "第二学期"
            };
        }

        /// <summary>
        /// All five filter arguments are ignored. The result is always the two-term set from
        /// GetTestChargeItems, built lazily in the same way as the term list.
        /// </summary>
        public async Task<IEnumerable<Json_ChargeItems_Result>> SearchChargeItems(string stuId, string specialtyId, string gradeId, string enrollType, string endTermId)
        {
            return GetTestChargeItems();
        }

        private IEnumerable<Json_ChargeItems_Result> GetTestChargeItems()
        {
            // The first term carries three items with codes 101, 102 and 103 and ItemType values
            // 1, 2 and 3. Only the 102 item has dormitory options and a TermInfoVO; the other two
            // get an empty DormitoryList and set no TermInfoVO.
            yield return new Json_ChargeItems_Result()
            {
                TermName = "第一学期",
                FeeInfoList = new List<Json_ChargeItems_Result_FeelInfo>
                {
                    new Json_ChargeItems_Result_FeelInfo
                    {
                        // The amounts agree with each other. A FeeAmt of 1000 with an ExemptAmt of
                        // 0 gives a ShouldAmt of 1000, and with a PayAmt of 0 the whole 1000
                        // remains as OweAmt. The same figures repeat in every item.
                        SpecialtyName = "计算机科学（中职）",
                        ExemptAmt = 0,
                        FeeAmt = 1000,
                        Id = "1",
                        ItemCode = "101",
                        ItemName = "101-学费",
                        ItemType = 1,
                        OweAmt = 1000,
                        PayAmt = 0,
                        PayDormitory = false,
                        ShouldAmt = 1000,
                        DormitoryList = new List<DormitoryVoInfo>()
                    },
                    new Json_ChargeItems_Result_FeelInfo
                    {
                        SpecialtyName = "计算机科学（中职）",
                        ExemptAmt = 0,
                        FeeAmt = 1000,
                        Id = "2",
                        ItemCode = "102",
                        ItemName = "102-住宿费",
                        ItemType = 2,
                        OweAmt = 1000,
                        PayAmt = 0,
                        PayDormitory = false,
                        ShouldAmt = 1000,
                        DormitoryList = new List<DormitoryVoInfo>
                        {
                            new DormitoryVoInfo
                            {
                                // The last option has a null Id and only a name. Any code that
                                // looks up an option by Id, or reads the Id of the selected
                                // option, has to handle that null entry.
                                Id = "1",
                                DormitoryName = "4人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = "2",
                                DormitoryName = "6人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = "3",
                                DormitoryName = "8人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = null,
                                DormitoryName = "不住宿"
                            },
                        },
                        TermInfoVO = new TermInfoVO
                        {
                            ItemsOfTerm = 2,
                            TotalMonths = 6
                        }
                    },
                    new Json_ChargeItems_Result_FeelInfo
                    {
                        SpecialtyName = "计算机科学（中职）",
                        ExemptAmt = 0,
                        FeeAmt = 1000,
                        Id = "1",
                        ItemCode = "103",
                        ItemName = "103-教材费",
                        ItemType = 3,
                        OweAmt = 1000,
                        PayAmt = 0,
                        PayDormitory = false,
                        ShouldAmt = 1000,
                        DormitoryList = new List<DormitoryVoInfo>()
                    }
                }
            };
            // The second term carries only the 102 item, with Id "5", so it shows an item
            // appearing in one term but not the other.
            yield return new Json_ChargeItems_Result()
            {
                TermName = "第二学期",
                FeeInfoList = new List<Json_ChargeItems_Result_FeelInfo>
                {
                    new Json_ChargeItems_Result_FeelInfo
                    {
                        SpecialtyName = "计算机科学（中职）",
                        ExemptAmt = 0,
                        FeeAmt = 1000,
                        Id = "5",
                        ItemCode = "102",
                        ItemName = "102-住宿费",
                        ItemType = 2,
                        OweAmt = 1000,
                        PayAmt = 0,
                        PayDormitory = false,
                        ShouldAmt = 1000,
                        DormitoryList = new List<DormitoryVoInfo>
                        {
                            new DormitoryVoInfo
                            {
                                // These are the same four options as in the first term, listed in
                                // a different order (3, 1, 2, then null). Selecting an option by
                                // its position would therefore pick different dormitories in the
                                // two terms; matching by Id gives the same choice in both.
                                Id = "3",
                                DormitoryName = "8人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = "1",
                                DormitoryName = "4人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = "2",
                                DormitoryName = "6人间"
                            },
                            new DormitoryVoInfo
                            {
                                Id = null,
                                DormitoryName = "不住宿"
                            },
                        },
                        TermInfoVO = new TermInfoVO
                        {
                            ItemsOfTerm = 2,
                            TotalMonths = 6
                        }
                    },
                }
            };
        }

        /// <summary>
        /// Ignores dormitoryTypeId and returns an already-built list rather than an iterator. It
        /// holds three standards, one each for FeelType Year, Term and Month, with FeeAmt 10000,
        /// 20000 and 30000.
        /// </summary>
        public async Task<IEnumerable<FeelStandardInfo>> SearchFeelStandardInfo(string dormitoryTypeId)
        {
            return new List<FeelStandardInfo>
            {
                new FeelStandardInfo
                {
                    FeeAmt = 10000,
                    FeelType = FeelType.Year,
                    Id = "1"
                },
                new FeelStandardInfo
                {
                    FeeAmt = 20000,
                    FeelType = FeelType.Term,
                    Id = "2"
                },
                new FeelStandardInfo
                {
                    FeeAmt = 30000,
                    FeelType = FeelType.Month,
                    Id = "3"
                }
            };
        }

        /// <summary>
        /// This and the members below throw NotImplementedException as soon as they are called, so
        /// any path that reaches one of them ends in that exception rather than returning data.
        /// </summary>
        public Task<string> GetStudentDormitory(string termId, string stuId)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_PayResult> RequestThirdpartyPay(int type, string authCode, string id)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_PayResult> GetQueryThirdPayResult(int type, string id)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_QueryRunningAccounnt_Result> GetQueryRunningAccounnt(int pageNumber, int pageSize, string plusNo, QueryRunningAccountParamInfo param)
        {
            throw new System.NotImplementedException();
        }

        public Task<RunningAccountDetailInfo> GetQueryRunningAccountDetail(string id)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Explicit ITuitionService implementations take precedence over public methods with the
        /// same signature. A call made through an ITuitionService reference lands here, while the
        /// sample-data SearchChargeStudentInfo above is reached only through a
        /// TestTuitionService-typed reference. The same applies to SearchChargeTermInfo,
        /// RequestThirdpartyPay and GetQueryThirdPayResult.
        /// </summary>
        Task<Json_StudentCharge_Result> ITuitionService.SearchChargeStudentInfo(int type, string typeValue, string name, int pageNumber)
        {
            throw new System.NotImplementedException();
        }

        Task<IEnumerable<ChargeTermInfo>> ITuitionService.SearchChargeTermInfo()
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Here the interface declares a plain IEnumerable return, not a Task. The public
        /// Task-returning SearchFeelStandardInfo above is therefore a separate overload that the
        /// interface never calls.
        /// </summary>
        IEnumerable<FeelStandardInfo> ITuitionService.SearchFeelStandardInfo(string dormitoryTypeId)
        {
            throw new System.NotImplementedException();
        }

        Task<Json_PayOrder> ITuitionService.SubmitPayOrder(Json_CreatePayOrder obj)
        {
            throw new System.NotImplementedException();
        }

        Task<Json_PayResult> ITuitionService.RequestThirdpartyPay(int type, string authCode, string id)
        {
            throw new System.NotImplementedException();
        }

        Task<Json_PayResult> ITuitionService.GetQueryThirdPayResult(int type, string id)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_PayOrder> SubmitPay(int payType, decimal payAmt, decimal payBack, string payCardNumber, string id)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_QueryOrgTree> QueryOrgTree()
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_ChargeItems> SearchChargeItems2(string stuId, string specialtyId, string gradeId, string enrollType, string endTermId)
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_QueryOrgTree> QueryOrgDims()
        {
            throw new System.NotImplementedException();
        }

        public Task<Json_QueryAdminClass> QueryAdminClassDims(string orgNo, string gradeId, string specialtyId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// The interface version returns Json_QueryRunningAccounnt, whereas the public
        /// GetQueryRunningAccounnt returns Json_QueryRunningAccounnt_Result. Only this member
        /// satisfies the interface.
        /// </summary>
        Task<Json_QueryRunningAccounnt> ITuitionService.GetQueryRunningAccounnt(int pageNumber, int pageSize, string plusNo, QueryRunningAccountParamInfo param)
        {
            throw new System.NotImplementedException();
        }

        public Task<IEnumerable<ChargeTermInfo>> SearchCommonTerms()
        {
            throw new System.NotImplementedException();
        }
    }
}
