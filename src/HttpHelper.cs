using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace MouseComboDevice360King
{
    /// <summary>
    /// HTTP请求(走系统默认代理)，失败返回空字符串
    /// </summary>
    public class HttpHelper
    {
        /// <summary>
        /// 字典转成表单格式 a=1&amp;b=2 (UTF-8编码)
        /// </summary>
        /// <param name="parameters"></param>
        /// <returns></returns>
        public static string ToFormUrlEncodedString(Dictionary<string, string> parameters)
        {
            return string.Join("&", parameters.Select(h => Uri.EscapeDataString(h.Key) + "=" + Uri.EscapeDataString(h.Value ?? string.Empty)));
        }

        /// <summary>
        /// POST表单
        /// </summary>
        /// <param name="url">地址</param>
        /// <param name="body">ToFormUrlEncodedString的结果</param>
        /// <param name="encoding">返回内容的编码，null为UTF-8</param>
        /// <returns>返回内容，失败返回空字符串</returns>
        public static string PostFormUrlEncoded(string url, string body, Encoding encoding = null)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "POST";
                request.Timeout = 15000;
                request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                byte[] data = Encoding.UTF8.GetBytes(body ?? string.Empty);
                request.ContentLength = data.Length;
                using (Stream stream = request.GetRequestStream())
                {
                    stream.Write(data, 0, data.Length);
                }
                return ReadResponse(request, encoding);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// GET请求
        /// </summary>
        /// <param name="url"></param>
        /// <returns>返回内容，失败返回空字符串</returns>
        public static string Get(string url)
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.Timeout = 15000;
                return ReadResponse(request, null);
            }
            catch
            {
                return string.Empty;
            }
        }

        static string ReadResponse(HttpWebRequest request, Encoding encoding)
        {
            using (WebResponse response = request.GetResponse())
            using (StreamReader reader = new StreamReader(response.GetResponseStream(), encoding ?? Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
