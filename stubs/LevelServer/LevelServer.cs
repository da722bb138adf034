// Stand-in for the game's level-sharing web server, run in-process on localhost: POST uploader_simple.php stores the
// multipart part "file" under levels/<its file name>; GET levels/<name>.txt serves a stored level (404 when missing).
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

public static class LevelServer
{
	static HttpListener listener;
	static string baseUrl;

	// The storage folder (a temp folder made by Start, deleted when the process ends); levels are kept in its "levels" subfolder.
	public static string Folder { get; private set; }

	// Starts serving on a free port and returns the base URL, "http://localhost:PORT/".
	public static string Start()
	{
		if (listener != null) return baseUrl;
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		Folder = Path.Combine(Path.GetTempPath(), "levelserver-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Path.Combine(Folder, "levels"));
		string folder = Folder;
		AppDomain.CurrentDomain.ProcessExit += (s, e) => { try { Directory.Delete(folder, true); } catch (Exception) { } };
		baseUrl = "http://localhost:" + port + "/";
		listener = new HttpListener();
		listener.Prefixes.Add(baseUrl);
		listener.Start();
		HttpListener running = listener;
		Task.Run(() => Serve(running));
		return baseUrl;
	}

	static async Task Serve(HttpListener l)
	{
		while (l.IsListening)
		{
			HttpListenerContext context;
			try { context = await l.GetContextAsync(); }
			catch (Exception) { return; }
			try { Handle(context.Request, context.Response); }
			catch (Exception e) { Reply(context.Response, 500, e.Message); }
			finally { context.Response.Close(); }
		}
	}

	static void Handle(HttpListenerRequest request, HttpListenerResponse response)
	{
		string path = request.Url.AbsolutePath.TrimStart('/');
		if (request.HttpMethod == "POST" && path == "uploader_simple.php")
		{
			byte[] body;
			using (var memory = new MemoryStream()) { request.InputStream.CopyTo(memory); body = memory.ToArray(); }
			string boundary = MediaTypeHeaderValue.Parse(request.ContentType).Parameters.First(p => p.Name == "boundary").Value.Trim('"');
			string fileName = SaveFilePart(body, boundary);
			if (fileName == null) Reply(response, 400, "no file");
			else Reply(response, 200, "The file " + fileName + " has been uploaded");
		}
		else if (request.HttpMethod == "GET" && path.StartsWith("levels/"))
		{
			string file = Path.Combine(Folder, "levels", Path.GetFileName(path));
			if (File.Exists(file)) Reply(response, 200, File.ReadAllBytes(file));
			else Reply(response, 404, "Not Found");
		}
		else Reply(response, 404, "Not Found");
	}

	// Finds the multipart part named "file" that carries a file name, stores its bytes, returns the name (null: none).
	static string SaveFilePart(byte[] body, string boundary)
	{
		byte[] delimiter = Encoding.ASCII.GetBytes("--" + boundary);
		byte[] blankLine = Encoding.ASCII.GetBytes("\r\n\r\n");
		int pos = IndexOf(body, delimiter, 0);
		while (pos >= 0)
		{
			int start = pos + delimiter.Length + 2;
			int next = IndexOf(body, delimiter, start);
			int headerEnd = IndexOf(body, blankLine, start);
			if (next < 0 || headerEnd < 0 || headerEnd > next) return null;
			string headers = Encoding.UTF8.GetString(body, start, headerEnd - start);
			string disposition = headers.Split("\r\n").FirstOrDefault(h => h.StartsWith("Content-Disposition:", StringComparison.OrdinalIgnoreCase));
			if (disposition != null)
			{
				var value = ContentDispositionHeaderValue.Parse(disposition.Substring("Content-Disposition:".Length).Trim());
				string name = value.FileNameStar ?? value.FileName?.Trim('"');
				if (value.Name?.Trim('"') == "file" && !string.IsNullOrEmpty(name))
				{
					int contentStart = headerEnd + blankLine.Length;
					byte[] content = body.Skip(contentStart).Take(next - 2 - contentStart).ToArray();
					name = Path.GetFileName(name);
					File.WriteAllBytes(Path.Combine(Folder, "levels", name), content);
					return name;
				}
			}
			pos = next;
		}
		return null;
	}

	static int IndexOf(byte[] data, byte[] pattern, int from)
	{
		for (int i = Math.Max(from, 0); i <= data.Length - pattern.Length; i++)
		{
			int j = 0;
			while (j < pattern.Length && data[i + j] == pattern[j]) j++;
			if (j == pattern.Length) return i;
		}
		return -1;
	}

	static void Reply(HttpListenerResponse response, int status, string text) { Reply(response, status, Encoding.UTF8.GetBytes(text)); }

	static void Reply(HttpListenerResponse response, int status, byte[] content)
	{
		response.StatusCode = status;
		response.ContentType = "text/plain";
		response.OutputStream.Write(content, 0, content.Length);
	}
}
