/*
 * Loads a fixed list of int and float keys from Master's prefs when constructed, then reads and
 * changes them only in memory; nothing reaches storage until saveData writes every held key back
 * and saves. The _real_ properties read the same int store, so they reflect unsaved changes too.
 */
using UnityEngine;
using System.Collections.Generic;

// Keeps the game's data, loaded from and saved to PlayerPrefs through Master (DES-encoded)
public class DataManager {

	/// <summary>
	/// Only these keys are loaded; getIntData or getFloatData on any other key throws
	/// KeyNotFoundException until setData adds it, after which saveData writes it as well.
	/// </summary>
	private static readonly string[] _intKeys = { "_googlePlayLog", "_attendance", "_nowDay", "_nowMonth", "_gamePlayCount", "_swampCount", "_honeyCount", "_real_5", "_real_10", "_real_30", "_real_60" };
	private static readonly string[] _floatKeys = { "_gameScore", "_gamePlayCTime" };

	private Master _master = new Master();
	private Dictionary<string, int> _intData = new Dictionary<string, int>();
	private Dictionary<string, float> _floatData = new Dictionary<string, float>();

	// Seconds played in this run; not saved
	public int _realTime;

	// The real-time achievement flags read the saved keys of the same name
	public int _real_5 { get { return getIntData("_real_5"); } }
	public int _real_10 { get { return getIntData("_real_10"); } }
	public int _real_30 { get { return getIntData("_real_30"); } }
	public int _real_60 { get { return getIntData("_real_60"); } }

	public DataManager() {
		foreach( string key in _intKeys) {
			_intData[key] = _master.playerPrefs.GetInt(key);
		}
		foreach( string key in _floatKeys) {
			_floatData[key] = _master.playerPrefs.GetFloat(key);
		}
	}

	public void saveData() {
		foreach( KeyValuePair<string, int> data in _intData) {
			_master.playerPrefs.SetInt(data.Key, data.Value);
		}
		foreach( KeyValuePair<string, float> data in _floatData) {
			_master.playerPrefs.SetFloat(data.Key, data.Value);
		}
		_master.playerPrefs.Save();
	}

	public int getIntData(string key) {
		return _intData[key];
	}

	public float getFloatData(string key) {
		return _floatData[key];
	}

	public void setData(string key, int value) {
		_intData[key] = value;
	}

	public void setData(string key, float value) {
		_floatData[key] = value;
	}
}
