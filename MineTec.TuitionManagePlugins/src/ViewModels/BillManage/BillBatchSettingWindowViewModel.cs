/*
 * Offers the bill templates for batch assignment, with a "请选择" placeholder entry at the top, and
 * broadcasts the chosen template through the messenger. RegisterMessenger builds the list from
 * CommonDataHelper.BillTemplates, creates the command and preselects the placeholder.
 * BatchSetTemplate answers null or the placeholder with a prompt. Otherwise it sends the template
 * under the BillBatchTemplateSet token.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage
{
    /// <summary>
    /// 票据批量模板设置
    /// </summary>
    public class BillBatchSettingWindowViewModel: CommonModelBase
    {
        private List<BillTemplateModel> _billTemplateData;
        private BillTemplateModel _selBillTemplate;
        public ICommand BatchSetTemplateCommand { get; set; }
        /// <summary>
        /// 票据模板数据
        /// </summary>
        public List<BillTemplateModel> BillTemplateData
        {
            get => _billTemplateData;
            set => Set(ref _billTemplateData, value);
        }

        /// <summary>
        /// 选中的票据模板
        /// </summary>
        public BillTemplateModel SelBillTemplate
        {
            get => _selBillTemplate;
            set => Set(ref _selBillTemplate, value);
        }
        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // ToList makes a new list, so inserting the placeholder does not change
            // CommonDataHelper.BillTemplates itself.
            var list = CommonDataHelper.BillTemplates.ToList<BillTemplateModel>();
            var placeholder = new BillTemplateModel();
            placeholder.TemplateName = "请选择";
            // The empty Id marks the placeholder, but BatchSetTemplate recognises it by its name
            // instead.
            placeholder.Id = "";
            list.Insert(0, placeholder);
            BillTemplateData = list;
            BatchSetTemplateCommand = new RelayCommand<BillTemplateModel>(BatchSetTemplate);

            // This preselects the placeholder at index 0, so the user must pick a real template
            // before anything is sent.
            SelBillTemplate = BillTemplateData.FirstOrDefault();
        }
        private void BatchSetTemplate(BillTemplateModel template)
        {
            Console.WriteLine("### BatchSetTemplate #####"+template);
            if (null != template)
            {
                // Matching is a substring test on the name, so any template whose name contains
                // "请选择" is rejected the same way.
                if(template.TemplateName.Contains("请选择"))
                {
                    ShowMessage("请选择票据模板。");
                    return;
                }
            }
            else
            {
                ShowMessage("请选择票据模板。");
                return;
            }
            // The template goes to whatever recipients registered for BillBatchTemplateSet;
            // nothing comes back here.
            Messenger.Default.Send<BillTemplateModel>(template, MessageTokenType.BillBatchTemplateSet);
        }
    }
}
