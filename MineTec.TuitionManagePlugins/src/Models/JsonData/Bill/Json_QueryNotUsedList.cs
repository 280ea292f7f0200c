/*
 * JSON envelope for the unused-bill query, whose result is a single paged
 * Json_QueryBillNotUsedContent object rather than a list.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill {
    public class Json_QueryNotUsedList {
        /// <summary>
        /// Typed object so a null, string or structured message all deserialize.
        /// </summary>
        private object message;
        private int status;
        private Json_QueryBillNotUsedContent result;

        [JsonProperty("message")]
        public object Message {
            get { return message; }
            set { message = value; }
        }

        [JsonProperty("status")]
        public int Status {
            get { return status; }
            set { status = value; }
        }

        [JsonProperty("result")]
        public Json_QueryBillNotUsedContent Result {
            get { return result; }
            set { result = value; }
        }
    }
}
