using System;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// The news feed: RSSFeedReader fetches it over loopback HTTP, NewsUI shows it on the world map.
public class NewsTests : EngineTest {

	const string LongTitle = "Doctors everywhere agree that washing your hands between patients is the single best habit to learn";
	const string Feed = "<?xml version=\"1.0\"?><rss version=\"2.0\"><channel><title>Hospital News</title>"
		+ "<item><title>New clinic opens in Metro City</title><link>http://127.0.0.1/news/1</link><description>Open now.</description><pubDate>Mon, 02 Apr 2012 10:00:00 GMT</pubDate></item>"
		+ "<item><title>" + LongTitle + "</title><link>http://127.0.0.1/news/2</link></item></channel></rss>";

	// Answers every request on a free loopback port with the status and body, until disposed.
	sealed class FeedServer : IDisposable {
		readonly HttpListener listener = new HttpListener();
		public readonly string Url;

		public FeedServer(int status, string body) {
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/feed.xml";
			listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
			listener.Start();
			Task.Run(async () => {
				while (listener.IsListening) {
					HttpListenerContext c;
					try { c = await listener.GetContextAsync(); } catch (Exception) { return; }
					byte[] b = Encoding.UTF8.GetBytes(body);
					c.Response.StatusCode = status;
					c.Response.OutputStream.Write(b, 0, b.Length);
					c.Response.Close();
				}
			});
		}

		public void Dispose() { listener.Close(); }
	}

	// Runs frames until the condition holds, at most the given seconds of wall-clock time (the feed comes over a socket).
	static bool RunUntilAnswered(Func<bool> condition, double seconds) {
		Stopwatch clock = Stopwatch.StartNew();
		while (!condition()) {
			if (clock.Elapsed.TotalSeconds > seconds) return false;
			EngineLoop.Step();
			Thread.Sleep(5);
		}
		return true;
	}

	// Fetches the feed with the first scene's reader, as the boot does; true when the fetched event came, false for the error event.
	static bool Fetch(string url) {
		WorldScene.Boot();
		RSSFeedReader reader = RSSFeedReader.instance;
		reader.url = url;
		bool? fetched = null;
		RSSFeedReader.RSSFeedReaderHandler ok = r => fetched = true, failed = r => fetched = false;
		RSSFeedReader.OnRSSFeedReaderDataFetched += ok;
		RSSFeedReader.OnRSSFeedReaderError += failed;
		try {
			reader.FetchFeed();
			Assert.True(RunUntilAnswered(() => fetched.HasValue, 10));
		} finally {
			RSSFeedReader.OnRSSFeedReaderDataFetched -= ok;
			RSSFeedReader.OnRSSFeedReaderError -= failed;
		}
		return fetched.Value;
	}

	static NewsUI AddNewsUI() {
		UIPanelManager panels = Add<UIPanelManager>("Ticker");
		return Add<NewsUI>("NewsUI", n => {
			n.panelManager = panels;
			n.mainPanel = MenuTests.Child<UIPanel>(panels.gameObject, "Main");
			n.label = MenuTests.Child<SpriteText>(panels.gameObject, "Headline");
		});
	}

	[Fact]
	public void NewsTickerShowsTheFetchedHeadlinesAndOpensTheArticle() {
		using (FeedServer server = new FeedServer(200, Feed))
			Assert.True(Fetch(server.Url));

		NewsUI news = AddNewsUI();
		EngineLoop.Run(3.1f);
		Assert.Same(news.mainPanel, news.panelManager.CurrentPanel);
		Assert.Equal("New clinic opens in Metro City", news.label.Text);

		EngineLoop.Run(2f);	// the ticker moves on, the long headline cut to 82 characters
		Assert.Equal(LongTitle.Substring(0, 79) + "...", news.label.Text);
		news.SendMessage("OnActivate");
		Assert.Equal("http://127.0.0.1/news/2", Application.lastOpenedURL);
	}

	[Fact]
	public void AFeedThatCannotBeFetchedRaisesTheErrorEventAndTheTickerStaysOff() {
		using (FeedServer server = new FeedServer(404, "Not Found"))
			Assert.False(Fetch(server.Url));

		NewsUI news = AddNewsUI();
		EngineLoop.Run(6f);
		Assert.Null(news.panelManager.CurrentPanel);
		Assert.Equal("", news.label.Text);
	}
}
