// Stand-in for Unity's UnityWebRequest and its download handler: real HTTP (and file://) on a background task.
using System;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    /// <summary>
    /// The GET runs as a task whose continuation first fills the download data and then sets the
    /// volatile reply that isDone, error and result read.
    /// </summary>
    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        volatile WebReply reply;
        bool sent;

        readonly string url;
        public DownloadHandler downloadHandler { get; } = new DownloadHandlerBuffer();

        UnityWebRequest(string url) { this.url = url; }

        public static UnityWebRequest Get(string url) => new UnityWebRequest(url);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Unity throws when a request is sent a second time; here a repeated call just returns
            // another operation over the same request.
            if (!sent)
            {
                sent = true;
                WebTransport.Send("GET", url, null, null, cancel.Token).ContinueWith(t =>
                {
                    downloadHandler.data = t.Result.bytes;
                    reply = t.Result;
                }, TaskContinuationOptions.ExecuteSynchronously);
            }
            return new UnityWebRequestAsyncOperation(this);
        }

        public bool isDone => reply != null;
        public string error => reply?.error == null ? null : reply.code >= 400 ? "HTTP/1.1 " + reply.error : reply.error;
        public Result result => reply == null ? Result.InProgress : reply.error == null ? Result.Success : reply.code >= 400 ? Result.ProtocolError : Result.ConnectionError;

        public void Dispose() => cancel.Cancel();
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        readonly UnityWebRequest request;
        internal UnityWebRequestAsyncOperation(UnityWebRequest request) { this.request = request; }
        public override bool isDone => request.isDone;
    }

    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }
}
