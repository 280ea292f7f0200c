/*
 * Wraps one SearchStudentType value for a search-type selector, exposing it as a number and as a
 * display name. TypeId and TypeName are derived on each read, but the StudentType setter announces
 * only StudentType itself.
 */
using MineTec.TuitionManagePlugins.Models.Enum;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 搜索学生类型
    /// </summary>
    public class SearchStudentTypeModel : CommonModelBase
    {
        private SearchStudentType _studentType;
        /// <summary>
        /// 学生类型
        /// </summary>
        public SearchStudentType StudentType
        {
            get { return _studentType; }
            set { Set(() => StudentType, ref _studentType, value); }
        }

        /// <summary>
        /// 学生类型id
        /// </summary>
        public int TypeId
        {
            get { return (int)_studentType; }
        }

        /// <summary>
        /// 学生类型名称
        /// </summary>
        public string TypeName
        {
            get { return GetTypeName(); }
        }

        /// <summary>
        /// 获取学生类型名称
        /// </summary>
        /// <returns></returns>
        private string GetTypeName()
        {
            // Maps the four known types to their labels. Any other value, such as an undefined
            // number cast to the enum, gets the unknown label.
            switch (_studentType)
            {
                case SearchStudentType.IdCard:
                    return "身份证号";
                case SearchStudentType.UseNum:
                    return "学号";
                case SearchStudentType.RegistrationNum:
                    return "报名号";
                case SearchStudentType.AdmissionNum:
                    return "准考证号";
                default:
                    return "未知";
            }
        }
    }
}
