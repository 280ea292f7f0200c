/*
 * Backs a drop-down organisation tree that lets the user pick one node or check several.
 * Construction resolves ITuitionService and loads the tree with GetTreeList. That method fetches
 * organisation dimensions only when CommonDataHelper has none cached, converts the nodes
 * recursively into TreeItem objects behind a leading “全部” entry, and selects that entry. Clicking
 * a node replaces SelectedItems with that one item and closes the popup. Checking a node cascades
 * the check state through its descendants. SelectedInfo shows SelectedItems as text, and
 * GetSelectTreeId reports the first entry's OrgNo.
 */
using GalaSoft.MvvmLight;
using MineTec.TuitionManagePlugins.IServer;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using System.Windows.Input;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.Models.Model;
using MineTec.TuitionManagePlugins.Models.Model.Params;
using MineTec.TuitionManagePlugins.Models.JsonData;
using MineTec.TuitionManagePlugins.Helper;
using MineTec.TuitionManagePlugins.Models.Enum;
using MineTec.TuitionManagePlugins.ViewModels.CommonModel;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonControlModel
{
    public class ComboxTreeViewModel : ViewModelBase
    {

        #region 数据属性

        /// <summary>
        /// Chooses the source in GetTreeList: true uses CommonDataHelper.OrgTrees and false uses
        /// the cached OrgTreeDims.
        /// </summary>
        private bool _isAllDomain = false;//是否同域

        private ITuitionService mTuitionService;

        /// <summary>
        /// 选中树节点项目
        /// </summary>
        public List<TreeItem> SelectedItems = new List<TreeItem>();

        private ObservableCollection<ViewTreeModel> viewTree;

        private string selectedInfo;

        private TreeItem _selecTreeItem;

        /// <summary>
        /// Flat bindable list holding the “全部” entry and each top-level converted node as
        /// GetTreeList appends them. Deeper nodes are reachable only through each node's Children.
        /// </summary>
        private ObservableCollection<TreeItem> _treeItems =
            new ObservableCollection<TreeItem>();


        /// <summary>
        /// GetTreeList is async void, so it runs synchronously only up to its first await. When the
        /// dimensions must be fetched, the constructor returns and RegisterEvent runs before the
        /// tree is filled, and callers have no task to wait on.
        /// </summary>
        public ComboxTreeViewModel(bool isAllDomain = false)
        {
            _isAllDomain = isAllDomain;
            mTuitionService = SimpleIoc.Default.GetInstance<ITuitionService>();
            InitlalizeData();
            RegisterEvent();
        }

        /// <summary>
        /// 选择的树节点
        /// </summary>
        public TreeItem SelecTreeItem
        {
            get { return _selecTreeItem; }
            set { Set("SelecTreeItem", ref _selecTreeItem, value); }
        }
        /// <summary>
        /// 树形列表Model
        /// </summary>
        public ObservableCollection<ViewTreeModel> ViewTree
        {
            get
            {
                return viewTree;
            }
            set
            {
                viewTree = value;
                this.RaisePropertyChanged(() => ViewTree);
            }
        }


        /// <summary>
        /// 选中的列表项目
        /// </summary>
        public string SelectedInfo
        {
            get
            {
                return selectedInfo;
            }
            set
            {
                selectedInfo = value;
                this.RaisePropertyChanged(() => SelectedInfo);
            }
        }

        /// <summary>
        /// 处理后的TREE项目
        /// </summary>
        public ObservableCollection<TreeItem> TreeItems
        {
            get { return _treeItems; }
            set { Set("TreeItems", ref _treeItems, value); }
        }

        private bool _isDropDownPopup;

        public bool IsDropDownPopup
        {
            get { return _isDropDownPopup; }
            set { Set("IsDropDownPopup", ref _isDropDownPopup, value); }
        }


        #endregion

        #region 初始化事件

        private void InitlalizeData()
        {

            // ViewTree must exist before GetTreeList adds its root model to it.
            ViewTree = new ObservableCollection<ViewTreeModel>();
            GetTreeList();
        }


        /// <summary>
        /// 注册事件
        /// </summary>
        private void RegisterEvent()
        {

            ItemCheckChangedCommand = new RelayCommand<TreeItem>(SelectedChangeCommand);

            ItemSelectedCommand = new RelayCommand<TreeItem>(ItemSelected);

        }

        /// <summary>
        /// 查询树形数据列表
        /// </summary>
        public async void GetTreeList()
        {
            try
            {
                // Only an empty OrgTreeDims triggers a fetch of the organisation dimensions.
                if (CommonDataHelper.OrgTreeDims == null || CommonDataHelper.OrgTreeDims.Count <= 0)
                {
                    Json_QueryOrgTree orgDims = await mTuitionService.QueryOrgDims();
                    if (orgDims != null && orgDims.Result != null)
                    {
                        // The result is cached globally, so later instances skip the fetch. A null
                        // response or null Result is only logged, and the cache stays empty, so
                        // the next load tries again.
                        CommonDataHelper.OrgTreeDims = orgDims.Result.ToList();
                    }
                    else
                        Log.SaveAs(GetType(), "【数据异常】获取组织机构异常", null);
                }
                // ltreeItem and TreeItems receive the same objects. ltreeItem becomes the root
                // collection of a new ViewTreeModel, while TreeItems is the flat list. Neither is
                // cleared first, so a second call appends another “全部” entry and another
                // ViewTreeModel.
                List<TreeItem> ltreeItem = new List<TreeItem>();
                //添加“全部”按钮；
                TreeItem allItem = new TreeItem() { Code = "", Display = "全部", };
                ltreeItem.Add(allItem);
                TreeItems.Add(allItem);

                // A null source becomes an empty list, which leaves only “全部”. With _isAllDomain
                // true, OrgTrees is read even though only OrgTreeDims is fetched above.
                foreach (TreeInfo item in (_isAllDomain ?
                    CommonDataHelper.OrgTrees : CommonDataHelper.OrgTreeDims)?.ToList() ?? new List<TreeInfo>())
                {
                    TreeItem treeItem = ConvertTreeItems(item);
                    ltreeItem.Add(treeItem);
                    TreeItems.Add(treeItem);
                }
                //绑定机构树；
                ViewTree.Add(new ViewTreeModel { TreeItem = new ObservableCollection<TreeItem>(ltreeItem) });
                // Makes “全部” the initial single selection and sets SelectedInfo to its label.
                ItemSelected(allItem);
            }
            catch (Exception ex)
            {

                // Any failure, including one from the service call, is logged with the full
                // exception text, and whatever was already added stays in place.
                Log.SaveAs(GetType(), "【方法异常】方法名称：GetTreeList,异常信息" + ex, null);
            }

        }
        /// <summary>
        /// 转换为ztree对象
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        public TreeItem ConvertTreeItems(TreeInfo info)
        {
            // Depth-first copy: each child is converted recursively and appended to the new node's
            // Children in source order. A null Children list produces a leaf.
            TreeItem treeItem = ConvertItem(info);
            if (info.Children != null)
            {
                foreach (TreeInfo item in info.Children)
                {
                    treeItem.Children.Add(ConvertTreeItems(item));
                }
            }
            return treeItem;
        }
        public TreeItem ConvertItem(TreeInfo info)
        {
            // Copies the fields one to one, and ShowName becomes Display, the text that
            // SelectedInfo shows.
            return new TreeItem()
            {
                Code = info.Code,
                Description = info.Description,
                DimensionId = info.DimensionId,
                DimensionName = info.DimensionName,
                Display = info.ShowName,
                EditTime = info.EditTime,
                Name = info.Name,
                OrgNo = info.OrgNo,
                OrgTypeId = info.OrgTypeId,
                OrgTypeName = info.OrgTypeName,
                ParentNo = info.ParentNo,
                Sequence = info.Sequence,
                Version = info.Version
            };
        }

        /// <summary>
        /// 选中树节点指令
        /// </summary>
        /// <param name="obj"></param>
        private void SelectedChangeCommand(TreeItem obj)
        {
            // The new state is read from obj.IsChecked rather than toggled here, and then the
            // whole selection text is rebuilt.
            if (obj != null)
            {
                SelectedChange(obj, obj.IsChecked);
                InitializeShowText();
            }
        }

        /// <summary>
        /// 初始化树节点
        /// </summary>
        /// <param name="model"></param>
        /// <param name="isChecked"></param>
        public void SelectedChange(TreeItem model, bool isChecked)
        {
            // Example: checking parent P, whose child C has child G, adds P, then adds C in the
            // loop. The recursive call on C finds C already present and adds G, giving [P, C, G].
            // Unchecking removes each node with List.Remove, which drops the first matching entry.
            model.IsChecked = isChecked;
            if (isChecked && !SelectedItems.Contains(model))
                SelectedItems.Add(model);
            else if (!isChecked)
                SelectedItems.Remove(model);
            if (model.Children != null)
            {
                foreach (TreeItem item in model.Children)
                {
                    // A child is handled here and again by the recursive call; the Contains check
                    // keeps a single copy of it in SelectedItems.
                    if (isChecked && !SelectedItems.Contains(item))
                        SelectedItems.Add(item);
                    else if (!isChecked)
                        SelectedItems.Remove(item);
                    item.IsChecked = isChecked;
                    // Nodes with a null Children list are finished inside this loop, and only
                    // nodes that have a list recurse.
                    if (item.Children != null)
                    {
                        SelectedChange(item, isChecked);
                    }
                }
            }
        }

        /// <summary>
        /// 点击树节点
        /// </summary>
        /// <param name="item"></param>
        private void ItemSelected(TreeItem item)
        {
            // A click is a single selection: the list is replaced by this one item, while
            // IsChecked flags on previously checked nodes stay as they were.
            SelectedItems.Clear();
            SelectedItems.Add(item);
            InitializeShowText(item);
            // Closes the drop-down once a node has been clicked.
            IsDropDownPopup = false;
        }

        /// <summary>
        /// 选择子节点时更新显示
        /// </summary>
        /// <param name="item"></param>
        private void InitializeShowText(TreeItem item)
        {
            SelectedInfo = item.Display;
        }

        /// <summary>
        /// 显示文本选中情况
        /// </summary>
        public void InitializeShowText()
        {
            string str = string.Empty;
            // Joins Display values in SelectedItems order with a trailing comma, so A and B give
            // "A,B," and an empty list gives an empty string.
            SelectedItems.ForEach(M =>
            {
                str += M.Display + ",";
            });

            SelectedInfo = str;
        }
        private string selecedTreeItem;
        /// <summary>
        /// 选中树节点的Code属性，传输服务；
        /// </summary>
        public string SelecedTreeItem
        {
            get
            {
                return selecedTreeItem;
            }
            set
            {
                selecedTreeItem = value;
                this.RaisePropertyChanged(() => SelecedTreeItem);
            }
        }
        public string GetSelectTreeId()
        {
            // Reports only the first entry's OrgNo. After a click that is the clicked item; after
            // checkbox changes it is the earliest item still in the list. An empty list gives an
            // empty string.
            if (SelectedItems == null || SelectedItems.Count == 0)
                return string.Empty;
            else
                return SelectedItems[0].OrgNo;
        }

        #endregion

        #region 命令

        /// <summary>
        /// 树形节点的选中指令；
        /// </summary>
        public ICommand ItemCheckChangedCommand { get; private set; }


        /// <summary>
        /// 点击项目命令
        /// </summary>
        public ICommand ItemSelectedCommand { get; private set; }

        /// <summary>
        /// 选中项目改变命令
        /// </summary>
        public ICommand OrgSelectedItemChange { get; set; }

        #endregion
    }

    /// <summary>
    /// Wraps one root collection of TreeItem nodes for binding, and GetTreeList adds one instance
    /// of it to ViewTree per call.
    /// </summary>
    public class ViewTreeModel : ViewModelBase
    {
        private ObservableCollection<TreeItem> treeItem;

        public ObservableCollection<TreeItem> TreeItem
        {
            get
            {
                return treeItem;
            }
            set
            {
                treeItem = value;
                this.RaisePropertyChanged(() => TreeItem);
            }
        }
    }
}
