/*
 * On each call, this decoder posts a fixed text body, marked as JSON, to a configured HTTP
 * endpoint and reads the reply; it does not read the incoming session or content. Any failure is
 * logged and swallowed, so the caller never sees an exception.
 */
using CalraNor.Common;
using CalraNor.Common.Log;
using CalraNor.FrameDecoder;
using CalraNor.FrameServer;
using System;
using System.IO;
using System.Net;
using System.Text;

// Http协议解释器
namespace NorraNor.FrameDecoder.Decoders
{
    public class AccessWebServiceDecoder : IDecoder
    {
        public const string NAME = "AccessWebService";

        /// <summary>
        /// appSettings 中目标地址的配置名，未配置时使用 DEFAULT_URL
        /// </summary>
        public const string URL_KEY = "AccessWebServiceUrl";
        /// <summary>
        /// Fallback endpoint, used when the URL_KEY lookup returns null.
        /// </summary>
        public const string DEFAULT_URL = "http://192.168.0.105:8680/";

        public string GetName()
        {
            return NAME;
        }

        public void DoDecode(FrameAppSession session, object contentObj)
        {
            try
            {
                string url = ConfigHelper.GetConfigString(URL_KEY) ?? DEFAULT_URL;
                string type = "application/json";
                string param = "{\"name\"=\"hello\",\"id\"=\"10\",\"phone\"=\"123456789101\"}";

                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);

                request.ContentType = type;
                request.Method = "POST";
                // Timeout is in milliseconds and bounds both GetRequestStream and GetResponse. A
                // 5-second stall raises a WebException, which the catch below handles.
                request.Timeout = 5000;

                byte[] payload = Encoding.UTF8.GetBytes(param);
                // ContentLength is the UTF-8 byte count, not the string length, and it must be set
                // before the request stream is opened.
                request.ContentLength = payload.Length;
                request.GetRequestStream().Write(payload, 0, payload.Length);

                // GetResponse also throws WebException for non-success HTTP status codes, so only
                // successful replies reach ReadToEnd.
                HttpWebResponse response = (HttpWebResponse)request.GetResponse();
                StreamReader streamReader = new StreamReader(response.GetResponseStream());
                string result = streamReader.ReadToEnd();

                response.Close();
                streamReader.Close();
                request.Abort();

                response.Close();
            }
            catch (Exception exc)
            {
                // The logger gets null as its source tag, whereas the other decoders pass NAME.
                Logger.LogError(null, "【Http Request】： Catch an exception : " + exc.Message);
            }
        }

    }
}
