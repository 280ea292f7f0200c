/*
 * Plain data for one amount printed on a bill: each place from the top place down to cents appears
 * twice, once as a digit and once in its written form, next to the whole amount in words and in
 * figures.
 */
namespace MineTec.TuitionManagePlugins.Models.Model.TemplateModel
{
    /// <summary>
    /// 票据上的金额：按位的数字与大写（万位含更高的位）、大写金额、数字金额
    /// </summary>
    public class TemplateBaseMoney
    {
        /// <summary>
        /// Every member is a string, and nothing here checks them or keeps the digit fields, the
        /// written fields and the two whole-amount fields in step, so whoever fills the object must
        /// do that.
        /// </summary>
        public string MillionDigit { get; set; }
        public string ThousandsDigit { get; set; }
        public string HundredsDigit { get; set; }
        public string TensDigit { get; set; }
        public string OnesDigit { get; set; }
        public string DimesDigit { get; set; }
        public string CentsDigit { get; set; }
        /// <summary>
        /// The Str members follow the digit members place by place, in the same order.
        /// </summary>
        public string StrMillionDigit { get; set; }
        public string StrThousandsDigit { get; set; }
        public string StrHundredsDigit { get; set; }
        public string StrTensDigit { get; set; }
        public string StrOnesDigit { get; set; }
        public string StrDimesDigit { get; set; }
        public string StrCentsDigit { get; set; }
        /// <summary>
        /// 大写金额
        /// </summary>
        public string StringMoeny { get; set; }
        /// <summary>
        /// 数字金额
        /// </summary>
        public string DoubleMoeny { get; set; }
    }
}
