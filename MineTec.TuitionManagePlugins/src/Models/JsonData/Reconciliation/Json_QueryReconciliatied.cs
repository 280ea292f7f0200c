/*
 * Wraps a reconciliation query reply in the same message, status and result envelope as the other
 * replies, with result mapped to a Json_QueryReconciliatiedVo through Newtonsoft.Json.
 */
namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
    public class Json_QueryReconciliatied
    {
        private string messageField;
        private int statusField;
        /// <summary>
        /// Null when the body has no result key; message and status likewise keep their defaults of
        /// null and 0.
        /// </summary>
        private Json_QueryReconciliatiedVo responseField;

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
        public Json_QueryReconciliatiedVo Result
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
