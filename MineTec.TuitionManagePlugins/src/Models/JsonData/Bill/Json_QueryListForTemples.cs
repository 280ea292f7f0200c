/*
 * JSON envelope whose result is a list of BillTemplateModel entries, with a string message and an
 * integer status mapped from the keys of the same names.
 */
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill {
    /// <summary>
    /// 票据模板
    /// </summary>
    public class Json_QueryListForTemples {
        private string message;
        private int status;
        private List<BillTemplateModel> result;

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
        public List<BillTemplateModel> Result {
            get { return result; }
            set { result = value; }
        }
    }
}
