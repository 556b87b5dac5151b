/*
 * Drives scenes through a scripted Player using text commands and clicks. Each test then checks
 * the rendered screen text, the engine's recorded calls, the log lines or the scene objects. It
 * covers a pop-up message box, a round trip through the network bit streams, the GUI layout
 * helpers with the device id, and the GameKit test screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[FreshProgram]
public class ToolJobsTests
{
	[Fact]
	public void PopUpMessageBox()
	{
		// Clears the static flag so that the message box is set up again in this run.
		MessageBox.initialized = false;
		Player p = new Player("MessageBox");
		p.Run("send Popup Init OK \"Connection lost\" Window Button notification");
		Assert.Contains("GUIText Notification [480,320 120x16] \"Connection lost\"", p.Screen());
		p.Run("click 480 460", "frames 5");
		// Clicking the button on a notification pop-up records no Quit, and the Notification
		// object remains.
		Assert.DoesNotContain("Quit", Engine.Recorded);
		Assert.NotNull(GameObject.Find("Notification"));

		// After a scene change the pop-up is built again.
		Application.LoadLevel("MessageBox");
		p.Run("frames 1", "send Popup Init OK Again Window Button notification");
		Assert.Contains("\"Again\"", p.Screen());

		p.Run("send Popup Init OK Fatal Window Button error");
		Assert.Contains("\"Fatal\"", p.Screen());
		p.Run("click 480 460", "frames 5");
		// Clicking the button on an error pop-up records Quit and removes the Notification object.
		Assert.Contains("Quit", Engine.Recorded);
		Assert.Null(GameObject.Find("Notification"));
	}

	[Fact]
	public void NetworkBitStreams()
	{
		NetWriteBitStream w = new NetWriteBitStream();
		float f = 1.5f;
		int n = -7;
		Vector3 v = new Vector3(1f, 2f, 3f);
		Quaternion q = Quaternion.Euler(10f, 20f, 30f);
		for (int i = 0; i < 40; i++) w.Serialize(ref v);
		// The forty earlier writes check that Reset rewinds the stream, so only the four values
		// written after it are sent.
		w.Reset();
		w.Serialize(ref f);
		w.Serialize(ref n);
		w.Serialize(ref v);
		w.Serialize(ref q);
		// Only the first size bytes are used, because the buffer can be longer than the written
		// data.
		byte[] sent = w.bytes.Take(w.size).ToArray();

		NetReadBitStream r = new NetReadBitStream();
		r.Assign(sent, 0);
		float f2 = 0f;
		int n2 = 0;
		Vector3 v2 = Vector3.zero;
		Quaternion q2 = Quaternion.identity;
		r.Serialize(ref f2);
		r.Serialize(ref n2);
		r.Serialize(ref v2);
		Assert.False(r.isEof);
		r.Serialize(ref q2);
		// The reader reaches its end exactly after the last value, so it consumes all of the sent
		// bytes and nothing more.
		Assert.True(r.isEof);
		// Exact equality means every value must come back without loss.
		Assert.Equal(new[] { f, n, v.x, v.y, v.z, q.x, q.y, q.z, q.w }, new[] { f2, n2, v2.x, v2.y, v2.z, q2.x, q2.y, q2.z, q2.w });
	}

	[Fact]
	public void PlatformLayoutAndDeviceId()
	{
		Player p = new Player("PlatformUtils");
		float size = PlatformUtils.GetGuiMaxSizeX();
		Rect r = PlatformUtils.GuiRect(0f, 0f, 320f, 480f);
		Assert.Equal((UnityEngine.Screen.width - size) / 2f, r.x, 3);
		Assert.Equal(size, r.width, 3);
		// With a 320x480 input, the width becomes the maximum GUI width and the height is 480/320
		// = 1.5 times that width. The rectangle is centred horizontally.
		Assert.Equal(1.5f * size, r.height, 3);
		Rect wide = PlatformUtils.GuiRectWide(0f, 0f, 320f, 480f);
		Assert.Equal(wide.width * 1.5f, wide.height, 3);
		Assert.Equal(UnityEngine.Screen.width, PlatformUtils.GuiRectFull().width);
		Assert.Equal(UnityEngine.Screen.height, PlatformUtils.GuiRectFull().height);

		p.Run("send PlatformUtils GetDeviceID");
		string line = p.Log.Last(l => l.StartsWith("GetDeviceID -> "));
		string id = line.Substring("GetDeviceID -> ".Length);
		// The id must be 32 uppercase hex digits. It is also stored in PlayerPrefs and returned
		// unchanged by later calls.
		Assert.Matches("^[0-9A-F]{32}$", id);
		Assert.Equal(id, PlayerPrefs.GetString("aig_device_id"));
		Assert.Equal(id, PlatformUtils.GetDeviceID());
	}

	[Fact]
	public void GameKitRawSendTestScreen()
	{
		Player p = new Player("GameKitTestScene");
		p.Run("frames 1");
		p.Click("Show Peer Picker");
		p.Click("Send Raw Data to Peers");
		p.Click("Invalidate Session");
		string[] calls = p.Log.Where(l => l.StartsWith("[gamekit] ")).ToArray();
		// Each of the three buttons logs exactly one GameKit line, in the order clicked.
		Assert.Equal(3, calls.Length);
		Assert.Equal("[gamekit] peer picker shown, with the online chooser", calls[0]);
		Assert.Matches("^\\[gamekit\\] raw send of [0-9]+ bytes to 0 peers$", calls[1]);
		Assert.Equal("[gamekit] session invalidated", calls[2]);
		p.Click("Back to First Scene");
		Assert.Equal("[gamekit] session invalidated", p.Log.Last(l => l.StartsWith("[gamekit] ")));
		Assert.Equal(2, p.Log.Count(l => l == "[level] GameKitTestScene"));
	}
}
