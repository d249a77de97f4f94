/*
 * Sends POST requests as a URL-encoded form or as a JSON string, and downloads files. Both POST
 * methods only build the body text and hand it to the shared Post helper. Post encodes the body
 * with requestEncoding, sets a content type carrying that encoding's charset, applies the timeout,
 * the optional user agent and the cookies, writes the body and returns the response. A 4xx or 5xx
 * reply comes back as a normal return value, so callers must check StatusCode, and the caller owns
 * the returned response.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;

namespace poscashier
{
    /// <summary>
    /// HTTP 请求：表单或 JSON 的 POST，文件下载
    /// </summary>
    public class HttpWebResponseUtility
    {
        /// <summary>
        /// 以表单（application/x-www-form-urlencoded）POST 参数
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="parameters">参数，可为 null</param>
        /// <param name="timeout">超时（毫秒）</param>
        /// <param name="userAgent">可为 null</param>
        /// <param name="requestEncoding">请求的编码</param>
        /// <param name="cookies">可为 null</param>
        public static HttpWebResponse CreatePostHttpResponse(string url, IDictionary<string, string> parameters, int timeout, string userAgent, Encoding requestEncoding, CookieCollection cookies)
        {
            // With null parameters the body stays empty, so Post still sends a request whose
            // Content-Length is 0.
            string body = "";
            if (parameters != null)
            {
                // Only the values are URL-encoded, with requestEncoding; keys go in as given.
                // Example: {a: "x y", b: "1"} gives "a=x+y&b=1".
                body = string.Join("&", parameters.Select(p => p.Key + "=" + HttpUtility.UrlEncode(p.Value, requestEncoding)));
            }
            return Post(url, "application/x-www-form-urlencoded", body, timeout, userAgent, requestEncoding, cookies);
        }

        /// <summary>
        /// 以 JSON（application/json）POST
        /// </summary>
        public static HttpWebResponse CreatePostHttpResponseByJson(string url, string json, int timeout, string userAgent, Encoding requestEncoding, CookieCollection cookies = null)
        {
            return Post(url, "application/json", json, timeout, userAgent, requestEncoding, cookies);
        }

        private static HttpWebResponse Post(string url, string contentType, string body, int timeout, string userAgent, Encoding requestEncoding, CookieCollection cookies)
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            request.Method = "POST";
            // The charset comes from the same Encoding that turns the body into bytes, so
            // Encoding.UTF8 gives "application/json;charset=utf-8" and the server decodes what was
            // actually sent.
            request.ContentType = contentType + ";charset=" + requestEncoding.WebName;
            request.Timeout = timeout;
            if (userAgent != null)
            {
                request.UserAgent = userAgent;
            }
            if (cookies != null)
            {
                request.CookieContainer = new CookieContainer();
                request.CookieContainer.Add(cookies);
            }
            // ContentLength is the encoded byte count, not the character count, since a Chinese
            // character takes three bytes in UTF-8. It has to be set before GetRequestStream opens
            // the request.
            byte[] data = requestEncoding.GetBytes(body ?? "");
            request.ContentLength = data.Length;
            // A failure to connect is thrown here as a WebException, outside the try below, so it
            // always reaches the caller.
            using (Stream stream = request.GetRequestStream())
            {
                stream.Write(data, 0, data.Length);
            }
            try
            {
                return (HttpWebResponse)request.GetResponse();
            }
            catch (WebException ex)
            {
                // 服务器的错误应答（4xx/5xx）也返回，由调用方看 StatusCode；连不上时没有应答，仍抛出
                if (ex.Response == null)
                    throw;
                return (HttpWebResponse)ex.Response;
            }
        }

        /// <summary>
        /// 下载文件保存到 fileName
        /// </summary>
        public void DownloadFile(string url, string fileName)
        {
            // The client is disposed even when the download throws.
            using (WebClient client = new WebClient())
            {
                client.DownloadFile(url, fileName);
            }
        }
    }
}
