/*
 * Collects preview images in the order they are added; the code here only adds to the collection,
 * so images accumulate for the life of the instance.
 */
using System.Collections.ObjectModel;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge.PrintBill.PreviewImgsViewModel
{
    /// <summary>
    /// 票据预览：按顺序显示生成的票据图片
    /// </summary>
    public class PreviewImagesViewModel : CommonModelBase
    {
        /// <summary>
        /// 预览的图片
        /// </summary>
        public ObservableCollection<PreviewImageItem> Images { get; } = new ObservableCollection<PreviewImageItem>();

        /// <summary>
        /// 加入一张图片；没有名称时以“第n张”为名
        /// </summary>
        public void AddPhoto(string name, string path, int index)
        {
            // index only feeds the fallback name: a null or empty name with index 2 gives '第2张',
            // while a given name ignores index.
            Images.Add(new PreviewImageItem { Name = string.IsNullOrEmpty(name) ? "第" + index + "张" : name, Path = path });
        }
    }

    /// <summary>
    /// 一张预览图片
    /// </summary>
    public class PreviewImageItem
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 图片文件
        /// </summary>
        public string Path { get; set; }
    }
}
