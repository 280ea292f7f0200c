/*
 * Shows one of four named images at a time. OpenViewCommand takes an image name and makes the
 * matching image visible while collapsing the other listed images.
 */
using CustomControls;
using GalaSoft.MvvmLight.Command;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Input;

namespace MineTec.TuitionManagePlugins.Views.OrderManage
{
    /// <summary>
    /// RequirementWindow.xaml 的交互逻辑
    /// </summary>
    public partial class RequirementWindow : NormalWindow
    {
        private ICommand _openViewCommand;

        public ICommand OpenViewCommand
        {
            get { return _openViewCommand; }
            set { _openViewCommand = value;}
        }
        /// <summary>
        /// These strings must match x:Name values in the XAML, because OpenImage looks each one up
        /// with FindName.
        /// </summary>
        List<string> lstImgs = new List<string>();

        private string _showImg = "bill01Img";
        public RequirementWindow()
        {
            InitializeComponent();

            // The command is created after InitializeComponent, so FindName can resolve the named
            // images when it runs.
            OpenViewCommand = new RelayCommand<string>(OpenImage);

            lstImgs.Add("bill01Img");
            lstImgs.Add("bill02Img");
            lstImgs.Add("bill03Img");
            lstImgs.Add("bill04Img");
        }

        private void OpenImage(string img)
        {
            
            // Example: OpenImage("bill02Img") shows bill02Img and collapses bill01Img, bill03Img
            // and bill04Img, while a name not in the list collapses all four.
            foreach (var item in lstImgs)
            { 
                // An exception for one name is swallowed and the loop moves on, so the remaining
                // images are still updated.
                try
                {
                    // FindName returns null for a name that is absent from the XAML, and that name
                    // is skipped.
                    var element = this.FindName(item);
                    if (null != element)
                    {
                        var image = element as Image;
                        if (image.Name != img)
                        {
                            image.Visibility = System.Windows.Visibility.Collapsed;
                        }
                        else
                        {
                            image.Visibility = System.Windows.Visibility.Visible;
                        }
                    }
                }
                catch (System.Exception)
                { 
                
                }
            }
           
            
        }

    }
}
