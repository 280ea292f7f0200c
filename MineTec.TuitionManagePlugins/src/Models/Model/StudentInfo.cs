using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.Model
{
    /// <summary>
    /// 收费学生
    /// </summary>
    public class StudentInfo
    {
        /// <summary>
        /// 学生Id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// 姓名
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }

        /// <summary>
        /// 学号
        /// </summary>
        [JsonProperty("userNum")]
        public string UserNum { get; set; }

        /// <summary>
        /// 身份证号
        /// </summary>
        [JsonProperty("idCard")]
        public string IdCard { get; set; }

        /// <summary>
        /// 行政班
        /// </summary>
        [JsonProperty("adminClass")]
        public string AdminClass { get; set; }

        /// <summary>
        /// 录取通知书号
        /// </summary>
        [JsonProperty("admissionNum")]
        public string AdmissionNum { get; set; }

        /// <summary>
        /// 校区
        /// </summary>
        [JsonProperty("campus")]
        public string Campus { get; set; }

        /// <summary>
        /// 报名类型
        /// </summary>
        [JsonProperty("enrollType")]
        public string EnrollType { get; set; }

        /// <summary>
        /// 年级Id
        /// </summary>
        [JsonProperty("gradeId")]
        public string GradeId { get; set; }

        /// <summary>
        /// 年级
        /// </summary>
        [JsonProperty("gradeName")]
        public string GradeName { get; set; }

        /// <summary>
        /// 民族
        /// </summary>
        [JsonProperty("nation")]
        public string Nation { get; set; }

        /// <summary>
        /// 报名号
        /// </summary>
        [JsonProperty("registrationNum")]
        public string RegistrationNum { get; set; }

        /// <summary>
        /// 住宿类型
        /// </summary>
        [JsonProperty("roomType")]
        public string RoomType { get; set; }

        /// <summary>
        /// 住宿类型Id
        /// </summary>
        [JsonProperty("roomTypeId")]
        public string RoomTypeId { get; set; }

        /// <summary>
        /// 性别
        /// </summary>
        [JsonProperty("sex")]
        public string Sex { get; set; }

        /// <summary>
        /// 专业Id
        /// </summary>
        [JsonProperty("specialtyId")]
        public string SpecialtyId { get; set; }

        /// <summary>
        /// 专业
        /// </summary>
        [JsonProperty("specialtyName")]
        public string SpecialtyName { get; set; }

        /// <summary>
        /// 学生类型
        /// </summary>
        [JsonProperty("stuType")]
        public string StuType { get; set; }

        /// <summary>
        /// 是否在校
        /// </summary>
        [JsonProperty("isInSchool")]
        public bool IsInSchool { get; set; }
    }
}
