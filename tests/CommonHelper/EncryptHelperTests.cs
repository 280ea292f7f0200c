/*
 * Checks that EncryptHelper's keyed Encode and Decode round-trip Chinese text, and that HashString
 * output is upper-case hex that keeps each byte's leading zero.
 */
using System.Text;
using global::CommonHelper;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    public class EncryptHelperTests
    {
        public EncryptHelperTests()
        {
            // 启动程序同样注册 GB2312 代码页
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        [Fact]
        public void ChinesePassword_SurvivesEncodeAndDecode()
        {
            var helper = new EncryptHelper();
            string cipher = helper.Encode("密码Ab12", "12345678key");

            // Cipher text must be upper-case hex digits only, so any lower-case letter or other
            // character fails the match.
            Assert.Matches("^[0-9A-F]+$", cipher);
            Assert.Equal("密码Ab12", helper.Decode(cipher, "12345678key"));
        }

        [Fact]
        public void HashString_KeepsLeadingZeroOfEachByte()
        {
            // The expected digest begins with 0C; a per-byte format that dropped the leading zero
            // would give 31 characters starting with C.
            Assert.Equal("0CC175B9C0F1B6A831C399E269772661", new EncryptHelper().HashString(Encoding.UTF8, "a"));
            // The overload without an encoding must give the same digest as UTF-8 for this ASCII
            // input.
            Assert.Equal("0CC175B9C0F1B6A831C399E269772661", new EncryptHelper().HashString("a"));
        }
    }
}
