/*
 * Plays background music on one AudioSource and effects on a fixed pool. Clips loaded through
 * Resources are cached by name. The singleton is set in Awake, cleared in OnDestroy, and kept
 * across scene loads. init must run before any play method, since the sources and caches are
 * created there.
 */
using UnityEngine;
using System.Collections;

public class SoundMgr : MonoBehaviour {
	private static SoundMgr _instance; // static

	AudioSource bgmSource; 
	public AudioSource[] eftPlayers;
	Hashtable hash;
	Hashtable audioSourceHash;

	public static SoundMgr instance{
		get{
			return _instance; 
		}
	}

	void Awake(){
		_instance = this; 
	}
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad( gameObject ); 
	}
	
	void OnDestroy (){
		_instance = null; 
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void init( int poolCount = 3 ){
		bgmSource = gameObject.AddComponent<AudioSource>();
		eftPlayers = new AudioSource[poolCount];
		for( int i = 0; i < eftPlayers.Length; i ++ ){
			eftPlayers[i] = gameObject.AddComponent<AudioSource>();
		}
		hash = new Hashtable();
		audioSourceHash = new Hashtable();
	}

	public void toggleBgm(){
		bgmSource.mute = !bgmSource.mute;
	}

	public void playBgm( string bgmName, bool isLoop = false, float volume = 1 ){
		AudioClip clip = Resources.Load<AudioClip>( bgmName );
		bgmSource.clip = clip;
		bgmSource.loop = isLoop;
		bgmSource.volume = volume;
		bgmSource.Play();
	}


	public void playEft( string eftName, bool isLoop = false, float volume = 1, float pitch = 1 ){
		AudioClip clip;
		// Clips are cached by name, so repeated plays skip Resources.Load until clearSFXCache
		// empties the cache.
		if( hash.Contains( eftName ) ){
			clip = hash[eftName] as AudioClip;
		}else{
			clip = Resources.Load<AudioClip>( eftName );
			hash[eftName] = clip;
		}
		// Uses the first idle pool source. With poolCount 3 and three effects still playing, a
		// fourth call is silently dropped.
		for( int i = 0; i < eftPlayers.Length; i ++ ){
			AudioSource eftPlayer = eftPlayers[i];
			if( !eftPlayer.isPlaying ){
				eftPlayer.loop = isLoop;
				eftPlayer.clip = clip;
				eftPlayer.volume = volume;
				eftPlayer.pitch = pitch;
				eftPlayer.Play();
				break;
			}
		}
	}

	public void playSingleEft( string eftName, string audioSourceKey = "default" ){
		AudioClip clip;
		if( hash.Contains( eftName ) ){
			clip = hash[eftName] as AudioClip;
		}else{
			clip = Resources.Load<AudioClip>( eftName );
			hash[eftName] = clip;
		}
		AudioSource eftPlayer;
		// One source per key is created on first use. Replaying on the same key cuts off the
		// previous clip.
		if (audioSourceHash.Contains (audioSourceKey)) {
			eftPlayer = audioSourceHash[audioSourceKey] as AudioSource;
		} else {
			eftPlayer = gameObject.AddComponent<AudioSource> ();
			audioSourceHash[audioSourceKey] = eftPlayer;
		}

		eftPlayer.loop = false;
		// Volume is fixed at 0.4 regardless of the caller.
		eftPlayer.volume = 0.4f;
		eftPlayer.clip = clip;
		eftPlayer.Play();
	}
    public  void clearSFXCache() {
        hash.Clear();
    }

	public void stopBgm( string bgmName = "" ){
		bgmSource.Stop();
	}

	public void SetBgmVolume(float vol)
	{
		bgmSource.volume = vol;
	}

	public AudioSource bgm{
		get{
			return bgmSource;
		}
	}
	public void stopEft( string eftName ){
		
	}

	/// <summary>
	/// Reads the global listener volume, so toggleBgm's per-source mute does not affect the result.
	/// </summary>
	public bool isMute(){
		return AudioListener.volume == 0;
	}

	public void mute( bool isMute ){
		// Sets all game audio to silent or full volume at once.
		AudioListener.volume = isMute ? 0 : 1;
	}
}
