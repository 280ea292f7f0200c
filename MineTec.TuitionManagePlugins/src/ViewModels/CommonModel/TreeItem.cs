/*
 * Holds one node of a tree menu as an MVVM Light view model, in which every node, group or leaf,
 * has this same shape. Nodes point to their parent and hold an observable list of children. The
 * expand, select, check and show-check flags, Display, Parent and Children raise change
 * notifications only when the value differs. The organisation data properties raise one on every
 * assignment. A click command created in the constructor toggles expansion, and Clone copies the
 * display and state fields with a shallow copy of the child list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Input;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;

namespace MineTec.TuitionManagePlugins.ViewModels.CommonModel
{
    /// <summary>
    /// 这是树菜单的组节点，树菜单中的节点都有相同的数据结构TreeItem。
    /// </summary>
    public class TreeItem : ViewModelBase
    {
        /// <summary>
        /// Back-reference to the containing node; nothing in this class sets it when a node is
        /// added to Children, so callers keep both sides consistent.
        /// </summary>
        private TreeItem mParent;
        private bool mIsExpanded;
        private bool mIsSelected;
        private bool mIsChecked;
        private string mObjectId;
        private string name;
        private string orgNo;
        private string code;
        private string description;
        private string sequence;
        private string editTime;
        private string dimensionId;
        private string orgTypeId;
        private string orgTypeName;
        private string parentNo;
        private string version;
        private string dimensionName;
        /// <summary>
        /// Starts as an empty collection so that ItemClick's Any() call and Clone's copy work on a
        /// freshly constructed node.
        /// </summary>
        private ObservableCollection<TreeItem> mChildren = new ObservableCollection<TreeItem>();
        private string mDisplay = string.Empty;
    /// <summary>
    /// Unlike the state flags below, this setter has no equality check and raises PropertyChanged
    /// even when the same value is assigned again.
    /// </summary>
    public string Code
    {
      get
      {
        return this.code;
      }
      set
      {
        this.code = value;
        this.RaisePropertyChanged<string>(() => this.Code);
      }
    }

    /// <summary>
    /// Raises no change notification, so a binding to ObjectId will not see later changes.
    /// </summary>
    public string ObjectId
    {
      get
      {
        return this.mObjectId;
      }
      set
      {
        this.mObjectId = value;
      }
    }

    public TreeItem Parent
    {
      get
      {
        return this.mParent;
      }
      set
      {
        // Reference comparison: assigning the same parent instance raises nothing.
        if (this.mParent == value)
          return;
        this.mParent = value;
        this.RaisePropertyChanged("Parent");
      }
    }

    public ObservableCollection<TreeItem> Children
    {
      get
      {
        return this.mChildren;
      }
      // Replacing the whole collection notifies bindings; bindings that were watching the old
      // collection's items no longer see changes to it.
      set
      {
        if (this.mChildren == value)
          return;
        this.mChildren = value;
        this.RaisePropertyChanged("Children");
      }
    }

    public string Display
    {
      get
      {
        return this.mDisplay;
      }
      set
      {
        if (this.mDisplay == value)
          return;
        this.mDisplay = value;
        this.RaisePropertyChanged("Display");
      }
    }

    public bool IsExpanded
    {
      get
      {
        return this.mIsExpanded;
      }
      set
      {
        if (this.mIsExpanded == value)
          return;
        this.mIsExpanded = value;
        this.RaisePropertyChanged("IsExpanded");
      }
    }

    public bool IsSelected
    {
      get
      {
        return this.mIsSelected;
      }
      set
      {
        if (this.mIsSelected == value)
          return;
        this.mIsSelected = value;
        this.RaisePropertyChanged("IsSelected");
      }
    }

    public bool IsChecked
    {
      get
      {
        return this.mIsChecked;
      }
      set
      {
        if (this.mIsChecked == value)
          return;
        this.mIsChecked = value;
        this.RaisePropertyChanged("IsChecked");
      }
    }

    /// <summary>
    /// Defaults to true, so a node shows its check box unless a caller turns it off.
    /// </summary>
    private bool mIsShowChecked = true;

    public bool IsShowChecked
    {
      get
      {
        return this.mIsShowChecked;
      }
      set
      {
        if (this.mIsShowChecked == value)
          return;
        this.mIsShowChecked = value;
        this.RaisePropertyChanged("IsShowChecked");
      }
    }

    /// <summary>
    /// Plain auto-style storage with no notification, like FristEnDisplay below.
    /// </summary>
    public string EnDisplay
    {
      get
      {
        return this.mEnDisplay;
      }
      set
      {
        this.mEnDisplay = value;
      }
    }

    public string FristEnDisplay
    {
      get
      {
        return this.mFristEnDisplay;
      }
      set
      {
        this.mFristEnDisplay = value;
      }
    }

    /// <summary>
    /// Copies display text, the four state flags and ObjectId; Code, Name, OrgNo and the other
    /// organisation fields stay null on the copy.
    /// </summary>
    public TreeItem Clone()
    {
      TreeItem treeItem = new TreeItem();
      treeItem.Display = this.Display;
      treeItem.EnDisplay = this.EnDisplay;
      treeItem.FristEnDisplay = this.FristEnDisplay;
      treeItem.IsChecked = this.IsChecked;
      treeItem.IsExpanded = this.IsExpanded;
      treeItem.IsSelected = this.IsSelected;
      treeItem.IsShowChecked = this.IsShowChecked;
      treeItem.ObjectId = this.ObjectId;
      // Cloning the parent clones its parent in turn, so the whole ancestor chain up to the root
      // is copied, and each copied ancestor's Children still holds the original nodes.
      treeItem.Parent = this.Parent == null ? null : this.Parent.Clone();
      if (this.Children != null)
        treeItem.Children = new ObservableCollection<TreeItem>(this.Children);
      return treeItem;
    }

    public TreeItem()
    {
      // Each instance, including every clone, gets its own command bound to its own ItemClick.
      this.OnItemClickCommand = new RelayCommand(this.ItemClick);
    }

    /// <summary>
    /// A click toggles expansion only for nodes that have children; with none, IsExpanded is left
    /// unchanged.
    /// </summary>
    private void ItemClick()
    {
      if (this.Children.Any<TreeItem>())
        this.IsExpanded = !this.IsExpanded;
    }

    private string mEnDisplay;
    private string mFristEnDisplay;
    private ICommand mOnItemClickCommand;

    /// <summary>
    /// Settable, so a caller can replace the default toggle behaviour with a different command.
    /// </summary>
    public ICommand OnItemClickCommand
    {
      get
            {
                return this.mOnItemClickCommand;
            }
      set
            {
                this.mOnItemClickCommand = value;
            }
    }

    public string Name
    {
      get
      {
        return this.name;
      }
      set
      {
        this.name = value;
        this.RaisePropertyChanged<string>(() => this.Name);
      }
    }

    /// <summary>
    /// The data properties from here down share Code's pattern: they store the value and always
    /// raise PropertyChanged through the expression overload.
    /// </summary>
    public string OrgNo
    {
      get
      {
        return this.orgNo;
      }
      set
      {
        this.orgNo = value;
        this.RaisePropertyChanged<string>(() => this.OrgNo);
      }
    }

    public string Description
    {
      get
      {
        return this.description;
      }
      set
      {
        this.description = value;
        this.RaisePropertyChanged<string>(() => this.Description);
      }
    }

    public string Sequence
    {
      get
      {
        return this.sequence;
      }
      set
      {
        this.sequence = value;
        this.RaisePropertyChanged<string>(() => this.Sequence);
      }
    }

    public string EditTime
    {
      get
      {
        return this.editTime;
      }
      set
      {
        this.editTime = value;
        this.RaisePropertyChanged<string>(() => this.EditTime);
      }
    }

    public string DimensionId
    {
      get
      {
        return this.dimensionId;
      }
      set
      {
        this.dimensionId = value;
        this.RaisePropertyChanged<string>(() => this.DimensionId);
      }
    }

    public string OrgTypeId
    {
      get
      {
        return this.orgTypeId;
      }
      set
      {
        this.orgTypeId = value;
        this.RaisePropertyChanged<string>(() => this.OrgTypeId);
      }
    }

    public string OrgTypeName
    {
      get
      {
        return this.orgTypeName;
      }
      set
      {
        this.orgTypeName = value;
        this.RaisePropertyChanged<string>(() => this.OrgTypeName);
      }
    }

    public string ParentNo
    {
      get
      {
        return this.parentNo;
      }
      set
      {
        this.parentNo = value;
        this.RaisePropertyChanged<string>(() => this.ParentNo);
      }
    }

    public string Version
    {
      get
      {
        return this.version;
      }
      set
      {
        this.version = value;
        this.RaisePropertyChanged<string>(() => this.Version);
      }
    }

    /// <summary>
    /// Last of the notifying data properties; like the others it is not copied by Clone.
    /// </summary>
    public string DimensionName
    {
      get
      {
        return this.dimensionName;
      }
      set
      {
        this.dimensionName = value;
        this.RaisePropertyChanged<string>(() => this.DimensionName);
      }
    }
    }
}
