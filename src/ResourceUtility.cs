using UnityEngine;
using System;

/**
 * @class ResourceUtility
 * @brief プレハブの生成です。ダウンロード済みのアセットバンドルにあればそれを、なければResourcesのものを使います。
 **/
public static class ResourceUtility
{
	//--------------------------------------------------------------------------
	/**
	 * @brief   プレハブを生成する
	 * @param   path                Resources / アセットバンドルのパス
	 * @param   isResetTransform    位置・回転・スケールを初期値にする
	 * @return  生成したオブジェクト。プレハブがなければnull
	 */
	//--------------------------------------------------------------------------
	public static GameObject InstantiatePrefab( string path, bool isResetTransform = false )
	{
		GameObject prefab = _LoadPrefab( path );
		if( prefab == null )
		{
			DebugLog.LogError( "プレハブがありません：" + path );
			return null;
		}

		GameObject obj = UnityEngine.Object.Instantiate( prefab );
		if( isResetTransform )
		{
			obj.ResetTransform();
		}
		return obj;
	}

	//--------------------------------------------------------------------------
	/**
	 * @brief   プレハブを生成して parent の子にする(レイヤーも親に合わせる)
	 */
	//--------------------------------------------------------------------------
	public static GameObject InstantiatePrefab( GameObject parent, string path, bool isResetTransform = false )
	{
		GameObject obj = InstantiatePrefab( path );
		if( obj == null )return null;

		if( parent != null )
		{
			obj.transform.SetParent( parent.transform, false );
			obj.layer = parent.layer;
		}
		if( isResetTransform )
		{
			obj.ResetTransform();
		}
		return obj;
	}

	// シーン上のオブジェクト(テンプレート)を複製する
	public static GameObject InstantiatePrefab( GameObject original )
	{
		if( original == null )return null;
		return UnityEngine.Object.Instantiate( original );
	}

	// 実行している端末の種類(リソースのダウンロードで送る)
	public static NetworkDefine.PLAT_FORM_TYPE GetCurrentPlatformType()
	{
#if UNITY_ANDROID
		return NetworkDefine.PLAT_FORM_TYPE.PLAT_FORM_TYPE_ANDROID;
#elif UNITY_IOS
		return NetworkDefine.PLAT_FORM_TYPE.PLAT_FORM_TYPE_IOS;
#elif UNITY_STANDALONE_WIN
		return NetworkDefine.PLAT_FORM_TYPE.PLAT_FORM_TYPE_WIN;
#else
		return NetworkDefine.PLAT_FORM_TYPE.PLAT_FORM_TYPE_COMMON;
#endif
	}

	private static GameObject _LoadPrefab( string path )
	{
		if( string.IsNullOrEmpty( path ) )return null;

		if( System.IO.File.Exists( GameDefines.Constants.GetDownloadPath( path ) ) )
		{
			GameObject bundlePrefab = AssetBundleUtility.LoadAsset<GameObject>( path );
			if( bundlePrefab != null )return bundlePrefab;
		}
		return Resources.Load<GameObject>( path );
	}
}
