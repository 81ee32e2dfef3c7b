/*
 * Saves strings, ints and floats to PlayerPrefs as Base64 text of Rijndael ciphertext made with a
 * fixed built-in key, and reads them back by reversing the steps. Each setter stores through
 * PlayerPrefs.SetString, so ints and floats are also kept as encrypted strings and must be read
 * with this class's getters, not PlayerPrefs.GetInt or GetFloat. The Add methods read, combine and
 * rewrite a value, but only for keys that already exist.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class CryptoGrapher : Singleton<CryptoGrapher> {
	private const string AESKEY = "AES_KEY_PLACEHOLDER_0123456789AB";
	/// <summary>
	/// PKCS7 rounds the ciphertext up to whole 16-byte blocks, adding a full block when the input
	/// already fills one: a 5-byte value becomes 16 bytes, or 24 Base64 characters.
	/// </summary>
	public static string EncryptData(string toEncrypt) {
		byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(AESKEY);
		byte[] toEncryptArray = System.Text.Encoding.UTF8.GetBytes(toEncrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		// ECB takes no IV, so DecryptData can rebuild a matching transform from the key and these
		// two settings alone.
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateEncryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return Convert.ToBase64String(resultArray, 0, resultArray.Length);
	}
	
	/// <summary>
	/// Throws FormatException for text that isn't Base64, and CryptographicException when the
	/// decrypted padding doesn't check out.
	/// </summary>
	public static string DecryptData(string toDecrypt) {
		byte[] keyArray = System.Text.Encoding.UTF8.GetBytes(AESKEY);
		byte[] toEncryptArray = Convert.FromBase64String(toDecrypt);
		
		RijndaelManaged rDel = new RijndaelManaged();
		rDel.Key = keyArray;
		rDel.Mode = CipherMode.ECB;
		rDel.Padding = PaddingMode.PKCS7;
		
		ICryptoTransform cTransform = rDel.CreateDecryptor();
		byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);
		
		return System.Text.Encoding.UTF8.GetString(resultArray);
	}
	
	#region static Methods
	public static void SetString(string _key, string _value) {
		PlayerPrefs.SetString(_key, EncryptData(_value));
    }
	public static void SetInt(string _key, int _value) {
		PlayerPrefs.SetString(_key, EncryptData(_value.ToString()));
    }
	public static void SetFloat(string _key, float _value) {
		// float.ToString here and float.TryParse in GetFloat both use the current culture, so
		// values round-trip only while both run under the same culture.
		PlayerPrefs.SetString(_key, EncryptData(_value.ToString()));
    }
	
	private const string DefaultString = "";
	private const int DefaultInt = 0;
	private const float DefaultFloat = 0f;
	
	public static string GetString(string _key) {
		if (PlayerPrefs.HasKey (_key)) {
			return DecryptData(PlayerPrefs.GetString(_key));
		} else {
			return string.Empty;
		}
    }
	public static int GetInt(string _key) {
		if (PlayerPrefs.HasKey (_key)) {
			string _decrypted = DecryptData(PlayerPrefs.GetString(_key));
			int _returnValue = 0;
			// Text that isn't an integer, such as "2.5" written by SetFloat, yields 0 instead of
			// throwing.
			if(int.TryParse(_decrypted, out _returnValue)) {
				return _returnValue;
			}
			return 0;
		} else {
			return 0;
		}
    }
	public static float GetFloat(string _key) {
		if (PlayerPrefs.HasKey (_key)) {
			string _decrypted = DecryptData(PlayerPrefs.GetString(_key));
			float _returnValue = 0f;
			if(float.TryParse(_decrypted, out _returnValue)) {
				return _returnValue;
			}
			return 0f;
		} else {
			return 0f;
		}
    }
	
	public static void AddString(string _key, string _value) {
		if (!PlayerPrefs.HasKey (_key)) {
			Debug.Log ("NOT HAVE KEY!!");
		} else {
			string _string = GetString (_key);
			SetString (_key, _string + _value);
		}
    }
	/// <summary>
	/// Example: a stored 10 plus AddInt(key, 5) decrypts 10 and stores 15 encrypted; a missing key
	/// is only logged, so seed it with SetInt first.
	/// </summary>
	public static void AddInt(string _key, int _value) {
		if (!PlayerPrefs.HasKey (_key)) {
			Debug.Log ("NOT HAVE KEY!!");
		} else {
			int _formerValue = GetInt (_key);
			SetInt (_key, _formerValue + _value);
		}
    }
	public static void AddFloat(string _key, float _value) {
		if (!PlayerPrefs.HasKey (_key)) {
			Debug.Log ("NOT HAVE KEY!!");
		} else {
			float _formerValue = GetFloat (_key);
			SetFloat (_key, _formerValue + _value);
		}
    }
	
	public static bool HasKey(string _key) {
		return PlayerPrefs.HasKey (_key);
    }
	
	public static void DeleteKey(string _key) {
		PlayerPrefs.DeleteKey (_key);
    }
	/// <summary>
	/// Clears every PlayerPrefs key, including the plain-int settings Custodian keeps.
	/// </summary>
	public static void DeleteAll(){
		PlayerPrefs.DeleteAll ();
    }
	#endregion
}
