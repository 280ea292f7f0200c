/*
 * Envelope for a user search reply. Json.NET reads it into a string message, an int status and a
 * result list of UserVo entries, each pairing an id with a combined name-and-number string.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
     public class Json_SearchUser
    {
        private string _Message;
        [JsonProperty("message")]
        public string Message
        {
            get { return _Message; }
            set { this._Message = value; }
        }
        private int _Status;
        [JsonProperty("status")]
        public int Status
        {
            get { return this._Status; }
            set { this._Status = value; }
        }

        private List<UserVo> _UserVo;
        [JsonProperty("result")]
        public List<UserVo> Result
        {
            get { return this._UserVo; }
            set { this._UserVo = value; }
        }
    }

    public class UserVo
    {
        private string _NameAndUserNumber;
        /// <summary>
        /// The key is PascalCase "NameAndUserNumber", unlike the lowercase "id" below.
        /// </summary>
        [JsonProperty("NameAndUserNumber")]
        public string NameAndUserNumber
        {
            get { return _NameAndUserNumber; }
            set { this._NameAndUserNumber = value; }
        }
        private string _Id;
        [JsonProperty("id")]
        public string Id
        {
            get { return _Id; }
            set { this._Id = value; }
        }
    }
}
