// Stand-in for the Unity engine's WWW: an HTTP request that runs while the game goes on with its
// frames, polled through isDone.
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		private static readonly HttpClient client = new HttpClient();

		private readonly Task task;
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
			task = Send(request);
		}

		private async Task Send(HttpRequestMessage request)
		{
			try
			{
				HttpResponseMessage response = await client.SendAsync(request);
				responseText = await response.Content.ReadAsStringAsync();
				if (!response.IsSuccessStatusCode)
				{
					responseError = string.Format("{0} {1}", (int)response.StatusCode, response.ReasonPhrase);
				}
			}
			catch (HttpRequestException e)
			{
				responseError = e.Message;
			}
		}

		public bool isDone
		{
			get { return task.IsCompleted; }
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
