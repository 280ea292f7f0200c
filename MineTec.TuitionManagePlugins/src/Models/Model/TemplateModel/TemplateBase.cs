/*
 * Data object for filling a bill template, where property names serve as the template's tag names,
 * so renaming a property breaks its placeholder. It holds student, order, bill and staff fields,
 * plus the creation time and an extended model with the charge items and total.
 */
using System;

namespace MineTec.TuitionManagePlugins.Models.Model.TemplateModel
{
    /// <summary>
    /// 票据模板的数据：属性名即模板中的标记名
    /// </summary>
    public class TemplateBase
    {
        public string AdminClass { get; set; }
        public string AdmissionNum { get; set; }
        /// <summary>
        /// 票据号（含前缀）
        /// </summary>
        public string BillNum { get; set; }
        public string BillSendName { get; set; }
        public string ChargeCompanyName { get; set; }
        public string ChargeName { get; set; }
        public string EnrollType { get; set; }
        public string GradeName { get; set; }
        public string HandleName { get; set; }
        public string IdCard { get; set; }
        public string Name { get; set; }
        public string OrderNumber { get; set; }
        public string RegistrationNum { get; set; }
        public string SpecialtyName { get; set; }
        public string StudentSex { get; set; }
        public string UserNum { get; set; }
        /// <summary>
        /// This is the only non-string scalar here, and it defaults to DateTime.MinValue when not
        /// set.
        /// </summary>
        public DateTime CreateTime { get; set; }
        /// <summary>
        /// 收费项目与合计
        /// </summary>
        public TemplateExtend ExtendModel { get; set; }
    }
}
