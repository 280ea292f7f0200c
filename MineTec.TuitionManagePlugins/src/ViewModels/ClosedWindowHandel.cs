namespace MineTec.TuitionManagePlugins.ViewModels
{
    /// <summary>
    /// 关闭界面
    /// </summary>
    public delegate void ClosedWindowHandel();
}
