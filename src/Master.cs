/*
 * Master lazily creates one Des helper and one PrefsWrapper and reuses them. PrefsWrapper stores
 * every value in Unity PlayerPrefs as a DES-encrypted, Base64 string and decrypts it on read. Its
 * typed getters and setters convert through ToString and Parse. Des catches every exception and
 * returns an empty string instead.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Security.Cryptography;

public class Master  {

	public string masterName;
	
	private Des _des;
	private PrefsWrapper _playerPrefs;

	/// <summary>
	/// Created on first access, then the same instance is returned.
	/// </summary>
	public Des des {
		get {
			_des = _des ?? new Des();
			return _des;
		}
	}
	public PrefsWrapper playerPrefs {
		get {
			_playerPrefs = _playerPrefs ?? new PrefsWrapper(this);
			return _playerPrefs;
		}
	}

	public class Des {
		
		/// <summary>
		/// Used as the key only by the one-argument Encode and Decode overloads.
		/// </summary>
		public string password = "CHANGEME";
		
		public string Encode(string text) {
			return Encode(password, text);
		}
		public string Encode(string password, string text) {
			try {
				DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
				CryptoStream cs;
				byte[] output;
				// The password's ASCII bytes serve as both Key and IV. DES needs exactly 8 bytes,
				// so any other length throws and the method returns empty.
				byte[] key = Encoding.ASCII.GetBytes(password);
				DES.IV = key;
				DES.Key = key;
				
				MemoryStream buffer = new MemoryStream();
				cs = new CryptoStream(buffer, DES.CreateEncryptor(), CryptoStreamMode.Write);
				output = Encoding.UTF8.GetBytes(text);
				cs.Write(output, 0, output.Length);
				// Writes the padded final block; without it the last bytes of the ciphertext would
				// be missing.
				cs.FlushFinalBlock();
				return Convert.ToBase64String(buffer.ToArray());
			}
			catch {
				
			}
			return string.Empty;
		}
		
		public string Decode(string text) {
			return Decode(password, text);
		}
		public string Decode(string password, string text) {
			try {
				DESCryptoServiceProvider DES = new DESCryptoServiceProvider();
				CryptoStream cs;
				byte[] output;
				byte[] key = Encoding.ASCII.GetBytes(password);
				DES.IV = key;
				DES.Key = key;
				
				MemoryStream buffer = new MemoryStream();
				cs = new CryptoStream(buffer, DES.CreateDecryptor(), CryptoStreamMode.Write);
				// The input must be Base64 produced by Encode with the same password. Bad Base64
				// or a wrong key makes a call throw, so the result is empty.
				output = Convert.FromBase64String(text);
				cs.Write(output, 0, output.Length); 
				cs.FlushFinalBlock();
				// GetBuffer can return an array longer than the data, so decoding stops at
				// buffer.Length.
				return Encoding.UTF8.GetString(buffer.GetBuffer(), 0, (int)buffer.Length);
			}
			catch {
				
			}
			return string.Empty;
		}
	}
	
	public class PrefsWrapper {
		
		private Master master;
		/// <summary>
		/// PrefsWrapper always passes this password itself, so Des.password plays no part in stored
		/// values.
		/// </summary>
		public string password = "CHANGEME";
		
		public PrefsWrapper(Master _master) {
			master = _master;
		}
		
		public void DeleteAll() {
			PlayerPrefs.DeleteAll();
		}
		
		public void DeleteKey(string key) {
			PlayerPrefs.DeleteKey(key);
		}
		
		public float GetFloat(string key, float defaultValue = 0f) {
			// Any undecodable stored value comes back empty, so float.Parse throws rather than
			// returning the default.
			string result = GetStringSecurity(key, defaultValue.ToString());
			return float.Parse(result);
		}
		
		public int GetInt(string key, int defaultValue = 0) {
			string result = GetStringSecurity(key, defaultValue.ToString());
			return int.Parse(result);
		}
		public string GetString(string key, string defaultValue = "") {
			return GetStringSecurity(key, defaultValue);
		}
		public bool HasKey(string key) {
			return PlayerPrefs.HasKey(key);
		}
		public void Save() {
			PlayerPrefs.Save();
		}
		public void SetFloat(string key, float value) {
			SetStringSecurity(key, value.ToString());
		}
		public void SetInt(string key, int value) {
			SetStringSecurity(key, value.ToString());
		}
		public void SetString(string key, string value) {
			SetStringSecurity(key, value);
		}
		
		
		string GetStringSecurity(string key, string defaultValue = "") {
			// A missing key returns the default without decryption; only stored values pass
			// through Decode.
			if (!PlayerPrefs.HasKey(key)) {
				return defaultValue;
			}
			string value = PlayerPrefs.GetString(key, defaultValue);
			return master.des.Decode(this.password, value);
		}
		void SetStringSecurity(string key, string value) {
			// Only the value is encrypted; key names stay plain, so HasKey and DeleteKey work on
			// them directly.
			string secureValue = master.des.Encode(password, value);
			PlayerPrefs.SetString(key, secureValue);
		}
	}
}
