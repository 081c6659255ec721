// The rules of the game's own shared classes that the jobs rest on: Messenger and Singleton across scene loads.
using UnityEngine;
using Xunit;

public class MissingClassesTests : GameTest
{
	/// <summary>
	/// Subscribes in Start, which Unity calls on the first frame after the component is added, so
	/// the test waits 0.1 seconds before each broadcast.
	/// </summary>
	class Listener : MonoBehaviour
	{
		public int calls;
		void Start() { Messenger.AddListener("Ping", () => calls++); }
	}

	[Fact]
	public void ABroadcastAfterASceneLoadReachesOnlyTheLiveListeners()
	{
		Restart("MainMenu");
		Listener old = null;
		Engine.Build(() => old = new GameObject("Listener").AddComponent<Listener>());
		Run("wait 0.1");
		Messenger.Broadcast("Ping");
		Assert.Equal(1, old.calls);
		// Reloading destroys the first listener; its count must stay at 1, so its handler no
		// longer runs, and Ping to no listener must not throw.
		Run("load MainMenu");
		Listener fresh = null;
		Engine.Build(() => fresh = new GameObject("Listener").AddComponent<Listener>());
		Run("wait 0.1");
		Messenger.Broadcast("Ping");
		Messenger.Broadcast("NobodyListens");
		Assert.Equal(1, old.calls);
		Assert.Equal(1, fresh.calls);
	}

	[Fact]
	public void TheSingletonIsKeptAcrossLoadsAndMadeAfreshOnceDestroyed()
	{
		Restart("MainMenu");
		Run("wait 0.1");
		MusicPlayer first = MusicPlayer.Instance;
		Run("load MainMenu", "wait 0.1");
		Assert.Same(first, MusicPlayer.Instance);
		// Destroy takes effect at the end of the frame, hence the wait before Instance is read
		// again.
		Object.Destroy(first.gameObject);
		Run("wait 0.1");
		Assert.NotSame(first, MusicPlayer.Instance);
		Assert.NotNull(MusicPlayer.Instance.GetComponent<AudioSource>());
	}
}
