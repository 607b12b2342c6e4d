/*
 * Thin wrappers over PlayerPrefs. Every setter and DeleteKey calls PlayerPrefs.Save right away so
 * that a write persists even on an abrupt quit. Getters return the supplied default when the key
 * is absent. Bools are stored as int 1 or 0.
 */
using UnityEngine;

/**
 * @class SaveDataUtility
 * @brief 端末に保存するデータ(PlayerPrefs)の読み書きです。書き込みのたびに保存します。
 **/
public static class SaveDataUtility
{
	public static string GetString( string key, string defaultValue = "" )
	{
		return PlayerPrefs.GetString( key, defaultValue );
	}

	public static void SetString( string key, string value )
	{
		PlayerPrefs.SetString( key, value );
		// Save runs on every call, so a loop of many writes pays the disk cost each time.
		PlayerPrefs.Save();
	}

	public static int GetInt( string key, int defaultValue = 0 )
	{
		return PlayerPrefs.GetInt( key, defaultValue );
	}

	public static void SetInt( string key, int value )
	{
		PlayerPrefs.SetInt( key, value );
		PlayerPrefs.Save();
	}

	public static float GetFloat( string key, float defaultValue = 0.0f )
	{
		return PlayerPrefs.GetFloat( key, defaultValue );
	}

	public static void SetFloat( string key, float value )
	{
		PlayerPrefs.SetFloat( key, value );
		PlayerPrefs.Save();
	}

	// PlayerPrefsにboolはないので 1 / 0 のintで保存する
	public static bool GetBool( string key, bool defaultValue = false )
	{
		// Any nonzero stored int reads as true, so a key written with SetInt(key, 5) reads true
		// here.
		return PlayerPrefs.GetInt( key, defaultValue ? 1 : 0 ) != 0;
	}

	public static void SetBool( string key, bool value )
	{
		// Goes through SetInt, so the value is saved immediately as well.
		SetInt( key, value ? 1 : 0 );
	}

	public static bool HasKey( string key )
	{
		return PlayerPrefs.HasKey( key );
	}

	public static void DeleteKey( string key )
	{
		PlayerPrefs.DeleteKey( key );
		PlayerPrefs.Save();
	}
}
