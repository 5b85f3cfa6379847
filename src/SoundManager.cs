using UnityEngine;

// Manages sound
public class SoundManager : MonoBehaviour {
	private AudioSource[] _effSound;
	/// <summary>
	/// Kept apart from the effect pool so effects never replace the music clip.
	/// </summary>
	private AudioSource soundSource;
	private int _audioIndex;
	/// <summary>
	/// Pool size: at most ten one-shot effects can sound at once.
	/// </summary>
	private int _maxAudio = 10;

	void OnEnable() {
		// Ready the specified number of audio sources
		_audioIndex = 0;
		soundSource = gameObject.AddComponent<AudioSource>();
		_effSound = new AudioSource[ _maxAudio];
		for( int i = 0; i < _maxAudio; i++) {
			_effSound[i] = gameObject.AddComponent<AudioSource>();
		}
	}

	// Function to play the sound
	public void SoundOneShot( string _name, float _pitch) {
		// If sound is turned off, do nothing
		if( GlobalData.Instance.gameOptionSound == 0) {
			return;
		}
		// Loop value initialized to false
		_effSound[_audioIndex].loop = false;
		// Volume set to maximum value of 1
		_effSound[_audioIndex].volume = 1.0f;
		// Specify the player's pitch value
		_effSound[_audioIndex].pitch = _pitch;
		// Load sound data from resources
		_effSound[_audioIndex].clip = (AudioClip)Resources.Load(_name, typeof(AudioClip));
		// Play the sound
		_effSound[_audioIndex].Play();
		// Advance round-robin, so the eleventh call reuses the first source and cuts off its clip
		// if still playing (index 9 wraps to 0).
		_audioIndex += 1;
		if( _audioIndex == _maxAudio) {
			_audioIndex = 0;
		}
	}

	// Handles the background music option
	public void SoundBGM( string _name, bool _loop) {
		// If the sound is off, do nothing
		if( GlobalData.Instance.gameOptionSound == 0) {
			return;
		}
		// Whether or not the sound should be looped
		soundSource.loop = _loop;
		// Sound volume at maximum value of 1.0
		soundSource.volume = 1.0f;
		// Load sound data from resources
		soundSource.clip = (AudioClip)Resources.Load(_name, typeof(AudioClip));
		// Play background music
		soundSource.Play();
	}

	// Stop background music
	public void SoundStop() {
		// Stopping ignores the sound option, so music started earlier can still be stopped after
		// sound is turned off.
		soundSource.Stop();
	}

	// Device vibration function
	public void VibratorPlay() {
		// If vibration is turned off, do nothing
		if( GlobalData.Instance.gameOptionVibrator == 0) {
			return;
		}
		// If vibration is turned on, then call Handheld.Vibrate to vibrate the device
		Handheld.Vibrate();
	}
}
