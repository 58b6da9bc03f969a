/*
 * Checks SoundHandler: one AudioSource per clip, the sound on and off buttons, per-clip play and
 * update, chatter clips, and how pause and mute act on the plane's engine sound. Sources leaves
 * out Persistent's hitSource, so counts and mute checks cover only SoundHandler's own sources.
 * Source expects exactly one source per clip, since Single throws otherwise.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using BT = EventManager.ButtonType;

public class SoundTests : GameTest
{
	static AudioSource[] Sources() { return SoundHandler.self.GetComponents<AudioSource>().Where(s => s != Persistent.Instance.hitSource).ToArray(); }
	static AudioSource Source(AudioClip clip) { return Sources().Single(s => s.clip == clip); }

	[Fact]
	public void SoundButtonsMuteAndStopEverySourceAndTheBriefTypes()
	{
		Start();
		AudioSource[] sources = Sources();
		// Twenty-nine distinct clips.
		Assert.Equal(29, sources.Select(s => s.clip).Distinct().Count());
		AudioSource crash = Source(SoundHandler.self.clip_crash);
		SoundHandler.playClip(crash.clip);
		Assert.True(crash.isPlaying);
		// SoundOff stops a playing source, mutes every source and sets NGUI's volume to 0.
		// SetAudioState(true) alone does not unmute; the SoundOn button does.
		Scene.Tap(BT.SoundOff);
		Assert.False(crash.isPlaying);
		Assert.All(sources, s => Assert.True(s.mute));
		Assert.Equal(0f, NGUITools.soundVolume);
		SoundHandler.SetAudioState(true);
		Assert.True(sources[0].mute);
		Scene.Tap(BT.SoundOn);
		Assert.All(sources, s => Assert.False(s.mute));
		Assert.Equal(1f, NGUITools.soundVolume);
		// With sound back on, opening a brief plays the typewriter clip while letters type.
		MessageTests.OpenBrief(Scene);
		Host.Frames(10);
		Assert.True(Source(SoundHandler.self.clip_typewriter).isPlaying);
	}

	[Fact]
	public void PlayClipAndUpdateClipChangeOnlyThatClipsSource()
	{
		Start();
		AudioSource crash = Source(SoundHandler.self.clip_crash), alarm = Source(SoundHandler.self.clip_alarm);
		// Arguments in order: play, loop and pitch. Passing false then stops the clip but keeps
		// loop set, and updateClip sets pitch and volume without starting it.
		SoundHandler.playClip(SoundHandler.self.clip_crash, true, true, 1.5f);
		Assert.True(crash.isPlaying && crash.loop && !alarm.isPlaying);
		Assert.Equal(1.5f, crash.pitch);
		SoundHandler.playClip(SoundHandler.self.clip_crash, false);
		Assert.True(!crash.isPlaying && crash.loop);
		SoundHandler.updateClip(SoundHandler.self.clip_crash, 0.8f, 0.5f);
		Assert.False(crash.isPlaying);
		Assert.Equal(0.8f, crash.pitch);
		Assert.Equal(0.5f, crash.volume);
		// While looping sounds are muted, updateClip with no volume gives 0; two frames later the
		// same call gives 1.
		SoundHandler.MuteLoopingSounds(true);
		SoundHandler.updateClip(SoundHandler.self.clip_crash);
		Assert.Equal(0f, crash.volume);
		Host.Frames(2);
		SoundHandler.updateClip(SoundHandler.self.clip_crash);
		Assert.Equal(1f, crash.volume);
	}

	[Fact]
	public void ChatterPlaysOneOfItsClipsUntilAllSoundsStop()
	{
		Start();
		GameObject g = Scene.Child(null, "Radio", false);
		SoundHandler radio = g.AddComponent<SoundHandler>();
		radio.chatterClips = new[] { new AudioClip(), new AudioClip() };
		// The radio gets one source per chatter clip when activated; playChatter starts exactly
		// one of them, and StopAllSounds stops it.
		g.SetActive(true);
		AudioSource[] chatter = g.GetComponents<AudioSource>().Where(s => radio.chatterClips.Contains(s.clip)).ToArray();
		Assert.Equal(2, chatter.Length);
		SoundHandler.playChatter();
		Assert.Single(chatter, s => s.isPlaying);
		SoundHandler.StopAllSounds();
		Assert.DoesNotContain(chatter, s => s.isPlaying);
	}

	[Fact]
	public void InLevelPauseSilencesPlaneLoopAndSoundOffMutesIt()
	{
		Start();
		MessageTests.OpenBrief(Scene);
		Scene.Tap(BT.StartLevel);
		Host.Frames(5);
		Scene.Tap(BT.SelectControls, 1);
		Host.Frames(2);
		AudioSource engine = Motorcycle_Controller.Instance.audioSource;
		Scene.Tap(BT.IngamePause);
		// Pausing in a level brings the engine volume to 0 within 3 frames. SetAudioState(false,
		// true) mutes the engine and (true, true) unmutes it, and resuming restores volume 1.
		Host.Frames(3);
		Assert.Equal(0f, engine.volume);
		SoundHandler.SetAudioState(false, true);
		Assert.True(engine.mute);
		SoundHandler.SetAudioState(true, true);
		Scene.Tap(BT.IngameResume);
		Host.Frames(3);
		Assert.Equal(1f, engine.volume);
		Assert.False(engine.mute);
	}

	[Fact]
	public void MuteSoundForDebugSilencesTheListenerAtStart()
	{
		Start();
		Scene.Add<MuteSoundForDebug>(null, "Debug Mute");
		Assert.Equal(1f, AudioListener.volume);
		// The listener is silenced on its first frame, not when added; the volume is put back to 1
		// afterwards so other tests keep sound.
		Host.Frames(1);
		Assert.Equal(0f, AudioListener.volume);
		AudioListener.volume = 1f;
	}
}
