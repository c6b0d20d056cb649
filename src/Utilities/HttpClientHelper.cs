/*
 * Wraps one HttpClient, created once in the static constructor, for GET and form-encoded POST
 * calls that return the response body as a string. A failed request or read is logged with its URL
 * and returns an empty string instead of throwing.
 */
using ZaldeTix.GroupTeaching.Manager;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace ZaldeTix.GroupTeaching.Utilities
{
    public class HttpClientHelper
    {
        /// <summary>
        /// All calls share this one instance, so connections can be reused across requests.
        /// </summary>
        private static HttpClient _httpPlatForm;

        static HttpClientHelper()
        {
            _httpPlatForm = new HttpClient();
        }

        public static async Task<string> Get(string url)
        {
            try
            {
                return await (await _httpPlatForm.GetAsync(url)).Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                LoggerManager.LogInstance.Error("Get:网络请求失败:" + url);
                return string.Empty;
            }
        }

        public static async Task<string> Post(string url, FormUrlEncodedContent content)
        {
            try
            {
                return await (await _httpPlatForm.PostAsync(url, content)).Content.ReadAsStringAsync();
            }
            catch (Exception)
            {
                LoggerManager.LogInstance.Error("Post:网络请求失败:" + url);
                return string.Empty;
            }
        }
    }
}
