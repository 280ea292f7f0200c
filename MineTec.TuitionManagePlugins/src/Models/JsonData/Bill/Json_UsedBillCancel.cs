/*
 * Builds the request for voiding used bills. It holds a list of number ranges, each tied to a note
 * id by a begin and an end number, plus a single cancel reason that applies to every range in the
 * list.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
    public class Json_UsedBillCancel
    {
        private List<UedBillCancelVo> listConVo;
        /// <summary>
        /// 作废的票据
        /// </summary>
        [JsonProperty("ListConVo")]
        public List<UedBillCancelVo> ListConVo
        {
            get { return listConVo; }
            set { listConVo = value; }
        }
        private string cancelReason;
        /// <summary>
        /// 作废原因
        /// </summary>
        [JsonProperty("cancelReason")]
        public string CancelReason
        {
            get { return cancelReason; }
            set { cancelReason = value; }
        }
    }

    public class UedBillCancelVo
    {
        private string noteID;
        [JsonProperty("noteID")]
        public string NoteID
        {
            get { return noteID; }
            set { noteID = value; }
        }
        /// <summary>
        /// Begin and end are unchecked strings, so nothing here ensures they are numeric or that
        /// the begin number is not past the end number.
        /// </summary>
        private string beginNumber;
        [JsonProperty("beginNumber")]
        public string BeginNumber
        {
            get { return beginNumber; }
            set { beginNumber = value; }
        }
        private string endNumber;
        [JsonProperty("endNumber")]
        public string EndNumber
        {
            get { return endNumber; }
            set { endNumber = value; }
        }
    }
}
