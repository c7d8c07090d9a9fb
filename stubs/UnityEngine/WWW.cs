// Stand-in for the game engine (Unity): web requests. A real HTTP GET (System.Net.Http honours http_proxy).
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine {

	/// <summary>The request starts at once; `yield return www` resumes the coroutine the next frame with it complete.</summary>
	public class WWW {
		static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(30) };
		readonly Task task;
		byte[] data = new byte[0];
		string failure;

		public WWW(string url) {
			task = Fetch(url);
		}

		async Task Fetch(string url) {
			try {
				using HttpResponseMessage response = await client.GetAsync(url).ConfigureAwait(false);
				data = await response.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			} catch (Exception e) {
				failure = e.Message;
			}
		}

		internal void Wait() { task.Wait(); }

		/// <summary>Null on success.</summary>
		public string error { get { Wait(); return failure; } }
		public byte[] bytes { get { Wait(); return data; } }
		public string text { get { Wait(); return Encoding.UTF8.GetString(data); } }

		/// <summary>Sized from a PNG header; anything else gives the engine's 8 x 8 placeholder.</summary>
		public Texture2D texture {
			get {
				byte[] b = bytes;
				bool png = b.Length >= 24 && b[0] == 0x89 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G' && Encoding.ASCII.GetString(b, 12, 4) == "IHDR";
				if (!png) return new Texture2D(8, 8);
				return new Texture2D(BigEndian(b, 16), BigEndian(b, 20));
			}
		}

		static int BigEndian(byte[] b, int at) { return (b[at] << 24) | (b[at + 1] << 16) | (b[at + 2] << 8) | b[at + 3]; }
	}
}
