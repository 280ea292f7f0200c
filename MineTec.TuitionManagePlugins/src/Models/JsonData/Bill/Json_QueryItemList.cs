/*
 * JSON envelope whose result is a list of TemplateAndChargeItemModel entries, alongside a string
 * message and an integer status read from matching keys.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
    public class Json_QueryItemList {
        private string message;
        private int status;
        private List<TemplateAndChargeItemModel> result;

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
        public List<TemplateAndChargeItemModel> Result {
            get { return result; }
            set { result = value; }
        }
    }
}
