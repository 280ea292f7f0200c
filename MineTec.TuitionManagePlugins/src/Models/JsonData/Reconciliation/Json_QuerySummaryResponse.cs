/*
 * Carries one reconciliation summary row for a pay way. It pairs the order side's deal count and
 * amount with the third party's count and amount. Amounts arrive as JSON strings, and the two
 * ToDec properties parse them to decimal again on every read.
 */
using Newtonsoft.Json;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Reconciliation
{
	public class Json_QuerySummaryResponse
	{
		public Json_QuerySummaryResponse()
		{
		}

		[JsonProperty("payWay")]
		public string PayWay
		{
			get
			{
				return this.payWay;
			}
			set
			{
				this.payWay = value;
			}
		}

		[JsonProperty("orderTotalDeal")]
		public int OrderTotalDeal
		{
			get
			{
				return this.orderTotalDeal;
			}
			set
			{
				this.orderTotalDeal = value;
			}
		}

		[JsonProperty("orderAmount")]
		public string OrderAmount
		{
			get
			{
				return this.orderAmount;
			}
			set
			{
				this.orderAmount = value;
			}
		}

		[JsonProperty("thirdTotalDeal")]
		public int ThirdTotalDeal
		{
			get
			{
				return this.thirdTotalDeal;
			}
			set
			{
				this.thirdTotalDeal = value;
			}
		}

		[JsonProperty("thirdAmount")]
		public string ThirdAmount
		{
			get
			{
				return this.thirdAmount;
			}
			set
			{
				this.thirdAmount = value;
			}
		}

		[JsonProperty("red")]
		public bool Red
		{
			get
			{
				return this.red;
			}
			set
			{
				this.red = value;
			}
		}

		public decimal ThirdAmountToDec
		{
			get
			{
				decimal num = decimal.Parse("0.00");
				// TryParse overwrites num even when it fails, so a null or unparsable amount
				// yields 0 instead of throwing; for example, "12.50" gives 12.50m, and "abc" gives
				// 0.
				decimal.TryParse(this.ThirdAmount, out num);
				return num;
			}
		}

		public decimal OrderAmountToDec
		{
			get
			{
				decimal num = decimal.Parse("0.00");
				decimal.TryParse(this.OrderAmount, out num);
				return num;
			}
		}

		private string payWay;

		private int orderTotalDeal;

		private string orderAmount;

		private int thirdTotalDeal;

		private string thirdAmount;

		private bool red;
	}
}
