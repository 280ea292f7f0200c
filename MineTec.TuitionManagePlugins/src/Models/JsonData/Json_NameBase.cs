/*
 * An id/name pair read from JSON, with a selection flag kept only in memory. ToString returns the
 * name, so anything that shows the object as text shows its Name.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData
{
    public class Json_NameBase
    {
        private string _Id;
        private string _Name;
        private bool _IsSelected;
        /// <summary>
        /// 字段ID
        /// </summary>
        [JsonProperty("id")]
        public string Id { get { return _Id; } set { this._Id = value; } }

        /// <summary>
        /// 字段名称
        /// </summary>
        [JsonProperty("name")]
        public string Name { get { return _Name; } set { this._Name = value; } }

        /// <summary>
        /// 是否选择
        /// </summary>
        [JsonIgnore]
        public bool IsSelected { get { return this._IsSelected; } set { this._IsSelected = value; } }

        /// <summary>
        /// Returns Name unchanged, so a null Name yields null rather than the type name.
        /// </summary>
        public override string ToString()
        {
            return this.Name;
        }
    }
}
