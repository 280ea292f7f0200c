/*
 * Envelope for an admin class query reply. Json.NET fills a string message, an int status left at
 * 0 when missing, and a result list of AdminclassVo entries that stays null if the reply has none.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    public class Json_QueryAdminClass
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

        private List<AdminclassVo> _AdminclassVo;
        [JsonProperty("result")]
        public List<AdminclassVo> Result
        {
            get { return this._AdminclassVo; }
            set { this._AdminclassVo = value; }
        }
    }

}
