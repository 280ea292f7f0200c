/*
 * Holds a template id, template name, pay name and a list of TollItemList entries as plain get/set
 * properties. There is no change notification and no validation, and the list is kept as whatever
 * reference is assigned, null until set.
 */
using MineTec.TuitionManagePlugins.Models.JsonData.Bill;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.ViewModels.OrderModel
{
    class KaiPiaoModel21
    {

        private string templateId;
        private string templateName;
        private string payName;
        private List<TollItemList> toll;
        public string TemplateId
        {
            get { return templateId; }
            set { templateId = value; }
        }
        public string TemplateName
        {
            get { return templateName; }
            set { templateName = value; }
        }
        public string PayName
        {
            get { return payName; }
            set { payName = value; }
        }
        public List<TollItemList> Toll
        {
            get { return toll; }
            set { toll = value; }
        }

    }
}
