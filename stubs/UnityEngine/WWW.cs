// Stand-in for Unity's WWW and WWWForm: a real HTTP GET (or form POST) through HttpClient.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWWForm
	{
	}

	// The request starts in the constructor. The first look at isDone, text, error or keepWaiting
	// waits for the reply, so a run does not depend on network timing: a coroutine that yields a
	// WWW always resumes with it done.
	public class WWW : CustomYieldInstruction
	{
		private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		private readonly Task request;
		private byte[] m_Bytes;
		private string m_Error;

		public WWW(string url) : this(url, null)
		{
		}

		// A form (even an empty one) makes the request a POST.
		public WWW(string url, WWWForm form)
		{
			this.url = url;
			request = Task.Run(() => Fetch(form));
		}

		public string url { get; private set; }

		public bool isDone
		{
			get
			{
				request.Wait();
				return true;
			}
		}

		public float progress
		{
			get { return request.IsCompleted ? 1f : 0f; }
		}

		// Null on success; the status ("404 Not Found") or the exception message on failure.
		public string error
		{
			get
			{
				request.Wait();
				return m_Error;
			}
		}

		public string text
		{
			get
			{
				request.Wait();
				return m_Bytes == null ? "" : Encoding.UTF8.GetString(m_Bytes);
			}
		}

		public override bool keepWaiting
		{
			get { return !isDone; }
		}

		private async Task Fetch(WWWForm form)
		{
			try
			{
				using (HttpResponseMessage response = form == null ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(new Dictionary<string, string>())))
				{
					m_Bytes = await response.Content.ReadAsByteArrayAsync();
					if (!response.IsSuccessStatusCode)
					{
						m_Error = (int)response.StatusCode + " " + response.ReasonPhrase;
					}
				}
			}
			catch (Exception e)
			{
				m_Error = e.Message;
			}
		}
	}
}
