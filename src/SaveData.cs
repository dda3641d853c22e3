using System.Collections.Generic;
using SecureData;

/// <summary>
/// A save as text pairs: the master save holds the saved preferences by key ("Chapter",
/// "TotalTimeStayed", "ROOMS3"...), the files save holds each save file's text by file name. Where
/// the platform asks for encryption, keys and values are both stored through SecureText, so the
/// same flag must be given to read them back.
/// </summary>
[System.Serializable]
public class SaveData
{
	public Dictionary<string, string> saveStrings = new Dictionary<string, string>();

	public SaveData()
	{
	}

	public bool HasKey(string key, bool encrypted)
	{
		return saveStrings.ContainsKey(encrypted ? SecureText.EncryptDecrypt(key) : key);
	}

	/// <summary>
	/// A missing key gives null.
	/// </summary>
	public string GetString(string key, bool encrypted)
	{
		string value;
		if (!saveStrings.TryGetValue(encrypted ? SecureText.EncryptDecrypt(key) : key, out value))
		{
			return null;
		}
		return encrypted ? SecureText.EncryptDecrypt(value) : value;
	}

	public void SetString(string key, string value, bool encrypted)
	{
		if (encrypted)
		{
			saveStrings[SecureText.EncryptDecrypt(key)] = SecureText.EncryptDecrypt(value);
		}
		else
		{
			saveStrings[key] = value;
		}
	}
}
