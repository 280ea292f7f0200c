/*
 * Checks that BillNoHelper hands out bill numbers across ranges of different widths, and that
 * ExportHelper expands ranges with ten-digit numbers.
 */
using System.Collections.Generic;
using MineTec.TuitionManagePlugins.Helper;
using Xunit;

namespace MineTec.Tests.Tuition
{
    public class BillNumberTests
    {
        [Fact]
        public void BillNumbers_ContinueIntoTheNextRangeWithItsOwnWidth()
        {
            var helper = new BillNoHelper();
            // There are two ranges, 098-099 of width 3 and 00100-00101 of width 5; the third
            // number moves into the second range and takes its width.
            helper.SetAllBillNo("TP1", "NB1", new List<string> { "098-099", "00100-00101" });

            Assert.Equal(new[] { "098", "099", "00100" }, helper.GetBillNo("TP1", "NB1", 3));
            // 再取号从上次停下处接着发，最大号是已发出的最大号
            Assert.Equal(new[] { "00101" }, helper.GetBillNo("TP1", "NB1", 1));
            // 101 is 00101 read as a number.
            Assert.Equal(101, helper.GetMaxBillNo("TP1", "NB1"));
        }

        [Fact]
        public void NumberRanges_ExpandWithTenDigitNumbers()
        {
            // The single-number range 0007-0007 yields one item with its leading zeros kept.
            Assert.Equal(new[] { "2026000001", "2026000002", "0007" },
                ExportHelper.ConvertBillNumbersByList(new List<string> { "2026000001-2026000002", "0007-0007" }));
        }
    }
}
