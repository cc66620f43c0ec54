/*
 * Plays the game's music and sound effects through one scene instance, which Awake stores in the
 * static ins. Every static method reaches its clips and sources through ins, so none of them works
 * before Awake. Start starts the background music, then builds a pool of five reusable sources and
 * a separate coin source. Most effect helpers funnel into Play. Play runs looping or pitch-changed
 * clips on a free pooled source and sends plain clips as one-shots. Stop, StopAll and the music
 * methods control those sources and the four music sources.
 */
using UnityEngine;
using System;

public class SolvaRaAudioManager : MonoBehaviour {
    /// <summary>
    /// This is the size of the pool. When all five pooled sources are busy, Play drops the request.
    /// </summary>
    private const int MAX_SOURCES = 5;
    /// <summary>
    /// These are multipliers applied to every music or effect volume. VolumeControl shows each one
    /// divided by 0.2, so 1 displays as 5.
    /// </summary>
    public static float musicVolume = 1;
    public static float sfxVolume = 1;

    public static SolvaRaAudioManager ins;

    public AudioSource backgroundMusic;
    public AudioSource gameOverMusic;
    public AudioSource cityAmbiance;
    public AudioSource showRoomMusic;

    public AudioClip[] crashSounds;
    public AudioClip brakes;
    public AudioClip squeal;
    public AudioClip increaseCounter;
    public AudioClip explosion;
    public AudioClip startSound;
    public AudioClip bestScoreBeatenSound;
    public AudioClip buttonSound;
    public AudioClip crashCounterSound;

    public AudioClip ufoFlying;
    public AudioClip teleport;
    public AudioClip timeExtension;
    public AudioClip floodLight;

    public AudioClip badSelection;
    public AudioClip cameraClick;
    public AudioClip bulldozer;
    public AudioClip police;
    public AudioClip iceCreamTruck;
    public AudioClip rickshawStep;
    public AudioClip batmobileAccelerate;
    public AudioClip lawnMowerEngine;
    public AudioClip weinerBounce;
    
	public AudioClip bankTruckTap;
	public AudioClip bonus;
	public AudioClip angelicSave;
	public AudioClip angelSong;
	public AudioClip devilSong;
	public AudioClip crashTimerBeep;
	public AudioClip crashTimerBuzz;
	public AudioClip nearMiss;
	public AudioClip coinPickup;

	public AudioClip ufoSaveCarGoingEthereal;
	public AudioClip ufoSaveCarGoingBackToNormal;
	public AudioClip starRevealInGame;
	public AudioClip ambulanceSiren;
	
	public AudioSource[] sources;
	public AudioSource coin;
	/// <summary>
	/// Each flag matches the pooled source at the same index. Play sets the flag, and Stop clears
	/// it.
	/// </summary>
	public bool[] changePitchOnLoop;

    void Awake() {
        SolvaRaAudioManager.ins = this;
    }

	// Use this for initialization
	void Start () {
        // Background music runs on its own assigned source, so it does not need the pool that is
        // built below.
        PlayBackgroundMusic();

		sources = new AudioSource[MAX_SOURCES];
		changePitchOnLoop = new bool[MAX_SOURCES];

		for (int i = 0; i < MAX_SOURCES; ++i)
		{
			sources[i] = gameObject.AddComponent<AudioSource>();
			sources[i].playOnAwake = false;
		}

		// The coin sound gets a dedicated source, so rapid pickups never use up pool slots.
		coin = gameObject.AddComponent<AudioSource>();
		coin.playOnAwake = false;
		coin.volume = 0.5f;
		coin.clip = coinPickup;
	}

