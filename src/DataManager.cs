using UnityEngine;
using System.IO;

/// <summary>
/// Saves and loads named byte records as files under Application.persistentDataPath.
/// </summary>
public static class DataManager
{
	private static string RecordPath(string name)
	{
		return Path.Combine(Application.persistentDataPath, name);
	}

	/// <summary>
	/// The bytes saved under the name, or an empty array when there are none.
	/// </summary>
	public static byte[] loadRecord(string name)
	{
		string path = RecordPath(name);
		if(!File.Exists(path))
		{
			Debug.Log("DataManager  loadRecord  no record " + path);
			return new byte[0];
		}
		byte[] data = File.ReadAllBytes(path);
		Debug.Log("DataManager  loadRecord  " + path + " bytes=" + data.Length);
		return data;
	}

	public static void saveRecord(string name, byte[] data)
	{
		string path = RecordPath(name);
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllBytes(path, data);
		Debug.Log("DataManager  saveRecord  " + path + " bytes=" + data.Length);
	}
}
