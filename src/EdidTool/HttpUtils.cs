/*
 * Static helpers that each send one HTTP request with HttpWebRequest and return the response body,
 * or null when anything fails. Each builds the request, writes the encoded body and then reads the
 * reply. Most log failures through LogHelper.Instance and swallow them, while SendRequestPostData
 * also reports status text and code through ref parameters and returns error-response bodies.
 * Several change process-wide ServicePointManager settings (connection limit, certificate
 * callback, security protocol, Expect100Continue), which then apply to every later request in the
 * process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;

namespace EdidTool
{
    class HttpUtils
    {
        /// <summary>
        /// Returns the body only for status 200; any other status that does not throw, and every
        /// exception, gives null, so callers cannot tell the causes apart.
        /// </summary>
        public static string postXMLData(string destinationUrl, string requestXml)
        {
            try
            {
                // 创建一个HTTP请求
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(destinationUrl);

                // 将请求xml数据字符串转换成byte流
                byte[] bs = Encoding.UTF8.GetBytes(requestXml);

                // 设置request的属性
                request.ContentType = "text/xml; encoding='utf-8'";
                request.ContentLength = bs.Length;
                request.Method = "POST";

                // 往服务器写入数据
                Stream newStream = request.GetRequestStream();
                newStream.Write(bs, 0, bs.Length);
                newStream.Close();

                // 获取服务器返回数据
                using HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                // GetResponse throws for 4xx and 5xx, so those land in the catch; this check only
                // filters out other non-error statuses.
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    using StreamReader myreader = new StreamReader(response.GetResponseStream());
                    string responseText = myreader.ReadToEnd();
                    return responseText;
                }
                return null;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("post xml异常：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// 发送Post请求，在调用的方法中传入{"",""}格式的SendData
        /// </summary>
        /// <param name="Url">URL地址</param>
        /// <param name="SendData">发送的内容，传入{"",""}格式</param>
        /// <param name="ContentType">ContentType头部信息</param>
        /// <param name="timeout">请求超时时间</param>
        /// <param name="headers">头部标签，传入{"",""}格式对象</param>
        /// <param name="Status">中间状态，传入status对象</param>
        /// <returns></returns>
        public static string SendRequestPostData(string Url, string SendData, string ContentType, int timeout, Dictionary<string, string> headers, ref string Status, ref int StatusCode)
        {
            // Status starts as OK and is overwritten only on failure; StatusCode is left untouched
            // unless a response arrives, even an error one.
            Status = "OK";
            GC.Collect();

            // These are static settings: the connection limit and, for https, the certificate
            // callback replace any earlier values for the whole process, not just this request.
            System.Net.ServicePointManager.DefaultConnectionLimit = 200;
            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))//判断是否https请求
            {
                ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);
            }

            HttpWebRequest post_request = (HttpWebRequest)WebRequest.Create(Url);
            post_request.Method = "POST";
            // A timeout of 0 keeps the HttpWebRequest default of 100 seconds rather than meaning
            // no limit.
            if (timeout != 0)
            {
                post_request.Timeout = timeout;
            }

            // A fresh, empty cookie container is used per call, so no cookies carry over between
            // requests.
            CookieContainer cookieContainer = new CookieContainer();
            post_request.CookieContainer = cookieContainer;

            post_request.AllowAutoRedirect = true;

            // A null content type falls back to text/html.
            post_request.ContentType = ContentType == null ? "text/html" : ContentType;



            if (headers != null)
            {
                foreach (string key in headers.Keys)
                {
                    post_request.Headers.Add(key, headers[key]);
                }
            }

            // ContentLength is the UTF-8 byte count, matching the payload written below; for
            // example, a 3-character Chinese string gives 9 bytes.
            byte[] payload = System.Text.Encoding.UTF8.GetBytes(SendData);
            post_request.ContentLength = payload.Length;

            if (Url.StartsWith("https", StringComparison.OrdinalIgnoreCase))//判断是否https请求
            {
                // This is set before GetRequestStream opens the connection, so it takes effect for
                // this request.
                System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.SystemDefault;
            }
            Stream post_stream = null;

            // If connecting or sending fails, the method returns null at once with Status holding
            // the exception message, and StatusCode keeps its incoming value.
            try
            {
                post_stream = post_request.GetRequestStream();
            }
            catch (Exception e0)
            {
                Status = e0.Message;
                LogHelper.Instance.Write("SendRequestPostData方法出错[0]:" + e0.Message + "\r\n" + e0.StackTrace);
                post_stream = null;
                post_request.Abort();
                return null;
            }

            post_stream.Write(payload, 0, payload.Length);
            post_stream.Close();

            // Get response  
            HttpWebResponse post_response = null;
            string result = null;

            try
            {
                post_response = (HttpWebResponse)post_request.GetResponse();
            }
            catch (WebException e1)
            {
                Status = e1.Status.ToString();
                LogHelper.Instance.Write("SendRequestPostData方法出错[1]:" + e1.Message + "\r\n" + e1.StackTrace);
                post_response = e1.Response as HttpWebResponse;
            }
            finally
            {
                // Runs on success and after a WebException; other exception types from GetResponse
                // pass through here with a null response and then propagate to the caller.
                if (post_response == null)
                {
                    result = null;
                }
                else
                {
                    StatusCode = (int)post_response.StatusCode;
                    StreamReader loResponseStream = new StreamReader(post_response.GetResponseStream());
                    result = loResponseStream.ReadToEnd();
                    post_request.Abort();//停止维持这个对象，不然会引起对象还在被用，不能删除对象              
                    post_response.Close();
                    loResponseStream.Close();
                }
            }

            return result;
        }

        /// <summary>
        /// Accepts a certificate only when the platform reported no policy errors, the same outcome
        /// as having no callback at all.
        /// </summary>
        private static bool CheckValidationResult(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            return sslPolicyErrors == SslPolicyErrors.None;
        }
        /// <summary>
        /// Posts a string as text/json and returns the reply decoded as UTF-8, or logs and returns
        /// null on any failure, including error statuses, which GetResponse raises as WebException.
        /// </summary>
        public static string HttpPost(string url, string postDataStr, int timeout)
        {
            WebRequest request = WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "text/json";

            byte[] postData = Encoding.UTF8.GetBytes(postDataStr);
            request.ContentLength = Encoding.UTF8.GetByteCount(postDataStr);
            try
            {
                using (Stream myRequestStream = request.GetRequestStream())
                    myRequestStream.Write(postData, 0, postData.Length);
                using Stream myResponseStream = request.GetResponse().GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string retString = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();
                return retString;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("Http post异常：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Binary variant: posts raw bytes as text/plain with keep-alive off and returns the full
        /// reply as a byte array, or null after logging any failure.
        /// </summary>
        public static byte[] HttpPost(string url, byte[] postData, int timeout)
        {
            byte[] ret = null;
            // Process-wide setting: requests no longer wait for a 100-Continue reply before
            // sending the body.
            ServicePointManager.Expect100Continue = false;
            WebRequest request = WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "text/plain; charset=utf-8";
            ((HttpWebRequest)request).KeepAlive = false;
            request.ContentLength = postData.Length;
            try
            {
                using (Stream myRequestStream = request.GetRequestStream())
                    myRequestStream.Write(postData, 0, postData.Length);
                using Stream myResponseStream = request.GetResponse().GetResponseStream();
                using (MemoryStream memStream = new MemoryStream())
                {
                    var bRead = -1;
                    // ReadByte returns -1 only at end of stream, so the loop copies every byte of
                    // the reply into memStream.
                    while ((bRead = myResponseStream.ReadByte()) != -1)
                    {
                        memStream.WriteByte((Byte)bRead);
                    }
                    ret = memStream.ToArray();
                }

                myResponseStream.Close();
                return ret;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("Http post异常：" + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Same as the string HttpPost, except it first installs CheckValidationResult as the
        /// process-wide certificate callback.
        /// </summary>
        public static string HttpsPost(string url, string postDataStr, int timeout)
        {
            ServicePointManager.ServerCertificateValidationCallback = new RemoteCertificateValidationCallback(CheckValidationResult);

            WebRequest request = WebRequest.Create(url);
            request.Method = "POST";
            request.Timeout = timeout;
            request.ContentType = "text/json";

            byte[] postData = Encoding.UTF8.GetBytes(postDataStr);
            byte[] tt = Encoding.Default.GetBytes(postDataStr);
            request.ContentLength = Encoding.UTF8.GetByteCount(postDataStr);
            try
            {
                using (Stream myRequestStream = request.GetRequestStream())
                    myRequestStream.Write(postData, 0, postData.Length);
                using Stream myResponseStream = request.GetResponse().GetResponseStream();
                StreamReader myStreanReader = new StreamReader(myResponseStream, Encoding.GetEncoding("utf-8"));
                string retString = myStreanReader.ReadToEnd();
                myStreanReader.Close();
                myResponseStream.Close();
                return retString;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("Http post异常：" + ex.Message);
                return null;
            }
        }

        public static string HttpGet(string Url, string postDataStr, int timeout)
        {
            // The query string is appended after a ? only when postDataStr is non-empty: base with
            // a=1 becomes base?a=1, and with an empty string it stays base. A null postDataStr is
            // not equal to the empty string, so it yields base?.
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(Url + (postDataStr == "" ? "" : "?") + postDataStr);
            request.Method = "GET";
            request.Timeout = timeout;
            request.ContentType = "text/html;charset=UTF-8";

            // Error statuses throw WebException and end in the catch, so only a successful reply
            // body is ever returned.
            try
            {
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                Stream myResponseStream = response.GetResponseStream();
                StreamReader myStreamReader = new StreamReader(myResponseStream, Encoding.UTF8);
                string retString = myStreamReader.ReadToEnd();
                myStreamReader.Close();
                myResponseStream.Close();

                return retString;
            }
            catch (Exception ex)
            {
                LogHelper.Instance.Write("Http get异常：" + ex.Message);
                return null;
            }
        }
    }
}
