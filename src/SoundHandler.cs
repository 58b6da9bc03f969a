/*
 * Builds one AudioSource per configured clip on this object at Awake and offers static calls that
 * find sources by clip to play, stop, repitch or mute them. Awake stores the instance in self and
 * fills two static lists, one for chatter clips and one for every named clip, which the static
 * methods read. Callers take clip fields from self, so Awake must have run first; playClip and
 * updateClip rebuild the lists only while they are still null. Two static flags hold a user mute
 * and a looping-sound mute between calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundHandler : MonoBehaviour {
    public AudioClip[] chatterClips;
    /// <summary>
    /// Guards doAddClips so a second call on the same instance does not add a duplicate source for
    /// every clip.
    /// </summary>
    private bool addedClips;
    /// <summary>
    /// Static, so the lists outlive any one instance; entries whose component was destroyed compare
    /// equal to null, which is why every loop checks for null.
    /// </summary>
    private static List<AudioSource> sources;
    private static List<AudioSource> chatterSources;
	
	public AudioClip clip_crash;
	public AudioClip clip_crash_2;
	public AudioClip clip_crash_water;
	public AudioClip clip_button;
	public AudioClip clip_typewriter;
	public AudioClip clip_gear_up;
	public AudioClip clip_gear_down;
	public AudioClip clip_stall;
	public AudioClip clip_touch;
	public AudioClip clip_pop;
	public AudioClip clip_alarm;
	public AudioClip clip_alarm2;
	public AudioClip clip_seatbelt;
	public AudioClip clip_firealarm;
	public AudioClip clip_flightslope;
	public AudioClip clip_pullup;
	public AudioClip clip_terrain;
	public AudioClip clip_windshear;
    public AudioClip clip_toofast;
    public AudioClip clip_landingsoon;
    public AudioClip clip_touchmetal;
    public AudioClip clip_scrapeground;
    public AudioClip clip_pilotpassedlongisland;
    public AudioClip clip_pilotpreparecabin;
    public AudioClip clip_pilotthankpassengers;
    public AudioClip clip_pilotweather;
    public AudioClip clip_switch;
	public AudioClip clip_buttonClick;
	public AudioClip clip_windscreen;
	
	public Camera MainCamera;
	
	//Mute overrides
	private static bool IsAudioMuted;
	/// <summary>
	/// Set by MuteLoopingSounds and read by updateClip, which then turns any requested volume into
	/// zero.
	/// </summary>
	private static bool LoopSoundsMuted;
	
	public static SoundHandler self=null;
	
	void Awake() {
		self = this;
		self.doAddClips();
	}
	
    void doAddClips() {
        if (!addedClips) {
            addedClips = true;
            foreach (AudioClip clip in chatterClips) {
                addChatter(clip);
            }
			addSource(clip_crash, 1f);
			addSource(clip_crash_2, 1f);
			addSource(clip_crash_water, 1f);
			addSource(clip_button, 1f);
			addSource(clip_typewriter, 1f);
			addSource(clip_gear_up, 1f);
			addSource(clip_gear_down, 1f);
			addSource(clip_stall, 1f);
			addSource(clip_touch, 1f);
			addSource(clip_touchmetal, 1f);
			addSource(clip_pop, 1f);
			addSource(clip_alarm, 1f);
			addSource(clip_alarm2, 1f);
			addSource(clip_seatbelt, 1f);
			// Warning callouts use 0.8, the speed warning 0.6 and the click 0.4; only updateClip
			// changes a source's volume after this.
			addSource(clip_firealarm, 0.8f);
			addSource(clip_flightslope, 0.8f);
			addSource(clip_pullup, 0.8f);
			addSource(clip_terrain, 0.8f);
			addSource(clip_windshear, 0.8f);
            addSource(clip_toofast, 0.6f);
            addSource(clip_landingsoon, 1f);
            addSource(clip_scrapeground, 1f);
            addSource(clip_pilotpassedlongisland, 1f);
            addSource(clip_pilotpreparecabin, 1f);
            addSource(clip_pilotthankpassengers, 1f);
            addSource(clip_pilotweather, 1f);
            addSource(clip_switch, 1f);
			addSource(clip_buttonClick, 0.4f);
			addSource(clip_windscreen, 1f);
        }
    }
	
	/// <summary>
	/// An override call records the user's choice in IsAudioMuted, and later non-override calls are
	/// ignored while it is set. Example: SetAudioState(false, true) mutes everything,
	/// SetAudioState(true) then does nothing, and only SetAudioState(true, true) unmutes.
	/// </summary>
	public static void SetAudioState(bool IsEnabled, bool isOverride=false){
		if(isOverride){
			IsAudioMuted=!IsEnabled;
		}
		if(isOverride || !IsAudioMuted){
			if(sources!=null){
				foreach(AudioSource setSound in sources){
					if(setSound!=null) setSound.mute = !IsEnabled;
				}
			}
			if(chatterSources!=null){
				foreach (AudioSource setSound in chatterSources) {
					if(setSound!=null) setSound.mute = !IsEnabled;
				}
			}			
			// Toggling the state also cuts any clip already playing.
			StopAllSounds();			
			NGUITools.soundVolume = IsEnabled ? 1f : 0f;
			if(Motorcycle_Controller.Instance!=null)
			{
				Motorcycle_Controller.Instance.audioSource.mute = !IsEnabled;
			}
			if(Cockpit_PlaneScript.Instance!=null)
			{
				Cockpit_PlaneScript.Instance.engineSource.mute = !IsEnabled;
				Cockpit_PlaneScript.Instance.windSource.mute = !IsEnabled;
			}
		}
	}
	
	public static void StopAllSounds(){
		if(sources!=null){
			foreach(AudioSource stopSound in sources){
				if(stopSound!=null) stopSound.Stop();
			}
		}
		if(chatterSources!=null){
			foreach(AudioSource stopSound in chatterSources){
				if(stopSound!=null) stopSound.Stop();
			}
		}
	}
	
	/// <summary>
	/// Only one vehicle is adjusted: when a motorcycle controller exists, the plane's wind and
	/// engine sources are left alone.
	/// </summary>
	public static void MuteLoopingSounds(bool DoMute){
		LoopSoundsMuted=DoMute;
		if(Motorcycle_Controller.Instance!=null)
		{
			Motorcycle_Controller.Instance.audioSource.volume = DoMute ? 0f : 1f;
		}
		else if(Cockpit_PlaneScript.Instance!=null)
		{
			Cockpit_PlaneScript.Instance.windSource.volume = DoMute ? 0f : 1f;
			Cockpit_PlaneScript.Instance.engineSource.volume = DoMute ? 0f : 1f;
		}
	}

	/// <summary>
	/// Matches by clip reference, so every source holding inClip is affected and a null clip
	/// matches nothing; doLoop only ever sets loop to true and never clears it.
	/// </summary>
	public static void playClip(AudioClip inClip, bool doPlay = true, bool doLoop = false, float pitch=1f) {
		if (sources == null && self!=null) self.doAddClips();
		
		if (sources != null) {
			foreach (AudioSource sound in sources) {
				if (sound != null && inClip!=null && sound.clip == inClip) {
					sound.pitch = pitch;
					if (doLoop) {
						sound.loop = true;
					}
					if (doPlay) {
						sound.Play();
					} else {
						sound.Stop();
					}
				}
			}
		}
	}

	public static void updateClip(AudioClip inClip, float pitch = 1f, float volume=1f) {
		if (sources == null && self!=null) self.doAddClips();
		
		if(LoopSoundsMuted){
			volume=0f;
		}
		
		if (sources != null) {
			foreach (AudioSource sound in sources) {
				if (sound != null && inClip!=null && sound.clip == inClip) {
					sound.pitch = pitch;
					sound.volume = volume;
				}
			}
		}
	}
    
    public static void playChatter()
    {
        if (chatterSources != null)
        {
            // The integer overload excludes the upper bound, so each chatter source is equally
            // likely.
            int IDX = Random.Range(0, chatterSources.Count);
            if (chatterSources[IDX] != null)
            {
                chatterSources[IDX].Play();
            }
        }
    }
    
    void addChatter(AudioClip inClip) {
        AudioSource src = gameObject.AddComponent<AudioSource>();
        src.rolloffMode = AudioRolloffMode.Linear;
        src.playOnAwake = false;
        src.clip = inClip;
        src.volume = 0.3f;
        if(chatterSources == null)
        {
            chatterSources = new List<AudioSource>();
        }
        chatterSources.Add(src);
    }

	/// <summary>
	/// Each clip gets its own component, so different clips can overlap; playOnAwake is off so
	/// nothing sounds until playClip.
	/// </summary>
	void addSource(AudioClip inClip, float volume=1f) {
		AudioSource src = gameObject.AddComponent<AudioSource>();
		src.rolloffMode = AudioRolloffMode.Linear;
		src.playOnAwake = false;
		src.clip = inClip;
		src.volume = volume;
		if (sources == null) {
			sources = new List<AudioSource>();
		}
		sources.Add(src);
	}
}
