/*
 * Wraps one StudentInfo for a student list with a row index and two display texts derived from raw
 * fields. The derived texts are computed on each read and are not re-announced when StudentInfo is
 * replaced.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 学生信息
    /// </summary>
    public class StudentInfoModel : CommonModelBase
    {
        private StudentInfo _studentInfo;
        private int _index;
        public StudentInfoModel(StudentInfo studentInfo)
        {
            _studentInfo = studentInfo;
        }

        /// <summary>
        /// 学生信息
        /// </summary>
        public StudentInfo StudentInfo
        {
            get { return _studentInfo; }
            set { Set(() => StudentInfo, ref _studentInfo, value); }
        }

        /// <summary>
        /// 索引
        /// </summary>
        public int Index
        {
            get { return _index; }
            set { Set(() => Index, ref _index, value); }
        }

        public string RoomType
        {
            get
            {
                // A null or empty RoomType shows the not-boarding label instead of a blank cell.
                if (string.IsNullOrEmpty(_studentInfo.RoomType))
                {
                    return "不住宿";
                }
                else
                {
                    return _studentInfo.RoomType;
                }
            }
        }
        public string EnrollTypeName
        {
            get
            {
                // Only the exact code "01" maps to the spring label; any other value, null
                // included, shows the autumn label.
                if (_studentInfo.EnrollType == "01")
                {
                    return "春季招生";
                }
                return "秋季招生";
            }
        }
    }
}
