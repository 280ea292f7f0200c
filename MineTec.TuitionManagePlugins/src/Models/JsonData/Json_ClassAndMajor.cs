/*
 * Holds a server reply that lists students' classes and majors: a message, an integer status and a
 * result list. Newtonsoft binds these to the keys message, status and result. The public
 * properties are lowercase to match those keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    #region 存放学生的班级与专业的数据

    public class Json_ClassAndMajor
    {
        private string messageText;
        [JsonProperty("message")]
        public string message
        {
            get { return messageText; }
            set { messageText = value; }
        }
        /// <summary>
        /// If the status key is absent, this stays 0, so 0 cannot be told apart from a missing
        /// status.
        /// </summary>
        private int statusCode;
        [JsonProperty("status")]
        public int status
        {
            get { return statusCode; }
            set { statusCode = value; }
        }
        /// <summary>
        /// Null when the reply has no result key, so check it before enumerating.
        /// </summary>
        private List<StudentClassAndMajor> resultList;
        [JsonProperty("result")]
        public List<StudentClassAndMajor> result
        {
            get { return resultList; }
            set { resultList = value; }
        }
    }
    #endregion
}
