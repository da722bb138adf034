// Stand-in for Unity's WWW and WWWForm (the engine is not here): real HTTP through HttpClient on a background task.
// A coroutine that yields a WWW waits until isDone; then error (null on success), text and bytes are read.
// The host's frames take no real time, a Unity frame does: isDone waits up to one frame (Time.deltaTime) for the request.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW : IDisposable
	{
		static readonly HttpClient client = new HttpClient();

		public readonly string url;
		readonly CancellationTokenSource cancel = new CancellationTokenSource();
		volatile bool sent;
		readonly Task sending;
		string errorText;
		byte[] data = new byte[0];

		public WWW(string url) : this(url, null) { }

		public WWW(string url, WWWForm form)
		{
			this.url = url;
			var request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
			if (form != null) request.Content = form.Content();
			sending = Task.Run(() => Send(request));
		}

		async Task Send(HttpRequestMessage request)
		{
			try
			{
				using (HttpResponseMessage response = await client.SendAsync(request, cancel.Token))
				{
					sent = true;
					data = await response.Content.ReadAsByteArrayAsync(cancel.Token);
					if (!response.IsSuccessStatusCode) errorText = (int)response.StatusCode + " " + response.ReasonPhrase;
				}
			}
			catch (Exception e) { errorText = e.Message; }
		}

		// Send catches every error, so the task always completes normally.
		public bool isDone => sending.IsCompleted || sending.Wait(TimeSpan.FromSeconds(Time.deltaTime));
		public string error => sending.IsCompleted ? errorText : null;
		public byte[] bytes => sending.IsCompleted ? data : new byte[0];
		public string text => sending.IsCompleted ? Encoding.UTF8.GetString(data) : "";
		public float uploadProgress => sent ? 1f : 0f;

		// Aborts a request still running; its task ends with an error.
		public void Dispose() { cancel.Cancel(); }
	}

	public class WWWForm
	{
		readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		readonly List<(string field, byte[] data, string fileName, string mime)> files = new List<(string, byte[], string, string)>();

		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }

		public void AddBinaryData(string fieldName, byte[] contents, string fileName = null, string mimeType = null)
		{
			files.Add((fieldName, contents, fileName ?? "file.dat", mimeType ?? "application/octet-stream"));
		}

		// As Unity does: url-encoded when the form holds only text fields, multipart once it carries binary data.
		internal HttpContent Content()
		{
			if (files.Count == 0) return new FormUrlEncodedContent(fields);
			var multipart = new MultipartFormDataContent();
			foreach (var f in fields) multipart.Add(new StringContent(f.Value, Encoding.UTF8), f.Key);
			foreach (var f in files)
			{
				var part = new ByteArrayContent(f.data);
				part.Headers.ContentType = MediaTypeHeaderValue.Parse(f.mime);
				multipart.Add(part, f.field, f.fileName);
			}
			return multipart;
		}
	}
}
