using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine is one global scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game's scene afresh on saves of its own.
public abstract class GameTest : IDisposable
{
	protected readonly string Prefs = Path.Combine(Path.GetTempPath(), "flightgame-test-" + Guid.NewGuid().ToString("N") + ".prefs");
	protected Scene Scene;

	protected Scene Start(bool adServer = false, SystemLanguage language = SystemLanguage.English)
	{
		return Scene = Scene.Start(Prefs, adServer, language);
	}

	public void Dispose()
	{
		Engine.Reset();
		AdServer.Stop();
		File.Delete(Prefs);
	}
}
