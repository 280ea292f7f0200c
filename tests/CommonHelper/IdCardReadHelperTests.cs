/*
 * Checks that a Read issued before idcard.txt exists in a new current directory does not stop a
 * later Read, after the file is written, from raising ReadCardCompleted with the parsed fields.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using global::CommonHelper;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    /// <summary>
    /// Sharing the Session collection makes xUnit run this serially with other tests that change
    /// the process-wide current directory.
    /// </summary>
    [Collection("Session")]
    public class IdCardReadHelperTests
    {
        [Fact]
        public async Task Read_ReportsTheCardOnceTheReaderIsPluggedIn()
        {
            // 读卡器替身读取当前目录中的 idcard.txt；先在读卡器未接上时读一次
            Directory.SetCurrentDirectory(Directory.CreateTempSubdirectory().FullName);
            var completed = new TaskCompletionSource<IDCardData>();
            var reader = new IdCardReadHelper();
            reader.ReadCardCompleted += card => completed.TrySetResult(card);
            reader.Read();
            // The pause gives the first Read time to finish its attempt while no file exists.
            await Task.Delay(2500);

            // Nine lines in reading order; the assertions check the first as name, the sixth as
            // card number and the ninth as end of validity.
            File.WriteAllLines("idcard.txt", new[] { "张小明", "1", "01", "20080101", "云南省昆明市五华区", "530102200801011234", "昆明市公安局五华分局", "20200101", "20300101" });
            reader.Read();
            IDCardData read = await completed.Task.WaitAsync(TimeSpan.FromSeconds(10));

            Assert.Equal("530102200801011234", read.IDCardNo);
            Assert.Equal("张小明", read.Name);
            Assert.Equal("20300101", read.UserLifeEnd);
        }
    }
}
