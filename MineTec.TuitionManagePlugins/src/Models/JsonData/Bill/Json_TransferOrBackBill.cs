/*
 * Carries one batch request for carrying forward or taking back bills. It holds a list of entries,
 * each pairing a start number with a note id, plus the finance clerk's id and a time. Newtonsoft
 * serializes every property under the key given in its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;


namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
    #region 结转与收回票据实体

    public class Json_TransferOrBackBill
    {
        private List<TransferOrBackBillVo> listConVo;
        /// <summary>
        /// 发送数据
        /// </summary>
        [JsonProperty("ListConVo")]
        public List<TransferOrBackBillVo> ListConVo
        {
            get { return listConVo; }
            set { listConVo = value; }
        }


        private string takePersonID;
        /// <summary>
        /// 当前财务员ID
        /// </summary>
        [JsonProperty("takePersonID")]
        public string TakePersonID
        {
            get { return takePersonID; }
            set { takePersonID = value; }
        }
        /// <summary>
        /// Kept as a plain string, so nothing here checks or converts its date format.
        /// </summary>
        private string takeTime;
        [JsonProperty("takeTime")]
        public string TakeTime
        {
            get { return takeTime; }
            set { takeTime = value; }
        }
    }
    public class TransferOrBackBillVo
    {
        /// <summary>
        /// Typed as a string, so a number such as "000123" keeps its leading zeros when serialized.
        /// </summary>
        private string takeNumber;
        /// <summary>
        /// 启用号码
        /// </summary>
        [JsonProperty("takeNumber")]
        public string TakeNumber
        {
            get { return takeNumber; }
            set { takeNumber = value; }
        }
        private string noteID;
        [JsonProperty("noteID")]
        public string NoteID
        {
            get { return noteID; }
            set { noteID = value; }
        }
    }
    #endregion
}
