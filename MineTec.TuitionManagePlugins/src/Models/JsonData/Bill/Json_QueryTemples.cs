/*
 * Envelope for a template query reply. Json.NET fills the message, an int status that stays 0 when
 * absent, and a result list of BillTemplateModel entries that stays null when the reply has no
 * result key.
 */
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
     public class Json_QueryTemples
    {
        private object _Message;
        [JsonProperty("message")]
        public object Message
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

        private List<BillTemplateModel> _BillTemplateModel;
        [JsonProperty("result")]
        public List<BillTemplateModel> Result
        {
            get { return this._BillTemplateModel; }
            set { this._BillTemplateModel = value; }
        }
      
    }
}
