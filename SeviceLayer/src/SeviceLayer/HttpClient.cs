/*
 * The program's small HTTP client for the head office's web API: GetString posts PostingData as a
 * form (application/x-www-form-urlencoded, UTF-8) to the URL, or makes a GET when there is nothing
 * to post, and gives the response text. timeout is in seconds.
 */
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;

namespace SeviceLayer
{
    public class HttpClient
    {
        private readonly string _url;

        public HttpClient(string url)
        {
            _url = url;
        }

        public int timeout { get; set; } = 100;

        public NameValueCollection PostingData { get; } = new NameValueCollection();

        public string GetString()
        {
            var request = (HttpWebRequest)WebRequest.Create(_url);
            request.Timeout = timeout * 1000;
            request.ReadWriteTimeout = timeout * 1000;
            if (PostingData.Count > 0)
            {
                var body = Encoding.UTF8.GetBytes(string.Join("&", PostingData.AllKeys
                    .Select(k => WebUtility.UrlEncode(k) + "=" + WebUtility.UrlEncode(PostingData[k]))));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded; charset=utf-8";
                request.ContentLength = body.Length;
                using (var stream = request.GetRequestStream())
                {
                    stream.Write(body, 0, body.Length);
                }
            }
            using (var response = request.GetResponse())
            using (var reader = new StreamReader(response.GetResponseStream(), Encoding.UTF8))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
