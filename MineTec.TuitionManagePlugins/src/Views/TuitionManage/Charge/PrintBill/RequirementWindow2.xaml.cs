/*
 * Code-behind for a window that shows at most one of two named images at a time. OpenViewCommand
 * passes an image name to OpenImage, which shows the matching Image and collapses the other.
 */
using CustomControls;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.Views.TuitionManage.Charge.PrintBill
{
    /// <summary>
    /// RequirementWindow2.xaml 的交互逻辑
    /// </summary>
    public partial class RequirementWindow2 : NormalWindow
    {
        public System.Windows.Input.ICommand OpenViewCommand { get; set; }
        /// <summary>
        /// Each name here must match an x:Name in the XAML so that FindName can locate it.
        /// </summary>
        private List<string> lstImgs = new List<string>();
        private string _showImg = "bill01Img";

        public RequirementWindow2()
        {
            InitializeComponent();
            OpenViewCommand = new GalaSoft.MvvmLight.Command.RelayCommand<string>(OpenImage);
            lstImgs.Add("bill01Img");
            lstImgs.Add("bill02Img");
        }

        /// <summary>
        /// For example, "bill02Img" collapses bill01Img and shows bill02Img, while an unknown name
        /// collapses both. Names that FindName does not resolve are skipped, and an exception for
        /// one name is ignored while the loop goes on.
        /// </summary>
        private void OpenImage(string img)
        {
            foreach (string imgid in lstImgs)
            {
                try
                {
                    object element = this.FindName(imgid);

                    if (null != element)
                    {
                        Image item = element as Image;
                        if (item.Name != img) item.Visibility= System.Windows.Visibility.Collapsed; 
                        else item.Visibility = System.Windows.Visibility.Visible;
                        
                    }
                }
                catch (Exception)
                {
                }

            }

        }

    }
}
