/*
 * Wraps the reply to a lookup of third-party records: the usual message and status keys, plus a
 * result array of HandThridReconciliationVO, the same item type that is nested in each
 * manual-query record.
 */
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
    public class Json_QueryThirdByAccount
    {
        private string messageField;
        private int statusField;
        /// <summary>
        /// Result must be a JSON array. A missing key leaves this null, an empty array gives an
        /// empty list, and each item's IsSelected starts false.
        /// </summary>
        private List<HandThridReconciliationVO> responseField;

        [global::Newtonsoft.Json.JsonProperty("message")]
        public string Message
        {
            get
            {
                return this.messageField;
            }
            set
            {
                this.messageField = value;
            }
        }

        [global::Newtonsoft.Json.JsonProperty("status")]
        public int Status
        {
            get
            {
                return this.statusField;
            }
            set
            {
                this.statusField = value;
            }
        }

        [global::Newtonsoft.Json.JsonProperty("result")]
        public List<HandThridReconciliationVO> Result
        {
            get
            {
                return this.responseField;
            }
            set
            {
                this.responseField = value;
            }
        }
    }
}
