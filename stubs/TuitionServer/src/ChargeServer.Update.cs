// Stand-in for the school's charging server: the server version, the update information of the
// cloud platform and the download of an update package, built as a zip from the file's entries in
// the data.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Json.Nodes;

namespace TuitionServer
{
    public partial class ChargeServer
    {
        /// <summary>
        /// 云平台返回的更新状态（与客户端的 JsonUpdateStatus 一致）
        /// </summary>
        private enum UpdateStatus { NoRefresh = 0, Error = 1, RedisError = 2, Success = 3, VersionUnExists = 4, VersionHigh = 5 }

        private void MapUpdate()
        {
            // 服务端当前版本：需要已取得的Token
            Map("third/version/getCurrentVersion.htm", (pars, session) =>
                pars.TryGetValue("access_token", out string token) && sessions.ContainsKey(token)
                    ? Reply(1, string.Empty, (string)Data["serverVersion"])
                    : Reply(-10000, "登录参数错误"));

            // 云平台：按产品的版本列表判断当前版本是否需要更新
            Map("openservices/productversion/findProVersionCodeNew", (pars, session) =>
            {
                JsonNode product = Data["products"].AsArray().FirstOrDefault(p => (string)p["productCode"] == pars.GetValueOrDefault("productCode"));
                if (product == null)
                {
                    return Reply((int)UpdateStatus.Error, "产品不存在");
                }
                var versions = product["versions"].AsArray().OrderBy(v => long.Parse((string)v["proVersionCode"])).ToList();
                JsonNode newest = versions.Last();
                long.TryParse(pars.GetValueOrDefault("proVersionCode"), out long current);
                int index = versions.FindIndex(v => long.Parse((string)v["proVersionCode"]) == current);
                if (current > long.Parse((string)newest["proVersionCode"]))
                {
                    return Reply((int)UpdateStatus.VersionHigh, "当前版本高于最新版本", new JsonObject { ["newesProVersionCode"] = (string)newest["proVersionCode"] });
                }
                if (index < 0)
                {
                    return Reply((int)UpdateStatus.VersionUnExists, "当前版本不存在");
                }
                if (newest == versions[index])
                {
                    return Reply((int)UpdateStatus.NoRefresh, "已是最新版本");
                }
                return Reply((int)UpdateStatus.Success, "有新版本", new JsonObject
                {
                    ["isMustUpdate"] = versions.Skip(index + 1).Any(v => (bool?)v["mustUpdate"] == true),
                    ["newesProVersionCode"] = (string)newest["proVersionCode"],
                    ["fileSize"] = BuildFile((string)newest["fileId"]).Length,
                    ["attachmentId"] = (string)newest["fileId"],
                    ["changeNote"] = (string)newest["changeNote"]
                });
            });

            // 下载文件：票据模板取自程序目录，更新包由数据中的文件项生成
            Map("file/download.htm", (pars, session) => Data["templateFiles"]?[pars["fastDFSId"]] is JsonNode name
                ? File.ReadAllBytes(Path.Combine(AppContext.BaseDirectory, (string)name))
                : BuildFile(pars["fastDFSId"]));
        }

        /// <summary>
        /// 由数据中的文件项生成 zip（固定的时间，内容相同则字节相同）
        /// </summary>
        private byte[] BuildFile(string fileId)
        {
            using (var ms = new MemoryStream())
            {
                using (var zip = new ZipArchive(ms, ZipArchiveMode.Create))
                {
                    foreach (var entry in Data["files"][fileId].AsObject())
                    {
                        ZipArchiveEntry item = zip.CreateEntry(entry.Key);
                        item.LastWriteTime = new DateTimeOffset(2026, 1, 1, 0, 0, 0, TimeSpan.Zero);
                        using (var writer = new StreamWriter(item.Open(), new UTF8Encoding(false)))
                        {
                            writer.Write((string)entry.Value);
                        }
                    }
                }
                return ms.ToArray();
            }
        }
    }
}
