/*
 * Builds the server URLs that the updater calls: one queries version information for a product and
 * its dependency, and one downloads a stored file by its id.
 */
namespace UpdateDetection.Common
{
    class UrlHelper
    {
        public static string GetUpdateInfoUrl(string address, string productCode, string proVersionCode,
            string dependProductCode, string dependProVersionCode,string localDependProVersionCode)
        {
            // The format inserts "/" after address, so address should be a base URL without a
            // trailing slash.
            return string.Format("{0}/openservices/productversion/findProVersionCodeNew?productCode={1}&proVersionCode={2}&dependProductCode={3}&dependProVersionCode={4}&dependProVersionCodeLocal={5}" , address, productCode, proVersionCode
                , dependProductCode, dependProVersionCode, localDependProVersionCode);
        }

        public static string GetDownloadFileUrl(string address, string fileId)
        {
            return string.Format("{0}/file/download.htm?fastDFSId={1}", address, fileId);
        }
    }
}
