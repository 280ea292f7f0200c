/*
 * Names the window area under the cursor, using the numeric codes that a WM_NCHITTEST handler
 * returns.
 */
namespace CustomControls
{
    /// <summary>
    /// WM_NCHITTEST 的返回值（光标所在的窗口区域）
    /// </summary>
    public enum HitTest
    {
        Client = 1,
        Caption = 2,
        Left = 10,
        Right = 11,
        Top = 12,
        TopLeft = 13,
        TopRight = 14,
        Bottom = 15,
        BottomLeft = 16,
        BottomRight = 17
    }
}
