using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The banner server's answers from a loopback server, reached through WWW_HOSTS.</summary>
public class BannerTests : Table
{
	const string LINK = "market://details?id=com.mileto.solitaire";
	readonly HttpListener server = new HttpListener();
	string reply = "http://cross.example/banner.png|" + LINK;
	int infoRequests, imageRequests;

	public BannerTests()
	{
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		server.Prefixes.Add("http://127.0.0.1:" + port + "/");
		server.Start();
		Environment.SetEnvironmentVariable("WWW_HOSTS", "cross.example=127.0.0.1:" + port);
		Task.Run(Serve);
	}

	void Serve()
	{
		while (server.IsListening)
		{
			HttpListenerContext context;
			try { context = server.GetContext(); }
			catch (HttpListenerException) { return; }
			byte[] body;
			if (context.Request.Url.AbsolutePath == "/cross/")
			{
				infoRequests++;
				body = Encoding.UTF8.GetBytes(reply);
			}
			else
			{
				imageRequests++;
				body = new Texture2D(60, 40).EncodeToPNG();
			}
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}

	public override void Dispose()
	{
		server.Close();
		Environment.SetEnvironmentVariable("WWW_HOSTS", null);
		base.Dispose();
	}

	static Image Banner()
	{
		return Scene.All().FirstOrDefault(g => g.name == "Banner" && g.activeInHierarchy)?.GetComponent<Image>();
	}

	[Fact]
	public void SecondLaunchShowsTheDownloadedBannerWhichOpensItsLink()
	{
		Launch();
		Assert.Equal(0, infoRequests);
		Launch();

		Image banner = Banner();
		Assert.Equal(new Vector2(30, 20), ((RectTransform)banner.transform).offsetMax);
		Assert.True(File.Exists(Path.Combine(Data, "cache", "banner.png")));
		Tap(banner.GetComponent<Button>());
		Assert.Equal(LINK, Application.openedURL);
		Assert.Null(Banner());
		Assert.Empty(Scene.Errors);
	}

	[Fact]
	public void AReplyThatIsNotImageAndLinkShowsNothing()
	{
		reply = "no banner today";
		Launch();
		Launch();
		Assert.Equal(1, infoRequests);
		Assert.Null(Banner());
	}

	[Fact]
	public void ACachedImageIsNotDownloadedAgain()
	{
		Launch();
		Directory.CreateDirectory(Path.Combine(Data, "cache"));
		File.WriteAllBytes(Path.Combine(Data, "cache", "banner.png"), new Texture2D(80, 50).EncodeToPNG());
		Launch();
		Assert.Equal(0, imageRequests);
		Assert.Equal(new Vector2(40, 25), ((RectTransform)Banner().transform).offsetMax);
	}

	[Fact]
	public void ResumeFetchesOnlyFourHoursAfterTheLastBanner()
	{
		Launch();
		Player.Execute("pause");
		Player.Execute("resume");
		Player.Frames(1);
		Assert.Equal(0, infoRequests);

		PlayerPrefs.SetString("banner", DateTime.UtcNow.AddHours(-5).ToString());
		Player.Execute("resume");
		Player.Frames(1);
		Assert.Equal(1, infoRequests);
		Assert.NotNull(Banner());
	}
}
