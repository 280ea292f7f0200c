/*
 * Shapes a request body that links fee items to templates. One wrapper holds a list of rows, and
 * each row names a middle id, an item id and a template id as strings. Newtonsoft maps each
 * property by the exact key in its JsonProperty attribute.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Bill
{
    public class Json_SaveItemAndTemplateSet
    {
        /// <summary>
        /// Stays null until it is assigned or read from JSON that contains the key, so callers must
        /// check it before iterating.
        /// </summary>
        private IList<SubmitTemItemVO> submitTemItemVO;
        [JsonProperty("submitTemItemVO")]
        public IList<SubmitTemItemVO> SubmitTemItemVO
        {
            get { return submitTemItemVO; }
            set { submitTemItemVO = value; }
        }
    }

    public class SubmitTemItemVO
    {
        private string middleId;
        /// <summary>
        /// 等同与应缴明细
        /// </summary>
        [JsonProperty("middleId")]
        public string MiddleId
        {
            get { return middleId; }
            set { middleId = value; }
        }
        private string itemId;
        [JsonProperty("itemId")]
        public string ItemId
        {
            get { return itemId; }
            set { itemId = value; }
        }
        private string templateId;
        [JsonProperty("templateId")]
        public string TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
        }
    }
}
