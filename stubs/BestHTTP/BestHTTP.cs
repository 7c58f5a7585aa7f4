// Stands in for BestHTTP (HTTPRequest, HTTPResponse, HTTPMethods): real HTTP through HttpClient to hosts mapped by GAME_HOSTS; callbacks run in the frame loop.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;

namespace BestHTTP
{
	public enum HTTPMethods
	{
		Get,
		Post
	}

	/// <summary>Called on the main thread when a request ends; response is null when it could not be made (no network, timeout).</summary>
	public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);

	public sealed class HTTPRequest : IEnumerator
	{
		private readonly List<KeyValuePair<string, string>> m_Fields = new List<KeyValuePair<string, string>>();
		private volatile bool m_Finished;

		public HTTPRequest(Uri uri)
		{
			Uri = uri;
			MethodType = HTTPMethods.Get;
			Timeout = TimeSpan.FromSeconds(60);
		}

		public Uri Uri { get; set; }
		public HTTPMethods MethodType { get; set; }
		public OnRequestFinishedDelegate Callback { get; set; }
		public TimeSpan Timeout { get; set; }

		/// <summary>Adds a form field; the fields go as an application/x-www-form-urlencoded body.</summary>
		public void AddField(string fieldName, string value)
		{
			m_Fields.Add(new KeyValuePair<string, string>(fieldName, value ?? ""));
		}

		public HTTPRequest Send()
		{
			HTTPUpdateRunner.Ensure();
			string url = Uri == null ? null : GameHosts.Map(Uri.AbsoluteUri);
			if (url == null)
			{
				HTTPUpdateRunner.Complete(this, null, string.Format("[BestHTTP] {0} {1}: no connection", MethodType, Uri));
				return this;
			}
			var message = new HttpRequestMessage(ToHttpMethod(MethodType), new Uri(url));
			if (m_Fields.Count > 0 && MethodType != HTTPMethods.Get)
				message.Content = new FormUrlEncodedContent(m_Fields);
			TimeSpan timeout = Timeout > TimeSpan.Zero ? Timeout : TimeSpan.FromSeconds(60);
			Task.Run(() => Run(message, timeout));
			return this;
		}

		private async Task Run(HttpRequestMessage message, TimeSpan timeout)
		{
			HTTPResponse response = null;
			string error = null;
			try
			{
				using (var cts = new CancellationTokenSource(timeout))
				using (HttpResponseMessage reply = await HTTPUpdateRunner.Client.SendAsync(message, cts.Token))
				{
					byte[] data = await reply.Content.ReadAsByteArrayAsync(cts.Token);
					response = new HTTPResponse((int)reply.StatusCode, data);
				}
			}
			catch (Exception e)
			{
				error = string.Format("[BestHTTP] {0} {1}: {2}", MethodType, Uri, e is OperationCanceledException ? "timed out" : e.Message);
			}
			finally
			{
				message.Dispose();
			}
			HTTPUpdateRunner.Complete(this, response, error);
		}

		private static HttpMethod ToHttpMethod(HTTPMethods m)
		{
			return m == HTTPMethods.Post ? HttpMethod.Post : HttpMethod.Get;
		}

		/// <summary>Runs on the main thread, from the runner's Update.</summary>
		internal void Finish(HTTPResponse response)
		{
			m_Finished = true;
			if (Callback != null)
			{
				try
				{
					Callback(this, response);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
		}

		// Yielding the request waits until its callback has run.
		public object Current { get { return null; } }
		public bool MoveNext()
		{
			if (!m_Finished)
				HTTPUpdateRunner.Ensure();
			return !m_Finished;
		}
		public void Reset() { throw new NotSupportedException(); }
	}

	public class HTTPResponse
	{
		private string m_Text;

		internal HTTPResponse(int statusCode, byte[] data)
		{
			StatusCode = statusCode;
			Data = data ?? new byte[0];
		}

		public int StatusCode { get; private set; }
		public bool IsSuccess { get { return StatusCode >= 200 && StatusCode < 300; } }
		public byte[] Data { get; private set; }
		public string DataAsText { get { return m_Text ?? (m_Text = Encoding.UTF8.GetString(Data)); } }
	}

	/// <summary>
	/// Hidden object whose Update hands finished requests to their callbacks on the main thread.
	/// </summary>
	internal sealed class HTTPUpdateRunner : MonoBehaviour
	{
		internal static readonly HttpClient Client = new HttpClient(new SocketsHttpHandler
		{
			UseProxy = false,
			AllowAutoRedirect = false,
			ConnectTimeout = TimeSpan.FromSeconds(20)
		}) { Timeout = System.Threading.Timeout.InfiniteTimeSpan };

		private static readonly ConcurrentQueue<(HTTPRequest request, HTTPResponse response, string error)> s_Done =
			new ConcurrentQueue<(HTTPRequest, HTTPResponse, string)>();
		private static HTTPUpdateRunner s_Runner;

		/// <summary>Creates the runner if there is none or it was destroyed. Main thread only.</summary>
		internal static void Ensure()
		{
			if (s_Runner == null)
			{
				var go = new GameObject("BestHTTP.Runner");
				DontDestroyOnLoad(go);
				s_Runner = go.AddComponent<HTTPUpdateRunner>();
			}
		}

		/// <summary>Any thread: queues a finished request (and the reason it failed, if it did) for the next frame.</summary>
		internal static void Complete(HTTPRequest request, HTTPResponse response, string error)
		{
			s_Done.Enqueue((request, response, error));
		}

		private void Update()
		{
			while (s_Done.TryDequeue(out var done))
			{
				if (done.error != null)
					Debug.Log(done.error);
				done.request.Finish(done.response);
			}
		}
	}
}