    public static void PlayRandomCrash()
    {
        // With int bounds, Range excludes the upper bound, so any index of crashSounds can be
        // drawn.
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.crashSounds[UnityEngine.Random.Range(0, SolvaRaAudioManager.ins.crashSounds.Length)],
            looping: false);
    }

    public static void PlaySqueal()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.squeal,
            looping: false);
    }

    public static void PlayBrakes()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.brakes,
            looping: false);
    }

    public static void PlayExplosion_()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.explosion,
            looping: false);
    }

    public static void PlayStartEffect()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.startSound,
            looping: false);
    }

    public static void PlayCrashCounter()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.crashCounterSound,
            looping: false);
    }

    public static void PlayIncreaseCounter()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.increaseCounter,
            looping: false);
    }

    public static void PlayBestScroreBeaten() {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.bestScoreBeatenSound,
            looping: false);
    }

	public static void PlayCoinRegister() {
		SolvaRaAudioManager.Play(
			SolvaRaAudioManager.ins.bankTruckTap,
			looping: false);
	}

    public static void PlayButton() {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.buttonSound,
            looping: false);
    }

    public static void PlayBulldozer() {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.bulldozer,
            looping: false);
    }

    public static void PlayUFOFlying()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.ufoFlying,
            looping: false);
    }

    public static void PlayTimeExtension()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.timeExtension,
            looping: false);
    }

    public static void PlayTeleport()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.teleport,
            looping: false);
    }

    public static void PlayBadSelected()
    {
        SolvaRaAudioManager.Play(
            SolvaRaAudioManager.ins.badSelection,
            looping: false);
    }

    /// <summary>
    /// The music starts only if it is not already playing, so a repeat call leaves it running. The
    /// volume is refreshed each time.
    /// </summary>
    public static void PlayBackgroundMusic() {
		if(PlayerData.i.musicActive)
		{
			ins.backgroundMusic.volume = 1 * musicVolume;

	        if (!SolvaRaAudioManager.ins.backgroundMusic.isPlaying) {
	            SolvaRaAudioManager.ins.backgroundMusic.Play();
	        }
		}
    }

    public static void PlayBackgroundGameOverMusic() {
        // The background music stops even when music is off, so it never keeps playing under
        // game-over.
        SolvaRaAudioManager.ins.backgroundMusic.Stop();

		if (PlayerData.i.musicActive)
		{
			ins.gameOverMusic.volume = 1 * musicVolume;
			
        	SolvaRaAudioManager.ins.gameOverMusic.Play();
		}
    }

    public static void StopBackgroundMusic() {
        SolvaRaAudioManager.ins.gameOverMusic.Stop();
        SolvaRaAudioManager.ins.backgroundMusic.Stop();
        SolvaRaAudioManager.ins.showRoomMusic.Stop();
    }

    /// <summary>
    /// No sound plays when effects are off or the clip is null. For example, Play(clip, pitch:
    /// 1.2f) takes the pooled path, while Play(clip) plays a one-shot.
    /// </summary>
    public static void Play(AudioClip clip, float volume=1, float pitch=1, bool looping=false, bool randomPitch=false, bool changePitchOnEachLoop=false)
    {
		if (PlayerData.i.sfxActive == false)
			return;

 		if (clip == null)
			return;

		if(looping || randomPitch || pitch != 1)
		{
			for(int i = 0; i < MAX_SOURCES; ++i)
			{
				AudioSource t = ins.sources[i];

				// The first idle source is used. Nothing checks whether the same clip is already
				// playing elsewhere.
				if(!t.isPlaying)
				{
					t.clip = clip;
					t.loop = looping;
					
					t.pitch = randomPitch ? UnityEngine.Random.Range(0.9f, 1.1f) : pitch;

					// A random factor of 0.95 to 1.05 varies each playback's loudness slightly.
					t.volume = volume * UnityEngine.Random.Range(0.95f, 1.05f) * sfxVolume;

					ins.changePitchOnLoop[i] = changePitchOnEachLoop;

					t.Play();

					break;
				}
			}
		}
		else
		{	
			// A one-shot plays at the world origin at the default pitch, without pool bookkeeping
			// or volume jitter.
			AudioSource.PlayClipAtPoint(clip, Vector3.zero, volume * sfxVolume);
		}
    }

	public static void PlayCoinSound()
	{
		if (PlayerData.i.sfxActive == false)
			return;

		ins.coin.volume = 0.5f * sfxVolume;
		// The slight random pitch keeps repeated coin pickups from sounding identical; Play
		// restarts the clip if it is still running.
		ins.coin.pitch = UnityEngine.Random.Range(0.98f, 1.02f);
		ins.coin.Play();
	}

	/// <summary>
	/// Every pooled source holding this clip is stopped, not only the first one found.
	/// </summary>
	public static void Stop(AudioClip clip)
	{
		for(int i = 0; i < MAX_SOURCES; ++i)
		{
			AudioSource t = ins.sources[i];

			if(t.clip == clip)
			{
                t.Stop();
                ins.changePitchOnLoop[i] = false;
			}
		}
	}

    public static void StopAll()
    {
        // This returns quietly until Start has built the full pool.
        if (ins == null || ins.sources == null || ins.sources.Length < MAX_SOURCES)
            return;

		for( int i = 0; i < MAX_SOURCES; ++i)
		{
	        AudioSource t = ins.sources[i];
	
	        if (t != null) {
	            t.Stop();
	        }
		}
    }

    private static float lastExplosion;
    public static void PlayExplosion() {
        float time = Time.realtimeSinceStartup;
        // Explosions are limited to one per 0.2 s of real time. Calls at 1.00, 1.10 and 1.25 play
        // only the first and the third.
        if (time - lastExplosion > 0.2f) {
            SolvaRaAudioManager.Play(
                SolvaRaAudioManager.ins.explosion,
                volume: 0.8f,
                looping: false);
            lastExplosion = time;
        }
    }

	public static void PlayShowroomBackground(bool asBackground) {
		// As background, the showroom track needs music enabled; otherwise it needs effects
		// enabled. Either way it uses musicVolume.
		if((asBackground && PlayerData.i.musicActive) || (!asBackground) && PlayerData.i.sfxActive)
		{
			ins.showRoomMusic.volume = 1 * musicVolume;
			ins.showRoomMusic.Play();
		}
	}

	public static void StopShowroomBackground() {
		ins.showRoomMusic.Stop();
	}
}
