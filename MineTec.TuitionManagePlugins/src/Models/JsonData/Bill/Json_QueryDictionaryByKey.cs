/*
 * JSON envelope whose result is a list of BillTypeModel entries, with a message and an integer
 * status.
 */
using System.Collections.Generic;

using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill {
    public class Json_QueryDictionaryByKey {
        /// <summary>
        /// Message is a string here, unlike the object-typed Message in Json_QueryBillInfo, so a
        /// JSON object in that field would not deserialize.
        /// </summary>
        private string message;
        private int status;
        private List<BillTypeModel> result;

        [JsonProperty("message")]
        public string Message {
            get { return message; }
            set { message = value; }
        }

        [JsonProperty("status")]
        public int Status {
            get { return status; }
            set { status = value; }
        }

        [JsonProperty("result")]
        public List<BillTypeModel> Result {
            get { return result; }
            set { result = value; }
        }
    }
}
