using log4net;
using MineTec.Models.JsonData;
using System;
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// 公用常量
/// </summary>
public static class CommonConst
{

    static CommonConst()
    {
        Version = "V1.0";
        IsDummyData = false;
        IsCheckUpdate = true;
    }

    /// <summary>
    /// 是否虚拟数据
    /// </summary>
    public static  bool IsDummyData { get; set; }

    /// <summary>
    /// 学校名称
    /// </summary>
    public static string SchoolName { get; set; }

    /// <summary>
    /// 工号
    /// </summary>
    public static string UserNum { get; set; }

    /// <summary>
    /// 用户ID
    /// </summary>
    public static string UserId { get; set; }

    /// <summary>
    /// 用户名
    /// </summary>
    public static string UserName { get; set; }

    /// <summary>
    /// 登陆名称
    /// </summary>
    public static string LoginName { get; set; }

    /// <summary>
    /// 操作API地址
    /// </summary>
    public static string Url { get; set; }

    /// <summary>
    /// 软件版本
    /// </summary>
    public static string Version { get; set; }

    public static string Token { get; set; }

    /// <summary>
    /// MAC地址
    /// </summary>
    public static string MACAddress { get; set; }

    /// <summary>
    /// 可用插件
    /// </summary>
    public static List<XfThirdChargeAssisPlusVO> Plugins { get; set; }

    /// <summary>
    /// 启用的插件编号
    /// </summary>
    public static string UsePluginNumber { get; set; }

    public static string ProductVersion { get; set; }

    public static bool IsCheckUpdate { get; set; }

}
/// <summary>
/// 日志处理类
/// </summary>
public static class Log
{
    /// <summary>
    /// 日志处理方法,消息及程序异常将记录到日志里
    /// </summary>
    public static  void SaveAs(Type type, object message, Exception ex = null)
    {
        ILog log= LogManager.GetLogger(type);
        if (ex == null)
            log.Error(message);
        else { log.Error(message + ":" + ex); ; }

    }

    public static void SaveAs(object message, Exception ex = null)
    {
        Type type = new System.Diagnostics.StackTrace().GetFrame(1).GetMethod().ReflectedType;

        SaveAs(type, message, ex);
    }
}
