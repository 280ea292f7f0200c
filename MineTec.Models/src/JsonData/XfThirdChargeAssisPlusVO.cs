namespace MineTec.Models.JsonData
{
    /// <summary>
    /// 登陆返回的收费助手插件（服务端的插件项，客户端只保存不读取其成员）
    /// </summary>
    public class XfThirdChargeAssisPlusVO
    {
    }
}
