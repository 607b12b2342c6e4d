/*
 * Loads assets from bundle files saved in the download directory, and falls back to the app's
 * Resources when no such file exists. LoadAsset does the work synchronously; the callback-style
 * methods call it and pass the result straight to ActionUtility.Call, with no background loading.
 * Each load opens the bundle, takes one asset and unloads the bundle again, so nothing stays
 * cached between calls.
 */
using UnityEngine;
using System;
using System.IO;

/**
 * @class AssetBundleUtility
 * @brief リソースダウンロードで保存したアセットバンドル(GameDefines.Constants.GetDownloadDir() 以下の
 *        "名前 + ASSETBUNDLE_EXTENSION")からアセットを読み込みます。
 *        バンドルの中のアセットは同じ名前のもの、なければバンドルの最初のアセットです。
 **/
public static class AssetBundleUtility
{
	public const string ASSETBUNDLE_EXTENSION = ".unity3d";

	//--------------------------------------------------------------------------
	/**
	 * @brief   ダウンロード済みのバンドルからアセットを読む。ダウンロードされていなければnull
	 */
	//--------------------------------------------------------------------------
	public static T LoadAsset<T>( string name ) where T : UnityEngine.Object
	{
		if( string.IsNullOrEmpty( name ) )return null;

		string path = GameDefines.Constants.GetDownloadPath( name );
		if( !File.Exists( path ) )
		{
			DebugLog.LogError( "アセットバンドルがありません：" + path );
			return null;
		}

		AssetBundle bundle = AssetBundle.LoadFromFile( path );
		if( bundle == null )return null;

		// The lookup uses only the file name, so "dir/foo" looks for "foo"; if that misses, the
		// bundle's first listed asset is tried, which gives some asset even when names differ, or
		// null if it is not of type T.
		T asset = bundle.LoadAsset<T>( Path.GetFileName( name ) );
		if( asset == null )
		{
			string[] names = bundle.GetAllAssetNames();
			if( names != null && names.Length > 0 )
			{
				asset = bundle.LoadAsset<T>( names[0] );
			}
		}
		// アセットは残してバンドルだけ解放する
		bundle.Unload( false );
		return asset;
	}

	public static void LoadAssetAsync<T>( string name, Action<T> callback ) where T : UnityEngine.Object
	{
		ActionUtility.Call( callback, LoadAsset<T>( name ) );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ダウンロード済み(圧縮)のバンドルから読んで返す。なければnullを返す
	 */
	//--------------------------------------------------------------------------
	public static void LoadCompressedAssetFromPersistentData( string name, Action<UnityEngine.Object> callback )
	{
		ActionUtility.Call( callback, LoadAsset<UnityEngine.Object>( name ) );
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   ダウンロード済みならバンドルから、まだならアプリに入っているもの(Resources)を返す
	 */
	//--------------------------------------------------------------------------
	public static void LoadCompressedAssetsOrDownload( string name, Action<UnityEngine.Object> callback )
	{
		// This uses the same download path as LoadAsset, so an existing file is always read from
		// the bundle and Resources is used only when the file is absent.
		if( File.Exists( GameDefines.Constants.GetDownloadPath( name ) ) )
		{
			LoadCompressedAssetFromPersistentData( name, callback );
			return;
		}
		ActionUtility.Call( callback, Resources.Load( name ) );
	}
}
