using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;

namespace UnityNetwork {
    /// <summary>
    /// HTTP transport of the /msg channel. Keeps the session cookie the login reply sets, and
    /// SelfCookie["Cookie"] holds it as "name=value" for URLs that carry it in the query.
    /// </summary>
    public static class HttpClient {
        private static CookieContainer cookies = new CookieContainer();
        private static System.Net.Http.HttpClient http = new System.Net.Http.HttpClient(new HttpClientHandler { CookieContainer = cookies });
        public static IDictionary<string, string> SelfCookie = new Dictionary<string, string>();

        public static bool HaveCookie { get { return SelfCookie.ContainsKey("Cookie"); } }

        /// <summary>
        /// POSTs a urlencoded form and returns the body; throws on a transport error or a status
        /// other than 2xx.
        /// </summary>
        public static byte[] Post(string url, string form) {
            HttpResponseMessage resp = http.PostAsync(url, new StringContent(form, Encoding.UTF8, "application/x-www-form-urlencoded")).Result;
            resp.EnsureSuccessStatusCode();
            string cookie = cookies.GetCookieHeader(new Uri(url));
            if (cookie.Length > 0) {
                lock (SelfCookie) {
                    SelfCookie["Cookie"] = cookie;
                }
            }
            return resp.Content.ReadAsByteArrayAsync().Result;
        }
    }
}
