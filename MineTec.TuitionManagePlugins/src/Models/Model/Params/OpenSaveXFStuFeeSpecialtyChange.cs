/*
 * Request body for saving one student's fee standard change. Its lowercase member names become the
 * JSON keys when it is serialized.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.UserCriterionChange;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.Model.Params
{
    /// <summary>
    /// 保存学生收费标准变更（以 JSON 放在 jsonStr 中，成员名即字段名）
    /// </summary>
    public class OpenSaveXFStuFeeSpecialtyChange
    {
        public string stuId { get; set; }
        /// <summary>
        /// 变更前的收费标准
        /// </summary>
        public string beginFeeSpecialtyStandardId { get; set; }
        /// <summary>
        /// 变更后的收费标准
        /// </summary>
        public string endFeeSpecialtyStandardId { get; set; }
        /// <summary>
        /// These are the item lists under the old and new standard. They reuse the query reply's
        /// item type, so fetched rows can be passed straight through.
        /// </summary>
        public List<StudentCriterionSpecialty> beginChangeItemList { get; set; }
        public List<StudentCriterionSpecialty> endChangeItemList { get; set; }
    }
}
