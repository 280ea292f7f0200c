/*
 * Wraps a summary query reply in the shared message, status and result envelope, with result
 * mapped to a Json_QuerySummaryResponse through Newtonsoft.Json.
 */
namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
    public class Json_QuerySummary
    {
        private string messageField;
        private int statusField;
        /// <summary>
        /// Null when the body has no result key or sends it as null; a missing status reads as 0,
        /// so callers check both before use.
        /// </summary>
        private Json_QuerySummaryResponse responseField;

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
        public Json_QuerySummaryResponse Result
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
