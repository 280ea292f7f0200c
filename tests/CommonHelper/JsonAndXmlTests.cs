/*
 * Checks the ToJson and ToObject extensions, the JsonSerialize and JsonDeserialize pair on login
 * reply models, and XMLDataHelper saving and loading a file, using a small Sample class with
 * Chinese text and a DateTime.
 */
using System;
using System.IO;
using global::CommonHelper;
using global::CommonHelper.Json;
using MineTec.Models.JsonData;
using Xunit;

namespace MineTec.Tests.CommonHelper
{
    public class JsonAndXmlTests
    {
        /// <summary>
        /// Holds one string and one DateTime, so each test sees both Chinese text and date
        /// handling.
        /// </summary>
        public class Sample
        {
            public string Name { get; set; }
            public DateTime Time { get; set; }
        }

        [Fact]
        public void Json_ToJsonAndToObject_RoundTrip()
        {
            var sample = new Sample { Name = "学费", Time = new DateTime(2026, 9, 1, 8, 30, 0) };

            string json = sample.ToJson();

            // Chinese stays unescaped and the DateTime is written as yyyy-MM-dd HH:mm:ss with no T
            // or offset, so 8:30 on 1 September 2026 becomes 2026-09-01 08:30:00.
            Assert.Equal("{\"Name\":\"学费\",\"Time\":\"2026-09-01 08:30:00\"}", json);
            Assert.Equal(sample.Time, json.ToObject<Sample>().Time);
            // The reply's lower-case status key must still fill the Status property.
            Assert.Equal(1, "{\"status\":1,\"message\":\"ok\"}".ToObject<Json_ResposeResultBase>().Status);
        }

        [Fact]
        public void SerializeHelper_ReadsLoginReplyAndWritesItBack()
        {
            // The list holds one empty object, which must still come back as a single element.
            string reply = "{\"status\":1,\"message\":\"成功\",\"result\":{\"userId\":\"u1\",\"schoolName\":\"一中\",\"userNum\":\"1001\",\"xfThirdChargeAssisPlusVOS\":[{}]}}";

            var login = reply.JsonDeserialize<Json_Login>();

            Assert.Equal(1, login.status);
            Assert.Equal("u1", login.result.userId);
            Assert.Equal("一中", login.result.schoolName);
            Assert.Single(login.result.xfThirdChargeAssisPlusVOS);
            Assert.Equal("u1", login.JsonSerialize().JsonDeserialize<Json_Login>().result.userId);
            // Text that is not JSON yields null rather than an exception.
            Assert.Null("not json".JsonDeserialize<Json_Login>());
        }

        [Fact]
        public void XMLDataHelper_SavesAndLoadsObject()
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            var sample = new Sample { Name = "配置", Time = new DateTime(2026, 1, 2) };

            XMLDataHelper.SaveConfig<Sample>(file, sample);
            var loaded = XMLDataHelper.LoadXmlFile<Sample>(file);
            File.Delete(file);

            Assert.Equal("配置", loaded.Name);
            Assert.Equal(sample.Time, loaded.Time);
            // Once the file is deleted, loading it returns null instead of throwing.
            Assert.Null(XMLDataHelper.LoadXmlFile<Sample>(file));
        }
    }
}
