/*
 * Sends GET and POST requests to the game server on a thread-pool task through one shared
 * HttpClient, and fills a ResponseData with the status code, body bytes and error text. The
 * finished callback is put on a concurrent queue instead of being invoked on the worker thread.
 * OnUpdate drains that queue, so each callback runs from this object's update.
 */
using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace TaldaRio
{
    /// <summary>
    /// HTTP requests to the game server; the callbacks run on the main thread, from the update
    /// that follows the answer.
    /// </summary>
    public class HTTPClient : PersistentSingleton<HTTPClient, ReuseGameObject>
    {
        /// <summary>
        /// HasError is set both for a non-success status and for an exception; after an exception
        /// StatusCode stays 0 and Bytes stays null.
        /// </summary>
        public class ResponseData
        {
            public int StatusCode;
            public string Error;
            public byte[] Bytes;

            public bool HasError
            {
                get { return Error != null; }
            }

            public string DisplayError
            {
                // StatusCode is 0 only when no answer arrived, so only the message is shown; a 404
                // reads like "Not Found (404)".
                get { return StatusCode > 0 ? string.Format("{0} ({1})", Error, StatusCode) : Error; }
            }

            public string Data
            {
                get { return Bytes == null ? null : Encoding.UTF8.GetString(Bytes); }
            }
        }

        private static readonly HttpClient client = new HttpClient();
        private readonly ConcurrentQueue<Action> answered = new ConcurrentQueue<Action>();

        public void Get(string url, Action<ResponseData> callback)
        {
            Send(new HttpRequestMessage(HttpMethod.Get, url), callback);
        }

        public void Post(string url, string body, Action<ResponseData> callback)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
            request.Content = new StringContent(body, Encoding.UTF8, "application/json");
            Send(request, callback);
        }

        private void Send(HttpRequestMessage request, Action<ResponseData> callback)
        {
            // Task.Run returns at once, so Get and Post never block the caller.
            Task.Run(async () =>
            {
                ResponseData response = new ResponseData();
                try
                {
                    using (HttpResponseMessage answer = await client.SendAsync(request))
                    {
                        response.StatusCode = (int)answer.StatusCode;
                        // The body is read before the status is checked, so Data can be read even
                        // when HasError is true.
                        response.Bytes = await answer.Content.ReadAsByteArrayAsync();
                        if (!answer.IsSuccessStatusCode)
                        {
                            response.Error = answer.ReasonPhrase ?? "HTTP error";
                        }
                    }
                }
                catch (Exception e)
                {
                    response.Error = e.Message;
                }
                // Queued instead of called here, because this line runs on a worker thread.
                answered.Enqueue(() => callback(response));
            });
        }

        protected override void OnUpdate()
        {
            base.OnUpdate();
            Action deliver;
            // Delivers everything queued so far, including answers that arrive while the loop
            // runs.
            while (answered.TryDequeue(out deliver))
            {
                deliver();
            }
        }
    }
}
