/*
 * Lets the user choose a bill template for each charge item and save the choices. It starts from
 * the item-template links cached in CommonDataHelper and lets a messenger message apply one
 * template to every row. On save it sends all rows to the server, then reloads the links and
 * refreshes both the cache and the grid. Setup is split across the Initialize, RegisterEvent and
 * RegisterMessenger overrides.
 */
using GalaSoft.MvvmLight.Command;
using GalaSoft.MvvmLight.Ioc;
using GalaSoft.MvvmLight.Messaging;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.ViewModels.BillManage
{
    /// <summary>
    /// 票据模板设置：为每个收费项目选择票据模板，可批量设置，保存到服务端
    /// </summary>
    public class BillTemplateSettingControlViewModel : CommonModelBase
    {
        /// <summary>
        /// 可选的模板
        /// </summary>
        public List<BillTemplateModel> Templates => CommonDataHelper.BillTemplates ?? new List<BillTemplateModel>();

        private ObservableCollection<TemplateAndChargeItemModel> items = new ObservableCollection<TemplateAndChargeItemModel>();
        /// <summary>
        /// 收费项目与其模板
        /// </summary>
        public ObservableCollection<TemplateAndChargeItemModel> Items
        {
            get { return items; }
            set { Set(ref items, value); }
        }

        public ICommand SaveCommand { get; private set; }

        protected override void Initialize()
        {
            base.Initialize();
            // Copies the cached list into a new collection. Editing a row changes the cached item
            // objects, but adding or removing rows would not change the cache.
            Items = new ObservableCollection<TemplateAndChargeItemModel>(CommonDataHelper.BillTemplateAndCharges ?? new List<TemplateAndChargeItemModel>());
        }

        protected override void RegisterEvent()
        {
            base.RegisterEvent();
            // The lambda discards Save's bool result; the messages shown inside Save are the only
            // feedback.
            SaveCommand = new RelayCommand(async () => await Save());
        }

        protected override void RegisterMessenger()
        {
            base.RegisterMessenger();
            // 批量设置：所有项目使用同一个模板
            Messenger.Default.Register<BillTemplateModel>(this, MessageTokenType.BillBatchTemplateSet, SetAll);
        }

        /// <summary>
        /// Because the rows are the cached objects, CommonDataHelper.BillTemplateAndCharges changes
        /// at once, even if Save is never called or fails. Wrapping the same rows in a new
        /// collection makes Set raise a change for Items, which refreshes bindings even if the rows
        /// do not notify on their own.
        /// </summary>
        public void SetAll(BillTemplateModel template)
        {
            foreach (TemplateAndChargeItemModel item in Items)
            {
                item.TemplateId = template.Id;
                item.TemplateName = template.TemplateName;
            }
            Items = new ObservableCollection<TemplateAndChargeItemModel>(Items);
        }

        /// <summary>
        /// 保存后重新读取项目与模板的关联
        /// </summary>
        public async Task<bool> Save()
        {
            IPrintBillServer server = SimpleIoc.Default.GetInstance<IPrintBillServer>();
            var result = await server.SaveItemAndTemplate(Items.ToList());
            // null means the request failed; any status other than 1 also counts as failure, and
            // nothing is reloaded.
            if (result == null || result.Status != 1)
            {
                ShowMessage("保存票据模板设置失败。");
                return false;
            }
            // A failed reload still reports success, because the save has already gone through;
            // the grid then keeps its local rows.
            var links = await server.QueryItemList();
            if (links?.Result != null)
            {
                // The cache and the grid get the same server list, the grid through a copy.
                CommonDataHelper.BillTemplateAndCharges = links.Result;
                Items = new ObservableCollection<TemplateAndChargeItemModel>(links.Result);
            }
            ShowMessage("保存成功。");
            return true;
        }
    }
}
