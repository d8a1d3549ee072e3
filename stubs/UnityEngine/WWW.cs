// Stand-in for UnityEngine.WWW: a real HTTP GET through HttpClient (which follows the usual http_proxy
// setting), or a file:// read (done at once); a coroutine that yields it resumes once it is done.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
	public class WWW
	{
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
		readonly Task task;
		byte[] bytes;

		public string error { get; private set; }
		public string text { get; private set; } = "";
		public bool isDone => task.IsCompleted;
		public Texture2D texture => bytes == null ? null : new Texture2D { name = "www" };

		public WWW(string url) { task = Fetch(url); }

		async Task Fetch(string url)
		{
			try
			{
				if (url.StartsWith("file://")) { bytes = File.ReadAllBytes(new Uri(url).LocalPath); }
				else
				{
					using HttpResponseMessage r = await client.GetAsync(url);
					if (!r.IsSuccessStatusCode) { error = (int)r.StatusCode + " " + r.ReasonPhrase; return; }
					bytes = await r.Content.ReadAsByteArrayAsync();
				}
				text = Encoding.UTF8.GetString(bytes);
			}
			catch (Exception e) { error = e.Message; }
		}
	}
}
