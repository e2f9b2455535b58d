/*
 * Keeps one persistent sound manager across scenes and routes music and effect playback through
 * it. Awake keeps the first instance and destroys later copies, and Instance can also find it by
 * the object name SoundManager. Music and effect switches are stored in CarrotPrefs: the play
 * calls check them, and the stop calls do not. CurrentTrack holds the one music track, chosen
 * lazily by scene, replaced through PlayGameplayTrack and cleared by StopTrack.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CarrotSoundManager : MonoBehaviour
{
		public AudioSource[] GameplayTracks;
		public AudioSource[] sfx;
		public AudioSource[] music;
	
		AudioSource _currentTrack;
		static CarrotSoundManager _instance = null;
	
		public static CarrotSoundManager Instance {
				get {
						if (_instance == null) {
								GameObject go = GameObject.Find ("SoundManager");
								if (go != null)
										_instance = go.GetComponent<CarrotSoundManager> ();
						}
						return _instance;
				}
		}
	
		void Awake ()
		{
				// A second manager arriving with a new scene removes itself, so only the first one
				// survives.
				if (_instance != null && _instance != this) {
						DestroyImmediate (gameObject);
						return;
				}
		  
				_instance = this;
				DontDestroyOnLoad (gameObject);
		 
				Init ();
		}
	
		void Init ()
		{
				Menu1 = FindAudioSource ("Menu/Track1");
				Gameplay1 = FindAudioSource ("Gameplay/Track2");
		}
	
	
		public AudioSource Menu1 { get; private set; }
	
		public AudioSource Gameplay1 { get; private set; }
	
		public bool IsMusic {
				get { return CarrotPrefs.isMusic; }
				set { 
						CarrotPrefs.isMusic = value;
			
						// The toggle applies to the current track at once, and reading
						// CurrentTrack here may first pick a track by scene.
						if (CurrentTrack != null)
								if (value)
										CurrentTrack.Play ();
								else
										CurrentTrack.Stop ();
				}
		}
	
		public bool IsSFX {
				get { return CarrotPrefs.isSfx; }
				set {
						CarrotPrefs.isSfx = value;
				}
		}

		public AudioSource CurrentTrack { 
				get { 
						if (_currentTrack == null) {
								// With no track set, the Menu scene gets Menu1 and any other scene
								// gets Gameplay1.
								if (SceneManager.GetActiveScene ().name == "Menu") {
										_currentTrack = Menu1; 
								} else {
										_currentTrack = Gameplay1; 
								}
						}
			
						return _currentTrack; 
				}
				// Stopping the old track before replacing it keeps two music tracks from playing
				// together.
				private set {
						if (_currentTrack != null)
								_currentTrack.Stop ();
			
						_currentTrack = value;
				}
		}

		public void StopTrack ()
		{
				if (_currentTrack != null)
						_currentTrack.Stop ();
		
				_currentTrack = null;
		}
	
		AudioSource FindAudioSource (string path)
		{
				GameObject go = GameObject.Find (path);
		
				if (go != null)
						return go.GetComponent<AudioSource> ();
		
				return null;
		}

    public void playSFX(int id)
    {
        if (CarrotPrefs.isSfx)
        {
            sfx[id].Play();
		}
    }
	
	public void stopSFX(int id)
    {
        sfx[id].Stop();
    }

		public void playMusic (int id)
		{
				if (CarrotPrefs.isMusic) {
						music [id].Play ();
				}
		}
	
		public void stopMusic (int id)
		{
				music [id].Stop ();
		}
    
		public void PlayGameplayTrack (int trackNumber)
		{
		      
				// Out-of-range numbers fall back to the first track: with three tracks, 5 or -1
				// plays index 0.
				if (trackNumber > GameplayTracks.Length - 1 || trackNumber < 0) {
						CurrentTrack = GameplayTracks [0];
				} else {
						CurrentTrack = GameplayTracks [trackNumber];
				}
		      
				CurrentTrack.Play ();
		}

		public void UpdateSfxListMute () {
				for (int i = 0; i < sfx.Length; i++)
				{

						sfx[i].gameObject.GetComponent<AudioSource>().mute = !IsSFX;
				}
		}

}
