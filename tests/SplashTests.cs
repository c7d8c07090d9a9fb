/*
 * Covers the splash scene: the loading bar and Play button timing, portal detection by
 * BrandManager from a "domain|referrer" page answer, DomainHelper.GetDomain, the Kongregate
 * profile with its avatar fetch, and the Loader scene. BrandManager keeps the detected portal in a
 * static field, so ResetDomain clears it by reflection before each detection. The profile test
 * routes the game's HTTP requests to a local listener that serves fixed replies. It also captures
 * Console output to read the logged external calls and image sizes.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Domain = BrandManager.PlayerDomain;

public class SplashTests {
	// The game never resets the detected portal, so each case starts undetected.
	static void ResetDomain() {
		// If the field is renamed, GetField returns null and the SetValue call throws, failing
		// every test that uses this.
		typeof(BrandManager).GetField("playerDomain", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Domain.Uninitialized);
	}

	static Domain Detect(string answer) {
		ResetDomain();
		// The answer is "host|referrer", the same shape the detection cases below use.
		Play.Do("send BrandManager OnPageLoaded " + answer);
		return BrandManager.GetPlayerDomain();
	}

	[Fact]
	public void Splash_fills_the_bar_offers_play_after_a_second_and_loads_the_arena() {
		ResetDomain();
		Play.Load("Splash");
		Play.Wait(0.5f);
		// After 0.5 s the bar is already full, but the Play button must not appear before a second
		// has passed.
		Assert.Equal(1f, Play.Find<Scrollbar>("ProgressBar").size);
		Assert.Null(GameObject.Find("PlayButton"));
		// No page answers here, so the portal check gives up after a second.
		Play.Wait(0.6f);
		Assert.Equal(Domain.Unknown, BrandManager.GetPlayerDomain());
		Play.Do("press PlayButton");
		// The arena must appear between 0.9 s and 1.1 s after the press, and the splash must be
		// gone by then.
		Play.Wait(0.9f);
		Assert.Null(GameObject.Find("Arena"));
		Play.Wait(0.2f);
		Assert.NotNull(GameObject.Find("Arena"));
		Assert.Null(GameObject.Find("Splash"));
	}

	[Fact]
	public void Portal_needs_both_the_domain_and_the_referrer_listed() {
		Play.Load("Splash");
		// A listed host with a listed referrer gives Kongregate; the port and path in the referrer
		// do not matter.
		Assert.Equal(Domain.Kongregate, Detect("www.kongregate.com|https://www.kongregate.com:443/games/x"));
		// The referrer names the portal.
		Assert.Equal(Domain.NPlay, Detect("kongregate.com|http://www.nplay.com/play"));
		// An unlisted referrer, an unlisted host, or a missing referrer each give Unknown.
		Assert.Equal(Domain.Unknown, Detect("www.kongregate.com|https://example.org/"));
		Assert.Equal(Domain.Unknown, Detect("example.org|https://www.kongregate.com/"));
		Assert.Equal(Domain.Unknown, Detect("www.kongregate.com"));
	}

	[Fact]
	public void GetDomain_keeps_the_last_two_labels_of_the_host() {
		// A file URL gives localhost and a non-http scheme gives unknown; an http host is
		// lowercased and cut to its last two labels, with the port and path dropped.
		Assert.Equal("localhost", DomainHelper.GetDomain("file:///C:/game/index.html"));
		Assert.Equal("unknown", DomainHelper.GetDomain("ftp://kongregate.com/"));
		Assert.Equal("kongregate.com", DomainHelper.GetDomain("https://a.b.Kongregate.COM:8080/games/x.html"));
	}

	[Fact]
	public void Portal_profile_shows_name_and_avatar_and_gets_stat_changes() {
		// Port 0 lets the system pick a free port, which is read back from LocalEndpoint for the
		// proxy address.
		var listener = new TcpListener(IPAddress.Loopback, 0);
		ConcurrentQueue<string> urls = Serve(listener);
		// The engine's HTTP client reads http_proxy once, at the process's first request.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
		TextWriter console = Console.Out;
		var output = new StringWriter();
		// Output is captured to read ExternalCall and show lines; the finally block restores it so
		// later tests print normally.
		Console.SetOut(output);
		try {
			ResetDomain();
			Play.Load("Splash");
			Play.Do("send BrandManager OnPageLoaded www.kongregate.com|https://www.kongregate.com/games/x");
			Play.Wait(0.2f);
			// A guest has no avatar: the game waits for the login instead.
			Play.Do("send KongregateWS OnKongregateAPILoaded 0|Guest|");
			Play.Wait(0.2f);
			Assert.Equal("Guest", Play.Text("ProfileName"));
			Assert.Contains("addEventListener('login'", output.ToString());
			Assert.Empty(urls);

			// The answer is "id|name|token"; the user id 42 appears in the user info request
			// checked below.
			Play.Do("send KongregateWS OnKongregateAPILoaded 42|Alice|token");
			RawImage avatar = Play.Find<RawImage>("Avatar");
			// Polls for up to 3 s, because the avatar appears only after both HTTP replies have
			// been served.
			for (int i = 0; i < 30 && !avatar.enabled; i++)
				Play.Wait(0.1f);
			Assert.Equal("Alice", Play.Text("ProfileName"));
			Assert.EndsWith("user_info.json?user_id=42", urls.ToArray()[0]);
			Play.Do("show");
			// The show command prints the avatar's image size, which must be the 100x50 of the
			// served image.
			Assert.Contains("image  SplashCanvas/Profile/Avatar: 100x50", output.ToString());
			Assert.Equal(0.5f, avatar.transform.localScale.x);
			Assert.False(Play.Find<Image>("DefaultAvatar").enabled);

			// The arena's start records arena 1 as the highest reached.
			Play.Do("press PlayButton");
			Play.Wait(1.2f);
			Assert.Contains("ExternalCall: kongregate.stats.submit(Max Arena, 1)", output.ToString());
		} finally {
			Console.SetOut(console);
		}
	}

	// A loopback HTTP proxy for the user info and the avatar; it stops after two requests or 10 s.
	static ConcurrentQueue<string> Serve(TcpListener listener) {
		var urls = new ConcurrentQueue<string>();
		listener.Start();
		// Runs on a background task, so the test thread can keep stepping the game while requests
		// arrive.
		Task.Run(() => {
			DateTime end = DateTime.UtcNow.AddSeconds(10);
			try {
				while (urls.Count < 2 && DateTime.UtcNow < end) {
					// Polling Pending instead of blocking in AcceptTcpClient keeps the loop able
					// to reach its deadline.
					if (!listener.Pending()) {
						Thread.Sleep(5);
						continue;
					}
					using TcpClient client = listener.AcceptTcpClient();
					client.ReceiveTimeout = 5000;
					NetworkStream stream = client.GetStream();
					var reader = new StreamReader(stream, Encoding.ASCII);
					// A request sent through a proxy carries the full URL as the second word of
					// its first line, and that URL is kept.
					string url = reader.ReadLine().Split(' ')[1];
					// Headers are read up to the blank line and thrown away; the request body is
					// never read.
					while (reader.ReadLine() is string line && line != "") { }
					urls.Enqueue(url);
					// The user info reply points the avatar at a second URL, which comes back
					// through this proxy as the second request and receives the fixed image bytes.
					byte[] body = url.Contains("user_info.json")
						? Encoding.ASCII.GetBytes("{\"user_vars\":{\"avatar_url\":\"http://avatars.example/a.png\"}}")
						: new byte[] { 0x89, 80, 78, 71, 13, 10, 26, 10, 0, 0, 0, 13, 73, 72, 68, 82, 0, 0, 0, 100, 0, 0, 0, 50 };
					// Content-Length together with Connection: close tells the client exactly
					// where the body ends.
					stream.Write(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n"));
					stream.Write(body);
				}
			} finally {
				// Stopping the listener in finally frees the port even when a read times out or
				// throws.
				listener.Stop();
			}
		});
		return urls;
	}

	[Fact]
	public void Loader_goes_straight_to_the_arena() {
		// The Loader scene is expected to pass straight on to the arena within a tenth of a
		// second.
		Play.Load("Loader");
		Play.Wait(0.1f);
		Assert.NotNull(GameObject.Find("Arena"));
	}
}
