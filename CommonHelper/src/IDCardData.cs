/*
 * Holds the identity card fields as fixed-size ANSI string buffers laid out in declaration order,
 * plus a callback type that carries one such record. Field order and each SizeConst fix the
 * unmanaged layout: 32+4+20+10+72+20+32+10+10 = 210 bytes. Inserting, reordering or resizing a
 * field shifts every later offset. ByValTStr keeps one byte for the terminator, so Name holds at
 * most 31 characters.
 */
using System.Runtime.InteropServices;

namespace CommonHelper
{
    /// <summary>
    /// The struct is passed by value, so each handler gets its own copy, and changes it makes don't
    /// reach the caller.
    /// </summary>
    public delegate void ReadCardCompletedHandel(IDCardData idCard);

    /// <summary>
    /// 身份证信息，按引用传给读卡库（Syn_ReadMsg），各字段为定长ANSI字符串
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
    public struct IDCardData
    {
        /// <summary>
        /// 姓名
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string Name;
        /// <summary>
        /// 性别
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 4)]
        public string Sex;
        /// <summary>
        /// 民族
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string Nation;
        /// <summary>
        /// 出生日期
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string Born;
        /// <summary>
        /// 住址
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 72)]
        public string Address;
        /// <summary>
        /// 身份证号
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 20)]
        public string IDCardNo;
        /// <summary>
        /// 签发机关
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string GrantDept;
        /// <summary>
        /// 有效期起
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string UserLifeBegin;
        /// <summary>
        /// 有效期止
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 10)]
        public string UserLifeEnd;
    }
}
