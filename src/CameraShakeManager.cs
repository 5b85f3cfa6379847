/*
 * Each frame for _shakeTime seconds, moves one object's local x and y by random offsets between
 * -_shakeRange and _shakeRange, then puts back the position saved when that object was first
 * handed in. Calling again on the same object only restarts the timer, while another object first
 * gets the previous one restored.
 */
using UnityEngine;

// Shakes an object for a moment, then puts it back exactly where it was
public class CameraShakeManager : MonoBehaviour {

	public float _shakeTime = 0.2f;
	public float _shakeRange = 6f;

	private GameObject _shakeObject;
	private Vector3 _originPosition;
	private float _remainTime;

	public void cameraShakeActive(GameObject _object) {
		if( _shakeObject != _object) {
			shakeStop();
			_shakeObject = _object;
			_originPosition = _object.transform.localPosition;
		}
		_remainTime = _shakeTime;
	}

	void Update() {
		if( _shakeObject == null) {
			return;
		}
		_remainTime -= Time.deltaTime;
		if( _remainTime > 0) {
			_shakeObject.transform.localPosition = _originPosition + new Vector3(Utils.getRandomFloat(-_shakeRange, _shakeRange), Utils.getRandomFloat(-_shakeRange, _shakeRange), 0);
		} else {
			shakeStop();
		}
	}

	void shakeStop() {
		if( _shakeObject != null) {
			_shakeObject.transform.localPosition = _originPosition;
			_shakeObject = null;
		}
	}
}
