namespace MineTec.TuitionManagePlugins.Models.Enum
{
    /// <summary>
    /// 对账状态 0 成功 1金额不同 2平台没有该订单 3第三方没有该订单
    /// </summary>
    public enum CheckStatusEnum
    {
        /// <summary>
        /// Each value is pinned to the number in the status list above. Casting an integer status
        /// to this enum maps by number, not by name, so renumbering a member changes what every
        /// existing code means. Normal is 0, which makes it the default: a field of this type that
        /// was never assigned reads as Normal, meaning matched.
        /// </summary>
        Normal = 0,
        /// <summary>
        /// Code 1 in the list above: the amounts on the two sides differ.
        /// </summary>
        MoneyNotSame = 1,
        /// <summary>
        /// Code 2 in the list above: the platform has no such order.
        /// </summary>
        UnknowThird = 2,
        /// <summary>
        /// Code 3 in the list above: the third party has no such order.
        /// </summary>
        UnknowOrder = 3
    }

    /// <summary>
    /// 费用状态
    /// </summary>
    public enum FeelType
    {
        //月
        Month = 1,
        //学期
        Term = 2,
        //学年
        Year = 3,
        /// <summary>
        /// Numbering starts at 1, and no member is 0, so an unset FeelType field holds 0. That
        /// value is none of Month, Term, Year or None, so a switch or name lookup over the members
        /// finds no match for it. None is the explicit "no period" value, 4.
        /// </summary>
        None = 4

    }

    /// <summary>
    /// 发送到的界面
    /// </summary>
    public enum MessageTokenType
    { 
        /// <summary>
        /// 打开学生选择界面
        /// </summary>
        OpenSelectStudentView,
        /// <summary>
        /// 打开学生选择界面完成
        /// </summary>
        OpenSelectStudentViewCompleted,
        /// <summary>
        /// 关闭学生选择界面
        /// </summary>
        CloseSelectStudentView,
        /// <summary>
        /// 学生选择完成
        /// </summary>
        BillBaseDataComplate,
        /// <summary>
        ///批量设定票据格式
        /// </summary>
        BillBatchTemplateSet,
        /// <summary>
        /// 票据作废界面启用
        /// </summary>
        BillUnuseSelected_BillCancellation,
        /// <summary>
        /// 票据格式设定中票据转移界面启用
        /// </summary>
        BillUnuseSelected_BillRebackWindow,
        /// <summary>
        /// 改变缴费项目收费标准数据
        /// </summary>
        ChargesCheduleChanger,
        /// <summary>
        /// 切换到下一步（缴费项目到收费）
        /// </summary>
        ChargesGenerateOrder,
        /// <summary>
        /// 收费到现金收费，POS机刷卡，微信支付宝
        /// 切换到下一步（收费到现金收费，POS机刷卡，微信支付宝）
        /// </summary>
        ChargesConfirmPay,
        /// <summary>
        /// 打印票据
        /// </summary>
        ChargesPrintReceipts,
        /// <summary>
        /// POS刷卡界面返回
        /// </summary>
        SelectedThirdPosInfo,
        /// <summary>
        /// 选中新标签界面
        /// </summary>
        TabNewAdd,
        /// <summary>
        /// 打开收费界面
        /// </summary>
        OpenChargeView,
        /// <summary>
        /// 改变学生收费策略
        /// </summary>
        StuCriterionChange,
        /// <summary>
        /// 退费管理
        /// </summary>
        TuiFeiControlView,
        /// <summary>
        /// 订单查询
        /// </summary>
        OrderQueryControlView,
        /// <summary>
        /// 订单未支付
        /// </summary>
        OrderUnPayView,
        /// <summary>
        /// 已开订单
        /// </summary>
        OrderBillView,
        /// <summary>
        /// 票据模板设定界面
        /// </summary>
        BillTemplateSetView,
        /// <summary>
        /// 票据作废/领用
        /// </summary>
        BillCancelView,
        /// <summary>
        ///票据维护/入库
        /// </summary>
        BillMoveView,
        /// <summary>
        /// POS机自动对账
        /// </summary>
        HandlerCheckView,
        /// <summary>
        /// 对账完成
        /// </summary>
        CheckedShowControl,
        /// <summary>
        /// 流水账查询
        /// </summary>
        RunningAccountQueryControl,
        /// <summary>
        /// 打开缴费单界面
        /// </summary>
        OpenPayOrderView,
        /// <summary>
        /// 关闭缴费单界面
        /// </summary>
        ClosePayOrderView,
        /// <summary>
        /// 打开输入缴费金额界面
        /// </summary>
        OpenEnteringPayNumberView,
        /// <summary>
        /// 打开选择POS机界面
        /// </summary>
        OpenSelectPosInfoView,
        /// <summary>
        /// 打开票据预览界面
        /// </summary>
        OpenPreviewImagesView,
        /// <summary>
        /// 打开流水账详情界面
        /// </summary>
        OpenRunningAccountDetailView,
        /// <summary>
        /// 打开订单信息界面
        /// </summary>
        OpenShowOrderInfoWindow,
        /// <summary>
        /// 设置票据编号值
        /// </summary>
        OpenSetBillNumberText,
        /// <summary>
        /// 设置票据编号值关闭
        /// </summary>
        ClosedSetBillNumberText,
        /// <summary>
        /// 打开订单明细界面
        /// </summary>
        OpenOrderItemInfoWindow,
        /// <summary>
        /// 订单退费界面
        /// </summary>
        OpenOrderTuiFeiWindow,
        /// <summary>
        /// 票据作废界面
        /// </summary>
        OpenBillCancelWindow,
        /// <summary>
        /// 票据作废成功
        /// </summary>
        BillCancelSuccess,
        /// <summary>
        /// 打开票据批量领取界面
        /// </summary>
        OpenBillBatchPrintWindow,
        /// <summary>
        /// 打开开票界面
        /// </summary>
        OpenKaiPiaoWindow,
        /// <summary>
        /// 打开修改开票信息界面
        /// </summary>
        OpenSaveBillInfoWindow,
        /// <summary>
        /// 打开退费记录界面
        /// </summary>
        OpenRefundHistoryWindow,
        /// <summary>
        /// 打开票据格式设定界面
        /// </summary>
        OpenTemplateSetWindow,

        /// <summary>
        /// 打开学生状态改变界面
        /// </summary>
        OpenStudentChangeView,

    }

    /// <summary>
    ///打印机状态
    /// </summary>
    public enum PrinterSysStatus
    {
        /// <summary>
        /// 其他
        /// </summary>
        other = 1,
        /// <summary>
        /// 未知
        /// </summary>
        unknown = 2,
        /// <summary>
        /// 未使用
        /// </summary>
        free = 3,
        /// <summary>
        /// 打印进行中
        /// </summary>
        print = 4,
        /// <summary>
        /// 预热
        /// </summary>
        warmup = 5,
        /// <summary>
        /// 已停止打印
        /// </summary>
        stop = 6,
        /// <summary>
        /// 同等于打印进行中
        /// </summary>
        printing = 8,
        /// <summary>
        /// 离线（打印机报告的 7）
        /// </summary>
        offline = 7
    }

    /// <summary>
    /// 查询学生类型
    /// </summary>
    public enum SearchStudentType
    {
        /// <summary>
        /// 身份证
        /// </summary>
        IdCard = 1,
        /// <summary>
        /// 学号
        /// </summary>
        UseNum = 2,
        /// <summary>
        /// 注册号
        /// </summary>
        RegistrationNum = 3,
        /// <summary>
        /// 录取号
        /// </summary>
        AdmissionNum = 4
    }
}
