/*
 * Holds one page of reconciliation detail records, read from the JSON "content" array, together
 * with the members it inherits from PageInfo.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
	public class Json_QueryReconciliatiedVo : PageInfo
	{
		public Json_QueryReconciliatiedVo()
		{
		}

		[JsonProperty("content")]
		public List<Json_DetailForHandleResponse> Content
		{
			get
			{
				return this.content;
			}
			set
			{
				this.content = value;
			}
		}

		/// <summary>
		/// This is null until set or deserialized, because no list is created by default.
		/// </summary>
		private List<Json_DetailForHandleResponse> content;
	}
}
