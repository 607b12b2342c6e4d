/*
 * Base class for components that bind their own fields by name. Awake fills every field marked
 * with the Inject attribute by searching descendant GameObjects by name, then sets IsAwaked, so a
 * subclass that overrides Awake must call base.Awake to get its fields bound. Two editor
 * context-menu commands either set every UnityEngine.Object field to null or run the same binding
 * on all fields, ignoring the attribute. The remaining helpers find descendants by name or path,
 * attach click handlers, toggle button state and visibility, and fade the first UIPanel found in
 * the children.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System;
using EffectUtilitys;
using UIUtilities;

/// <summary>
/// インターセプト用MonoBehaviourベースクラス
/// </summary>
public abstract class BaseMonoBehaviour : MonoBehaviour
{
    /// <summary>
	/// 初期化済か?
	/// </summary>
	public bool IsAwaked { get; set; }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 初期化処理
	/// </summary>
    //------------------------------------------------------------------------------
    public virtual void Awake()
    {
		// Binding runs before IsAwaked is set, so any code that checks IsAwaked sees the fields
		// already filled.
		InjectGameObjects();
		IsAwaked = true;
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 削除
	/// </summary>
    //------------------------------------------------------------------------------
    public virtual void OnDestroy()
    {
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 開始
	/// </summary>
    //------------------------------------------------------------------------------
    public virtual void Start()
    {
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 更新
	/// </summary>
    //------------------------------------------------------------------------------
    public virtual void Update()
    {
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// 更新(遅延)
	/// </summary>
    //------------------------------------------------------------------------------
    public virtual void LateUpdate()
    {
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// GUI更新
	/// </summary>
    //------------------------------------------------------------------------------
	public virtual void OnGUI()
    {
    }
    

    //------------------------------------------------------------------------------
	/// <summary>
	/// インスペクタを使用して設定したFieldをすべてnullにする.
    /// ※プレハブ化する際、別のPrefabのGameObjectをインスペクタで設定してしまった時
    /// 毎回手動での設定の時に使用する
	/// </summary>
    //------------------------------------------------------------------------------
	[ContextMenu("Clear Fields")]
	public void ClearFields()
    {
    	// This covers public and non-public instance fields of the runtime type, but GetFields
    	// does not return private fields declared in base classes.
    	FieldInfo[] fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
    	foreach (FieldInfo field in fields)
    	{
    		// Only fields whose type is UnityEngine.Object or derives from it are cleared, such as
    		// GameObjects, components and assets. Value-type fields and plain object fields keep
    		// their values.
    		if ( typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) )
    		{
    			field.SetValue(this, null);
    		}
    	}
    }

    //------------------------------------------------------------------------------
	/// <summary>
	/// Foldの名前で対象のGameObjectを取得しインスペクタのフィールドに設定する.
    /// ※プレハブ化したスクリプトを変更している際に使用する
	/// </summary>
    //------------------------------------------------------------------------------
	[ContextMenu("Inject Fields")]
	public void InjectFields()
	{
		// Passing true skips the Inject attribute check, so every instance field is searched for.
		// Each name that is not found logs an error.
		InjectGameObjects(true);
	}

    //------------------------------------------------------------------------------
	/// <summary>
	/// Foldの名前で対象のGameObjectを取得しインスペクタのフィールドに設定する.
	/// ※プレハブ化したスクリプトを変更している際に使用する
	/// </summary>
    //------------------------------------------------------------------------------
	void InjectGameObjects(bool isIgnoreAttribute = false)
	{
		FieldInfo[] fields = GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
		foreach (FieldInfo field in fields)
		{
		    // オートバインドのチェック
		    if(!isIgnoreAttribute)
		    {
		        // The inherit flag is false, so the attribute must be placed directly on the
		        // field.
		        object[] attribute = field.GetCustomAttributes(typeof(Inject), false);
                
		        // なければ終了
                if(attribute.Length == 0){
		            continue;
		        }
		    }
            
			// 先にリストに格納する.
			List<string> search_name_list = new List<string>();

			// 完全一致の場合
			search_name_list.Add(field.Name);

			// m_が付いた名前がある場合を削除した名前
			string name = field.Name.Replace("m_", string.Empty);

			// 最初だけ大文字に変換する
			search_name_list.Add(name.Substring(0, 1).ToUpper() + name.Substring(1));

			// 取得優先リストで一致するモノを取得する
			GameObject obj = null;
			// Candidates are tried in order: first the exact field name, then the name with every
			// "m_" removed and its first letter upper-cased. For example, m_defeatUserNameLabel is
			// tried as "m_defeatUserNameLabel" and then as "DefeatUserNameLabel".
			foreach ( string search_name in search_name_list ) {
				obj = gameObject.FindDeep(search_name);
				if ( obj != null ) {
					break;
				}
			}
			
			// A field with no match keeps its current value, and binding moves on to the next
			// field.
			if ( obj == null ) {
				DebugLog.LogError(string.Format("GameObject [{0}] が見つかりません。", field.Name));
				continue;
			}

			// GameObject型の場合は、そのままセットして終了する
            if (field.FieldType == typeof(GameObject))
            {
				// A GameObject field takes the found object itself, with no component lookup.
				field.SetValue(this, obj);
                continue;
            }

			// The component search includes the found object and its inactive children. If no
			// component of the type is found, null is written to the field. A field type that
			// cannot be searched as a component raises ArgumentException, which is caught below,
			// and that field is skipped.
			try
            {
                // 指定したGameObjectを取得する
                Component component = obj.GetComponentInChildren(field.FieldType, true);

                // 見つかった場合なのでフィールドにセットして終了
				field.SetValue(this, component);
            }
            catch(ArgumentException ex)
            {
				DebugLog.LogError (String.Format("[{0}] はInjectタグの対象外です。(フィールド名：{1})",field.FieldType.ToString(),field.Name));
				DebugLog.LogError(ex.ToString());
                continue;
            }
		}
    }

	#region GameObject util

	//------------------------------------------------------------------------------
	/// <summary>
	/// Adds the click action.
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="action">Action.</param>
	protected void AddClickAction(string name, Action action) {
		// If no descendant has this name, or the found object is inactive, no handler is
		// registered.
		GameObject item = gameObject.FindDeep(name);
		if ( item == null ) {
			return;
		}

		// ボタンに設定されたアクションを設定する
		if ( item.activeSelf ) {
			UIButton button = item.GetComponentInChildren<UIButton>();
			if ( button == null ) {
				return;
			}
			
			// Each call adds a new wrapper lambda to the button's onClick list, and the lambda
			// invokes the action passed in.
			EventDelegate.Add(
				button.onClick,
				() => {
					action();
				}
			);
		}
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// 子孫から名前で探す(自分自身は含まない、見つからなければ null)
	/// </summary>
	/// <param name="name">Name.</param>
	/// <param name="includeInactive">非アクティブも対象にするか</param>
	public GameObject FindDeep(string name, bool includeInactive = false) {
		// The search starts at the children, so this object's own name never matches.
		Transform found = _FindDeep(transform, name, includeInactive);
		return found != null ? found.gameObject : null;
	}

	/// <summary>
	/// 子孫から名前で探したオブジェクトのコンポーネント
	/// </summary>
	public T FindDeepComponent<T>(string name, bool includeInactive = false) where T : Component {
		GameObject obj = FindDeep(name, includeInactive);
		// GetComponent looks only on the matched object, not on its children.
		return obj != null ? obj.GetComponent<T>() : null;
	}

	/// <summary>
	/// パス("a/b/c")で探したオブジェクトのコンポーネント
	/// </summary>
	public T FindPathComponent<T>(string path, bool includeInactive = false) where T : Component {
		// Transform.Find also returns inactive objects, so activity is checked here using
		// activeInHierarchy. An inactive ancestor therefore hides the result as well.
		Transform found = transform.Find(path);
		if ( found == null || ( !includeInactive && !found.gameObject.activeInHierarchy ) ) {
			return null;
		}
		return found.GetComponent<T>();
	}

	// Depth first, in child order, so the first match in hierarchy order wins.
	private static Transform _FindDeep(Transform parent, string name, bool includeInactive) {
		for ( int i = 0; i < parent.childCount; i++ ) {
			Transform child = parent.GetChild(i);
			// Skipping an inactive child also skips its whole subtree. For example, a match named
			// "X" under an inactive child is found only when includeInactive is true.
			if ( !includeInactive && !child.gameObject.activeSelf ) {
				continue;
			}
			if ( child.name == name ) {
				return child;
			}
			// The recursion goes as deep as the hierarchy does, and the first match returned ends
			// the search at every level.
			Transform found = _FindDeep(child, name, includeInactive);
			if ( found != null ) {
				return found;
			}
		}
		return null;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// Destroies the self.
	/// </summary>
	protected void DestroySelf() {
		NGUITools.Destroy(this.gameObject);
	}

	/// <summary>
	/// Sets the visible.
	/// </summary>
	/// <param name="visible">If set to <c>true</c> visible.</param>
	public void SetVisible(bool visible) {
		gameObject.SetVisible(visible);
	}

    //--------------------------------------------------------------------------
    /**
	 * @brief   ボタンの有効性のセット
     * @param   name   ボタンの名前を検索
     * @param   enabled    有効性
	 */
    //--------------------------------------------------------------------------
    public void SetButtonEnabled(string name, bool enabled)
    {
        GameObject obj = gameObject.FindDeep(name);
		if(obj == null) {
			return;
		}
        
        // Only an object that is active itself is changed. An inactive button keeps its state.
        if (obj.activeSelf)
        {
            obj.SetButtonEnabled(enabled);
        }
    }
    
    //--------------------------------------------------------------------------
    /**
     * @brief   メソドぼっくすぼたんのセット
     * @param   name   ボタンの名前を検索
     * @param   enabled    有効性
     */
    //--------------------------------------------------------------------------
    public void SetMhtbButtonEnabled(string name, bool enabled)
    {
		GameObject obj = gameObject.FindDeep(name);
		if(obj == null) {
			return;
		}
        
        // As in SetButtonEnabled, an inactive object is left unchanged.
        if (obj.activeSelf)
        {
            obj.SeMhtbtButtonEnabled(enabled);
        }
    }

	/// <summary>
	/// Sets the visiblity root panel.
	/// </summary>
	/// <param name="visiblity">If set to <c>true</c> visiblity.</param>
	/// <param name="duration">Duration.</param>
	public void SetVisiblityRootPanel(bool visiblity, float duration = 0.0f){
		
		//ルートのパネルの取得(1つ目のパネル)
		UIPanel panel = GetComponentInChildren<UIPanel>();
		// Only the first UIPanel returned by GetComponentInChildren is affected. If there is none,
		// nothing happens.
		if( panel == null){
			return;
		}
		
		//即時反映
		if(duration <= 0f){
			// A zero or negative duration sets alpha to exactly 1 or 0 at once.
			panel.alpha = visiblity == true? 1: 0;
		} else {
			// The fade endpoints are fixed at 0 and 1, not taken from the panel's current alpha.
			IEnumerator anim = EffectUtility.SmoothTimer((float val) => {
				panel.alpha = visiblity == true? Mathf.Lerp(0f, 1f, val): Mathf.Lerp( 1f, 0f, val );
			}, duration );
			// The fade is started on this component, so it stops if this component is disabled or
			// destroyed.
			StartCoroutine( anim );
		}
		
	}
	#endregion

}
