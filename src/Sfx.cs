/*
 * Plays named clips from an asset list through this object's single AudioSource, at a volume
 * scaled by Example.comp.sfxVolume; the static instance lives from Awake to OnDestroy.
 */
using UnityEngine;
using Supersonic;

public class Sfx : MonoBehaviour
{
    #region Variables

    private static Sfx _instance;
	public ObjectListAsset clips;
    private AudioSource _audioSource;
    private float _volumeScale = 1f;

    #endregion


    #region Properties

    public static Sfx instance { get { return _instance; } }

    #endregion


    #region Messages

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

    #endregion

    #region Methods

    public void Play( string clipName )
    {
		AudioClip clip = clips.GetObject<AudioClip>( clipName );
        if ( clip != null )
        {
			float volume = _volumeScale*Example.comp.sfxVolume;
			// Pitch belongs to the shared source, so it is reset after PlayWithPitchAndVolume may
			// have changed it.
			_audioSource.pitch = 1f;
            _audioSource.PlayOneShot( clip, volume );
        }
    }

	public void PlayWithPitchAndVolume( string clipName , float pitch, float vol)
	{
		AudioClip clip = clips.GetObject<AudioClip>( clipName );
		if ( clip != null )
		{
			float volume = _volumeScale*Example.comp.sfxVolume;
			_audioSource.pitch = pitch;
			_audioSource.PlayOneShot( clip, volume*vol );
		}
	}

	public void StopSFXs()
	{
		_audioSource.Stop ();
	}

    #endregion
}
