/*
 * Code-behind for a criterion-change info window that closes itself when the default MVVM Light
 * Messenger delivers a bool message with the "CloseCriterionchangeInfoView" token.
 */
using MineTec.TuitionManagePlugins.Models.Enum;
using System;
using System.Windows;
using System.Windows.Controls;

namespace MineTec.TuitionManagePlugins.Views.UserCriterionChange
{
    /// <summary>
    /// CriterionchangeInfoView.xaml 的交互逻辑
    /// </summary>
    public partial class CriterionchangeInfoView : CustomControls.NormalWindow
    {
        public CriterionchangeInfoView()
        {
            InitializeComponent();
           this.Loaded += CriterionchangeInfoView_Loaded;
           this.Closed += CriterionchangeInfoView_Closed;
        }

        private void CriterionchangeInfoView_Closed(object sender, EventArgs e)
        {
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Unregister(this);
        }

        private void CriterionchangeInfoView_Loaded(object sender, RoutedEventArgs e)
        {
            // Registered on Loaded and removed on Closed, so only a loaded, open window reacts;
            // the bool value is ignored.
            GalaSoft.MvvmLight.Messaging.Messenger.Default.Register<bool>(this, "CloseCriterionchangeInfoView", (M) =>
            {
                this.Close();
            });
        }
    }
}
