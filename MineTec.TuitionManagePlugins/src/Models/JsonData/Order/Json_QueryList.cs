using Newtonsoft.Json;
using MineTec.TuitionManagePlugins.Models.Model;
using System.Collections.Generic;
using System.Globalization;

namespace MineTec.TuitionManagePlugins.Models.JsonData.Order
{
    /// <summary>
    /// 订单查询请求响应实体
    /// </summary>
    public class Json_QueryList
    {
        /// <summary>
        /// 执行状态
        /// </summary>
        [JsonProperty("message")]
        public object Message { get; set; }
        /// <summary>
        /// 响应状态
        /// </summary>
        [JsonProperty("status")]
        public int Status { get; set; }
        /// <summary>
        /// 响应结果
        /// </summary>
        [JsonProperty("result")]
        public Json_QueryListResponse Result { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so these camelCase property names are the keys written on
    /// serialization; renaming a property changes what the server receives. Every field, including
    /// dates and the yes/no flags, is carried as text.
    /// </summary>
    public class Json_QueryListRequest
    {
        /// <summary>
        /// 查询条件
        /// </summary>
        public string theSearchWay { get; set; }

        /// <summary>
        /// 缴费时间类型
        /// </summary>
        public string payTimeType { get; set; }

        /// <summary>
        /// 缴费时间开始日期
        /// </summary>
        public string payTimeStar { get; set; }

        /// <summary>
        /// 缴费时间结束日期
        /// </summary>
        public string payTimeEnd { get; set; }

        /// <summary>
        /// 查询条件
        /// </summary>
        public string theSearchValue { get; set; }


        /// <summary>
        /// 订单号
        /// </summary>
        public string orderNumber { get; set; }


        /// <summary>
        /// 订单类型
        /// </summary>
        public string orderType { get; set; }


        /// <summary>
        /// 缴费方式
        /// </summary>
        public string payType { get; set; }


        /// <summary>
        /// 操作员姓名
        /// </summary>
        public string createName { get; set; }


        /// <summary>
        /// 发票人
        /// </summary>
        public string billHolderName { get; set; }


        /// <summary>
        /// 已开票
        /// </summary>
        public string isCreateBill { get; set; }


        /// <summary>
        /// 已打印
        /// </summary>
        public string isPrint { get; set; }


        /// <summary>
        ////发票号
        /// </summary>
        public string billNumber { get; set; }
    }

    /// <summary>
    /// 订单查询请求结果
    /// </summary>
    public class Json_QueryListResponse : PageInfo
    {
        /// <summary>
        /// 响应内容
        /// </summary>
        [JsonProperty("content")]
        public List<Json_QueryContent> Content { get; set; }
    }

    /// <summary>
    /// 请求响应内容实体
    /// </summary>
    public class Json_QueryContent
    {
        /// <summary>
        /// 订单表主键id
        /// </summary>
        [JsonProperty("id")]
        public string Id { get; set; }

        /// <summary>
        /// Declared as string, so only a JSON string or null binds here; an object or array under
        /// this key makes Newtonsoft throw, whereas TreeInfo declares the same key as object.
        /// </summary>
        [JsonProperty("sortFieldMap")]
        public string SortFieldMap { get; set; }

        /// <summary>
        /// 订单编号
        /// </summary>
        [JsonProperty("orderNumber")]
        public string OrderNumber { get; set; }

        /// <summary>
        /// 订单名称
        /// </summary>
        [JsonProperty("orderName")]
        public string OrderName { get; set; }

        /// <summary>
        /// 订单类型名称
        /// </summary>
        [JsonProperty("payName")]
        public string PayName { get; set; }

        /// <summary>
        /// 创建者姓名
        /// </summary>
        [JsonProperty("createName")]
        public string CreateName { get; set; }

        /// <summary>
        /// 创建时间
        /// </summary>
        [JsonProperty("createTime")]
        public string CreateTime { get; set; }

        /// <summary>
        /// 订单金额
        /// </summary>
        [JsonProperty("orderRental")]
        public string OrderRental { get; set; }

        /// <summary>
        /// 放入实体decimal字段里的 订单金额
        /// </summary>
        public decimal OrderRentalToDec
        {
            // No setter, so deserialization skips this property and it is worked out from
            // OrderRental on every read; when serialized, Newtonsoft still writes it as a key of
            // its own.
            get
            {
                // Starting value is 0; TryParse overwrites it whether or not parsing succeeds.
                decimal d = decimal.Parse("0.00", CultureInfo.InvariantCulture);
                // The server writes amounts with a dot, so the text is read with the invariant
                // culture whatever the client's culture: "12.50" gives 12.50. TryParse leaves d at 0
                // when OrderRental is null, empty or not a number, so this getter never throws.
                decimal.TryParse(this.OrderRental, NumberStyles.Number, CultureInfo.InvariantCulture, out d);
                return d;
            }
        }

        /// <summary>
        /// 订单状态
        /// </summary>
        [JsonProperty("orderStatus")]
        public string OrderStatus { get; set; }

        /// <summary>
        /// 缴费方式
        /// </summary>
        [JsonProperty("payWay")]
        public string PayWay { get; set; }

        /// <summary>
        /// 缴费时间
        /// </summary>
        [JsonProperty("payTime")]
        public string PayTime { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        [JsonProperty("remark")]
        public string Remark { get; set; }

        /// <summary>
        /// 发票号
        /// </summary>
        [JsonProperty("billNumber")]
        public string BillNumber { get; set; }

        /// <summary>
        /// 发票人姓名
        /// </summary>
        [JsonProperty("billHolderName")]
        public string BillHolderName { get; set; }

        /// <summary>
        /// 增减费id
        /// </summary>
        [JsonProperty("currentOrderNumber")]
        public string CurrentOrderNumber { get; set; }

        /// <summary>
        /// 班级名称
        /// </summary>
        [JsonProperty("adminClass")]
        public string AdminClass { get; set; }

        /// <summary>
        /// 学生身份证号
        /// </summary>
        [JsonProperty("idCard")]
        public string IdCard { get; set; }

        /// <summary>
        /// 学生学号
        /// </summary>
        [JsonProperty("stuNumber")]
        public string StuNumber { get; set; }

        /// <summary>
        /// 第三步方订单编号
        /// </summary>
        [JsonProperty("thirdSerialNumber")]
        public string ThirdSerialNumber { get; set; }

        /// <summary>
        /// 订单费用项
        /// </summary>
        [JsonProperty("orderMinuteInfoVOList")]
        public List<OrderMinuteInfoVo> OrderMinuteInfoVOList { get; set; }

        /// <summary>
        /// 能否退费
        /// </summary>
        [JsonProperty("SingleRefund")]
        public bool? SingleRefund { get; set; }


        /// <summary>
        /// 无权限时提示
        /// </summary>
        [JsonProperty("permissionNote")]
        public string PermissionNote { get; set; }

        /// <summary>
        /// Returns the same value as OrderRentalToDec for every OrderRental, null included, and
        /// follows the same culture rules.
        /// </summary>
        public decimal NewOrderRental
        {
            get
            {
                decimal d = decimal.Parse("0.00", CultureInfo.InvariantCulture);
                // A null OrderRental is replaced by "0", which parses to 0; TryParse on null would
                // also leave d at 0.
                decimal.TryParse((this.OrderRental ?? "0"), NumberStyles.Number, CultureInfo.InvariantCulture, out d);
                return d;
            }
        }
    }

    /// <summary>
    /// 订单费用项
    /// </summary>
    public class OrderMinuteInfoVo
    {
        /// <summary>
        /// 学年学期
        /// </summary>
        [JsonProperty("payTerm")]
        public string PayTerm { get; set; }

        /// <summary>
        /// 专业
        /// </summary>
        [JsonProperty("major")]
        public string Major { get; set; }


        /// <summary>
        /// 收费项名称
        /// </summary>
        [JsonProperty("payItem")]
        public string PayItem { get; set; }

        /// <summary>
        /// 收费金额
        /// </summary>
        [JsonProperty("payMoney")]
        public string PayMoney { get; set; }

        /// <summary>
        /// 收费项code
        /// </summary>
        [JsonProperty("itemCode")]
        public string ItemCode { get; set; }
    }
}
