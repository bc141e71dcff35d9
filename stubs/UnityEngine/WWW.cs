// Stand-in for the Unity engine's WWW: an HTTP request that runs on a thread-pool thread while the
// game goes on with its frames, polled through isDone.
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Threading;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();

		private volatile bool done;
		private string responseText;
		private string responseError;

		/// <summary>
		/// Posts the data with the given headers.
		/// </summary>
		public WWW(string url, byte[] postData, Dictionary<string, string> headers)
		{
			HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, url);
			request.Content = new ByteArrayContent(postData);
			foreach (KeyValuePair<string, string> header in headers)
			{
				request.Headers.TryAddWithoutValidation(header.Key, header.Value);
			}
			ThreadPool.QueueUserWorkItem(delegate(object state) { Send(request); });
		}

		private void Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = client.Send(request);
				using (StreamReader reader = new StreamReader(response.Content.ReadAsStream()))
				{
					responseText = reader.ReadToEnd();
				}
				if (!response.IsSuccessStatusCode)
				{
					responseError = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
				}
			}
			catch (HttpRequestException e)
			{
				responseError = e.Message;
			}
			done = true;
		}

		public bool isDone
		{
			get { return done; }
		}

		public string text
		{
			get { return responseText; }
		}

		/// <summary>
		/// Null when the request succeeded.
		/// </summary>
		public string error
		{
			get { return responseError; }
		}
	}
}
