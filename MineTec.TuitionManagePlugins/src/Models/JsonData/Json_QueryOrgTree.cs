/*
 * Maps the JSON response of an organization tree query onto classes that Newtonsoft.Json fills by
 * the names in the JsonProperty attributes. Json_QueryOrgTree carries the message, the status and
 * a list of top-level TreeInfo nodes. Each TreeInfo holds its own Children list, so the tree nests
 * to whatever depth the JSON has. A node also keeps its ParentNo beside its OrgNo, linking it to
 * its parent by code as well as by nesting.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    /// <summary>
    /// 获取组织树请求响应实体
    /// </summary>
    public class Json_QueryOrgTree
    {
        /// <summary>
        /// 执行状态
        /// </summary>
        [JsonProperty("message")]
        public string Message { get; set; }
        /// <summary>
        /// 响应状态
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
        /// <summary>
        /// 响应结果
        /// </summary>
        [JsonProperty("result")]
        public IList<TreeInfo> Result { get; set; }
    }
    /// <summary>
    /// 树节点实体
    /// </summary>
    public class TreeInfo
    {
        /// <summary>
        /// 组织id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }
        /// <summary>
        /// Typed as object, so any JSON shape under "sortFieldMap" is accepted without a fixed
        /// class.
        /// </summary>
        [JsonProperty("sortFieldMap")]
        public object SortFieldMap { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get; set; }
        /// <summary>
        /// A separate display name from "showName", next to Name.
        /// </summary>
        [JsonProperty("showName")]
        public string ShowName { get; set; }
        /// <summary>
        /// 组织树节点编码
        /// </summary>
        [JsonProperty("orgNo")]
        public string OrgNo { get; set; }
        [JsonProperty("code")]
        public string Code { get; set; }
        /// <summary>
        /// 描述
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }
        /// <summary>
        /// 排序
        /// </summary>
        [JsonProperty("sequence")]
        public string Sequence { get; set; }
        /// <summary>
        /// Kept as raw text, so no date parsing happens here and any format the server sends is
        /// taken as is.
        /// </summary>
        [JsonProperty("editTime")]
        public string EditTime { get; set; }
        /// <summary>
        /// Pairs with DimensionName below.
        /// </summary>
        [JsonProperty("dimensionId")]
        public string DimensionId { get; set; }
        [JsonProperty("orgTypeId")]
        public string OrgTypeId { get; set; }
        /// <summary>
        /// The type's name is sent alongside OrgTypeId.
        /// </summary>
        [JsonProperty("orgTypeName")]
        public string OrgTypeName { get; set; }
        /// <summary>
        /// 父节点组织树节点编码
        /// </summary>
        [JsonProperty("parentNo")]
        public string ParentNo { get; set; }
        /// <summary>
        /// Stored as a string, even if the server sends a number.
        /// </summary>
        [JsonProperty("version")]
        public string Version { get; set; }
        /// <summary>
        /// 维度名称
        /// </summary>
        [JsonProperty("dimensionName")]
        public string DimensionName { get; set; }
        /// <summary>
        /// 可选结点
        /// </summary>
        [JsonProperty("selectable")]
        public bool Selectable { get; set; }
        /// <summary>
        /// 子节点
        /// </summary>
        [JsonProperty("children")]
        public IList<TreeInfo> Children { get; set; }
    }

}
