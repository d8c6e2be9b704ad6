// Stand-in for the Unity engine: web requests (WWW, WWWForm, Ping). They never reach the address that the
// code names: they go to the host (and port) that EngineHost.SetWebServer gives, 127.0.0.1 by default, and
// fail plainly when nothing answers there. A request is answered within the frame that first asks about it.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    internal static class WebServer
    {
        internal static string Host = "127.0.0.1";
        internal static int Port;

        private static readonly HttpClient _client = new HttpClient(new SocketsHttpHandler { UseProxy = false })
        {
            Timeout = TimeSpan.FromSeconds(10)
        };

        internal static void Reset()
        {
            Host = "127.0.0.1";
            Port = 0;
        }

        // The address the request really goes to: the same scheme, path and query, on the set host.
        internal static Uri Redirect(Uri uri)
        {
            UriBuilder builder = new UriBuilder(uri);
            builder.Host = Host;
            if (Port > 0)
            {
                builder.Port = Port;
            }
            return builder.Uri;
        }

        internal static Task<HttpResponseMessage> Get(string url)
        {
            return _client.GetAsync(Redirect(new Uri(url, UriKind.Absolute)));
        }
    }

    public sealed class WWWForm
    {
        internal readonly Dictionary<string, string> _fields = new Dictionary<string, string>();
        internal readonly Dictionary<string, byte[]> _files = new Dictionary<string, byte[]>();

        /// <summary>
        /// A repeated field name replaces the earlier value in this stub, while Unity's WWWForm
        /// keeps both fields.
        /// </summary>
        public void AddField(string fieldName, string value)
        {
            _fields[fieldName] = value;
        }

        /// <summary>
        /// The file name is ignored in this stub, while Unity sends it with the data in the
        /// multipart body.
        /// </summary>
        public void AddBinaryData(string fieldName, byte[] contents, string fileName)
        {
            _files[fieldName] = contents;
        }
    }

    public class WWW : CustomYieldInstruction
    {
        private readonly Task<HttpResponseMessage> _request;
        private bool _finished;
        private string _error;
        private byte[] _bytes = new byte[0];

        public WWW(string url)
        {
            try
            {
                _request = WebServer.Get(url);
            }
            catch (Exception e)
            {
                Finish(e.Message);
            }
        }

        /// <summary>
        /// Reading this blocks until the answer has arrived, while Unity's isDone returns at once.
        /// </summary>
        public bool isDone
        {
            get
            {
                Wait();
                return _finished;
            }
        }

        public string error
        {
            get
            {
                Wait();
                return _error;
            }
        }

        private byte[] bytes
        {
            get
            {
                Wait();
                return _bytes;
            }
        }

        // The answer read as UTF-8 text.
        public string text
        {
            get { return System.Text.Encoding.UTF8.GetString(bytes); }
        }

        // The answer read as an image.
        public Texture2D texture
        {
            get
            {
                Texture2D image = new Texture2D(2, 2);
                image.LoadImage(bytes);
                return image;
            }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        private void Wait()
        {
            if (_finished)
            {
                return;
            }
            try
            {
                HttpResponseMessage response = _request.GetAwaiter().GetResult();
                _bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                Finish(response.IsSuccessStatusCode ? null : (int)response.StatusCode + " " + response.ReasonPhrase);
            }
            catch (Exception e)
            {
                Finish(e.GetBaseException().Message);
            }
        }

        private void Finish(string error)
        {
            _error = error;
            _finished = true;
        }
    }

    public sealed class Ping
    {
        private readonly Task<System.Net.NetworkInformation.PingReply> _reply;

        public Ping(string address)
        {
            // The given address is ignored: the ping goes to WebServer.Host with a one-second
            // timeout, while Unity pings the address it is given.
            _reply = new System.Net.NetworkInformation.Ping().SendPingAsync(WebServer.Host, 1000);
        }

        public bool isDone
        {
            get
            {
                return _reply.IsCompleted && !_reply.IsFaulted
                    && _reply.Result.Status == System.Net.NetworkInformation.IPStatus.Success;
            }
        }
    }
}
