/*
 * Tracks paging state for list pages and turns previous, next and jump-to-page requests into calls
 * to the virtual Navigate hook, which subclasses override to load the requested page. A private
 * 1-based current-page index is the working value; commands validate it against TotalPages before
 * moving it. LoadPageInfo copies server paging results into the bindable properties and publishes
 * the index as Number. InitPage resets to page 1, RegisterEvent creates the commands and Cleanup
 * drops them.
 */
using System.Windows.Input;
using GalaSoft.MvvmLight.CommandWpf;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.ViewModels
{
    /// <summary>
    /// 分页Model
    /// </summary>
    public class PageModelBase : CommonModelBase
    {
        private bool _first;
        private bool _last;
        private int _number;
        private int _numberOfElements;
        private int _totalElements;
        private int _totalPages;
        private string _navigatePage;

        /// <summary>
        /// Working page index, 1-based; it only becomes visible once LoadPageInfo or InitPage
        /// writes it to Number.
        /// </summary>
        private int _currentIndex = 1;
        /// <summary>
        /// Default page size until LoadPageInfo overwrites it with the size from the result.
        /// </summary>
        private int _size = 20;

        public bool First
        {
            get { return _first; }
            set { Set(()=>First, ref _first, value); }
        }

        public bool Last
        {
            get { return _last; }
            set { Set(()=>Last, ref _last, value); }
        }

        /// <summary>
        /// The page number shown to the user; always taken from the current index, never from the
        /// PageInfo result.
        /// </summary>
        public int Number
        {
            get { return _number; }
            set { Set(()=>Number, ref _number, value); }
        }

        public int NumberOfElements
        {
            get { return _numberOfElements; }
            set { Set(()=>NumberOfElements, ref _numberOfElements, value); }
        }

        public int TotalElements
        {
            get { return _totalElements; }
            set { Set(()=>TotalElements, ref _totalElements, value); }
        }

        public int TotalPages
        {
            get { return _totalPages; }
            set { Set(()=>TotalPages, ref _totalPages, value); }
        }

        public int Size
        {
            get { return _size; }
            set {Set(()=>Size, ref _size, value); }
        }

        /// <summary>
        /// Text typed for the jump-to-page box; cleared on every successful navigation.
        /// </summary>
        public string NavigatePage
        {
            get { return _navigatePage; }
            set { Set(()=>NavigatePage, ref _navigatePage, value); }
        }

        /// <summary>
        /// 上页命令执行
        /// </summary>
        public ICommand PreviousPageCommand { get; set; }
        /// <summary>
        /// 下页命令执行
        /// </summary>
        public ICommand NextPageCommand { get; set; }

        /// <summary>
        ///导航到指定页
        /// </summary>
        public ICommand NavigeteCommand { get; set; }
        /// <summary>
        /// 注册命令
        /// </summary>
        protected override void RegisterEvent()
        {
            // Base registration runs first so the paging commands are added on top of whatever the
            // base sets up.
            base.RegisterEvent();
            PreviousPageCommand = new RelayCommand(PreviousPage);
            NextPageCommand = new RelayCommand(NextPage);
            // Takes the raw string from the page box, so validation happens in GoToPage rather
            // than in the binding.
            NavigeteCommand = new RelayCommand<string>(GoToPage);
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void Cleanup()
        {
            // Base cleanup first, then the commands are released; they are only recreated by
            // RegisterEvent.
            base.Cleanup();
            PreviousPageCommand = null;
            NextPageCommand = null;
            NavigeteCommand = null;
        }

        /// <summary>
        /// 导向指定页
        /// </summary>
        /// <param name="pageStr"></param>
        protected void GoToPage(string pageStr)
        {
            var pageInt = 0;
            // Non-numeric or empty text is ignored and NavigatePage keeps what the user typed.
            if (!int.TryParse(pageStr, out pageInt))
                return;
            // With TotalPages 5, "0" or "7" is ignored and "3" navigates to page 3.
            if (pageInt < 1 || pageInt > TotalPages)//超出页码范围 返回
                return;
            _currentIndex = pageInt;//赋值
            NavigateIndex(_currentIndex);//跳转
        }

        /// <summary>
        /// 查询下一页的数据
        /// </summary>
        private void NextPage()
        {
            // At page 5 of 5, 5 < 6 so nothing happens; at page 4, 5 < 5 is false and the index
            // moves to 5.
            if (TotalPages < _currentIndex + 1)
                return;

            _currentIndex++;
            NavigateIndex(_currentIndex);//跳转
        }

        /// <summary>
        /// 查询上一页的数据
        /// </summary>
        private void PreviousPage()
        {
            // The First flag is not set in this class; whatever sets it can block going back even
            // when the index is above 1.
            if (First)
                return;
            if (_currentIndex > 1)//如果当前页大于1 则往前翻 否则默认
                _currentIndex--;
            else
                return;
            NavigateIndex(_currentIndex);//跳转
        }

        /// <summary>
        /// 导向指定页
        /// </summary>
        /// <param name="number"></param>
        private void NavigateIndex(int number)
        {
            // Cleared before Navigate so the jump box is empty whichever command triggered the
            // move.
            NavigatePage = string.Empty;
            // Navigate receives the new index, but Number is only updated once the subclass calls
            // LoadPageInfo.
            Navigate(number);
        }

        /// <summary>
        /// 跳转
        /// </summary>
        /// <param name="number">指定页码</param>
        protected virtual void Navigate(int number)
        {
        }

        /// <summary>
        /// 加载分页信息
        /// </summary>
        /// <param name="pageInfo">分页Model</param>
        protected void LoadPageInfo(PageInfo pageInfo)
        {
            // An empty result, TotalPages 0, shows page 0; next, previous and jump all then refuse
            // to move until InitPage restores index 1.
            if (pageInfo.TotalPages <= 0)//如果总页数为0 那么当前页显示0页 
                _currentIndex = 0;
            Number = _currentIndex;
            NumberOfElements = pageInfo.NumberOfElements;
            TotalElements = pageInfo.TotalElements;
            TotalPages = pageInfo.TotalPages;
            // Page size from the result replaces the default of 20.
            Size = pageInfo.Size;
        }

        protected void InitPage()
        {
            // Resets to page 1 of 1, so NextPage refuses and GoToPage accepts only "1" until
            // LoadPageInfo supplies the real total.
            Number = 1;
            _currentIndex = 1;
            TotalPages = 1;
        }
    }
}
