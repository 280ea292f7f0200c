using System.Collections.Generic;

namespace MineTec.Models.JsonData
{
    /// <summary>
    /// 登陆接口返回实体（成员名与服务端JSON一致，供DataContractJsonSerializer读取）
    /// </summary>
    public class Json_Login
    {
        /// <summary>
        /// 返回状态，1为成功
        /// </summary>
        public int status { get; set; }

        /// <summary>
        /// 返回消息
        /// </summary>
        public string message { get; set; }

        /// <summary>
        /// 返回结果
        /// </summary>
        public Json_LoginResult result { get; set; }
    }

    /// <summary>
    /// 登陆结果
    /// </summary>
    public class Json_LoginResult
    {
        /// <summary>
        /// 用户ID
        /// </summary>
        public string userId { get; set; }

        /// <summary>
        /// 学校名称
        /// </summary>
        public string schoolName { get; set; }

        /// <summary>
        /// 工号
        /// </summary>
        public string userNum { get; set; }

        /// <summary>
        /// 可用插件
        /// </summary>
        public List<XfThirdChargeAssisPlusVO> xfThirdChargeAssisPlusVOS { get; set; }
    }
}
