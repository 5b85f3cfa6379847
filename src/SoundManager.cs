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
		// Take the slot before advancing so this call plays on the current source.
		int _mIndex = _audioIndex;
		// Loop value initialized to false
		_effSound[_mIndex].loop = false;
		// Volume set to maximum value of 1
		_effSound[_mIndex].volume = 1.0f;
		// Specify the player's pitch value
		_effSound[_mIndex].pitch = _pitch;
		// Load sound data from resources
		_effSound[_mIndex].clip = (AudioClip)Resources.Load(_name, typeof(AudioClip));
		// Play the sound
		_effSound[_mIndex].Play();
		// Advance round-robin, so the eleventh call reuses the first source and cuts off its clip
		// if still playing (index 9 wraps to 0).
		_audioIndex += 1;
		if( _audioIndex == _maxAudio) {
			_audioIndex = 0;
		}
	}

	// Handles the background music option
	public void SoundBGM( string _index, bool _loop) {
		// If the sound is off, do nothing
		if( GlobalData.Instance.gameOptionSound == 0) {
			return;
		}
		// Whether or not the sound should be looped
		soundSource.loop = _loop;
		// Sound volume at maximum value of 1.0
		soundSource.volume = 1.0f;
		// Load sound data from resources
		soundSource.clip = (AudioClip)Resources.Load(_index, typeof(AudioClip));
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
