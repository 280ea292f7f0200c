/*
 * Loads one student's fee and refund record history for a term from the IRefundServer resolved
 * through SimpleIoc, and exposes it as a bindable collection. The constructor starts the query
 * right away. Because Query is async void, the constructor returns before any data arrives, and
 * DataSource stays null until the call completes.
 */
using System.Collections.ObjectModel;
using GalaSoft.MvvmLight.Ioc;
using MineTec.TuitionManagePlugins.IServer;
using MineTec.TuitionManagePlugins.Models.JsonData.TuitionManage;

namespace MineTec.TuitionManagePlugins.ViewModels.TuitionManage.Charge
{
    public class RefundHistoryViewModel : CommonModelBase
    {
        #region 定义字段

        private ObservableCollection<StuXFStufeeRecordInfoVo> _datasource;
        #endregion

        public RefundHistoryViewModel(StudentRefundInfo stuinfo,string termId)
        {
            Query(termId,stuinfo.Id);
        }
        #region 定义属性


        public ObservableCollection<StuXFStufeeRecordInfoVo> DataSource
        {
            get { return _datasource; }
            set { Set(ref _datasource, value); }
        }
        #endregion

        private async void Query(string termId, string stuid)
        {
            var service = SimpleIoc.Default.GetInstance<IRefundServer>();
           
            var result = await service.QueryStuXFStufeeRecordInfo(termId, stuid);

            // A positive Status counts as success. A null result, or a Status of zero or less,
            // only shows the message and leaves DataSource unchanged.
            if (result != null && result.Status>0)
            {
                if (null != DataSource)
                    DataSource.Clear();
                // Assigning a new instance through Set raises PropertyChanged, so bound views
                // switch to the new list.
                DataSource = new ObservableCollection<StuXFStufeeRecordInfoVo>(result.Result);
            }
            else
            {
                ShowMessage("查询历史收支失败！");
            }

        }
        
    }
}
