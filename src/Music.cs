/*
 * Plays one looped track at a time through the AudioSource on its own object, reached through a
 * static instance that Awake sets and OnDestroy clears. Play and the volume calls need Start to
 * have run, since it fetches the AudioSource.
 */
using UnityEngine;
using Supersonic;

public class Music : MonoBehaviour
{
    private static Music _instance;
	public ObjectListAsset clips;
    private AudioSource _audioSource;

    public static Music instance { get { return _instance; } }

    void Awake()
    {
        _instance = this;
    }

    void OnDestroy()
    {
        _instance = null;
    }

    void Start()
    {
        _audioSource = GetComponent<AudioSource>();
    }

    // Stops the track before and loops the named one. Names not in the clip list play nothing.
    public void Play( string trackName )
    {
		AudioClip clip = clips.GetObject<AudioClip>( trackName );
        if ( clip != null )
        {
			_audioSource.Stop();
			_audioSource.clip = clip;
			_audioSource.loop = true;
			SetVolume();
			_audioSource.Play();
        }
    }

	public void MuteMainMusic()
	{
		_audioSource.Stop();
	}

	public void SetVolume()
	{
		// Read afresh on each call, so a changed volume setting applies when this or Play runs.
		_audioSource.volume = Example.comp.musicVolume;
	}
}
