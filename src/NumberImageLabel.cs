/*
 * Shows a string as a row of sprites, one clone of a hidden template per character, laid out by a
 * UITable added in Awake.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 指定数のスプライトを連結して生成する.
/// </summary>
public class NumberImageLabel : BaseMonoBehaviour {
	[SerializeField] 
	private	GameObject showSprite;
    private UITable m_objNumberTable;
    List< GameObject > m_numberObjList = new List<GameObject>();
    /// <summary>
    /// Awake関数
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        m_objNumberTable = gameObject.AddComponent<UITable>();
        m_objNumberTable.pivot = UIWidget.Pivot.Left;
        showSprite.SetActive(false);
    }
    public void SetValue(string value)
    {
        if(m_objNumberTable != null)
        {
            // Destroys the previous clones so repeated calls replace the row rather than append to
            // it; this happens only once Awake has created the table.
            m_numberObjList.ForEach(x => Destroy(x));
            m_numberObjList.Clear();
        }
        for (int i = 0; i < value.Length;++i )
        {
            GameObject obj= GameObject.Instantiate(showSprite) as GameObject;
            obj.SetActive(true);
            m_numberObjList.Add(obj);
            UISprite spct = obj.GetComponent<UISprite>();
            // Each character is used as a sprite name, so "120" produces sprites named 1, 2 and 0;
            // an empty string leaves the label empty.
            spct.spriteName = value[i].ToString();
            SpriteUtility.AdjustWidthAspectRate(spct);
            obj.transform.parent = transform;
            obj.transform.localScale = Vector3.one;
        }
        m_objNumberTable.repositionNow = true;
    }
}
