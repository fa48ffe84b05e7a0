// Stand-in for the audio-ad server that Adman.MailruSource asks: a local HTTP server answering from a folder of files.
using System;
using System.IO;
using System.Net;
using System.Text;

namespace AdServer
{
	public static class Program
	{
		// A 1x1 transparent PNG: the blank placeholder for art the folder lacks.
		static readonly byte[] BlankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAAC0lEQVR42mNgAAIAAAUAAen63NgAAAAASUVORK5CYII=");

		// Usage: AdServer [folder] [host:port]. Defaults: the ads folder beside this project; ADMAN_SERVER or 127.0.0.1:5080.
		public static void Main(string[] args)
		{
			string folder = Path.GetFullPath(args.Length > 0 ? args[0] : DefaultFolder());
			string address = args.Length > 1 ? args[1] : Environment.GetEnvironmentVariable("ADMAN_SERVER") ?? "127.0.0.1:5080";
			HttpListener listener = new HttpListener();
			listener.Prefixes.Add("http://" + address + "/");
			listener.Start();
			Console.WriteLine("Ad server at http://" + address + "/ serving " + folder);
			while (true)
			{
				HttpListenerContext context = listener.GetContext();
				try
				{
					Answer(context, folder, address);
				}
				catch (Exception e)
				{
					Console.WriteLine("Error: " + e.Message);
				}
				context.Response.Close();
			}
		}

		// /NAME?..._SITEZONE=Z answers with Z.json if the folder has it, else NAME.json, else the file NAME.
		// In .json replies {server} becomes this server's host:port. A missing .png is a blank one, a missing .mp3 empty.
		static void Answer(HttpListenerContext context, string folder, string address)
		{
			HttpListenerRequest request = context.Request;
			string name = Uri.UnescapeDataString(request.Url.AbsolutePath).Trim('/');
			string zone = request.QueryString["_SITEZONE"];
			string file = null;
			foreach (string candidate in new[] { zone == null ? null : zone + ".json", name + ".json", name })
			{
				string path = candidate == null ? null : Path.GetFullPath(Path.Combine(folder, candidate));
				if (file == null && path != null && path.StartsWith(folder + Path.DirectorySeparatorChar) && File.Exists(path))
					file = path;
			}
			byte[] body = null;
			if (file != null)
			{
				body = File.ReadAllBytes(file);
				if (file.EndsWith(".json"))
					body = Encoding.UTF8.GetBytes(Encoding.UTF8.GetString(body).Replace("{server}", address));
			}
			else if (name.EndsWith(".png"))
				body = BlankPng;
			else if (name.EndsWith(".mp3"))
				body = new byte[0];
			string shown = file != null ? Path.GetFileName(file) : body != null ? "placeholder" : "404";
			Console.WriteLine(request.HttpMethod + " " + request.Url.PathAndQuery + " -> " + shown);
			if (body == null)
			{
				context.Response.StatusCode = 404;
				return;
			}
			string type = (file ?? name).EndsWith(".json") ? "application/json" : name.EndsWith(".png") ? "image/png" : name.EndsWith(".mp3") ? "audio/mpeg" : "application/octet-stream";
			context.Response.ContentType = type;
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
		}

		// The ads folder of the project: found upward from the build output (bin/Debug/net10.0).
		static string DefaultFolder()
		{
			for (DirectoryInfo dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
				if (File.Exists(Path.Combine(dir.FullName, "AdServer.csproj")))
					return Path.Combine(dir.FullName, "ads");
			return "ads";
		}
	}
}
