/*
 * Plays the opening animation of the result-detail background, then hands over to the points
 * table. StartCutIn instantiates the prefab, puts the confetti under it and starts the coroutine.
 * The coroutine fills the shadow, scales in the label, dims the screen, draws the vertical and
 * then the horizontal lines. It then starts BattleResultDetail2Component with DestroySelf as its
 * end callback, so the background lives until the table calls back.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class BattleResultDetailBackComponent : MonoBehaviour
{
    private static BattleResultDetailBackComponent _instance = null;

    // スクロールバー下地
    [SerializeField]
    private UISprite m_resultShadow;

    // ラベル1
    [SerializeField]
    private UISprite m_resultLabel;

    [SerializeField]
    private UISprite[] m_vLineList;

    [SerializeField]
    private UISprite[] m_hLineList;

    [SerializeField]
    private UISprite m_grayscale;

    private bool m_isDelete = false;

    /// <summary>
    /// act is called only on a failure path; on success it is neither stored nor called, and the
    /// confetti is reparented only once instantiation succeeds.
    /// </summary>
    public static void StartCutIn(GameObject confetti, Action act)
    {
        // プレハブファイルの読み込み
        UnityEngine.Object obj = Resources.Load("Cutin/BattleResultDetail/BattleResultDetailBack");

        if (obj == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }

        // プレハブの生成
        GameObject cutObj = Instantiate(obj, Vector3.zero, Quaternion.identity) as GameObject;

        if (cutObj == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }

        confetti.transform.parent = cutObj.transform;

        _instance = cutObj.GetComponent<BattleResultDetailBackComponent>();

        if (_instance == null)
        {
            if (act != null)
            {
                act();
            }

            return;
        }
        _instance.Initialize();

        return;
    }


    public static BattleResultDetailBackComponent GetInstance()
    {
        return _instance;
    }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (m_isDelete == true)
        {
            UnityEngine.Object.Destroy(this.gameObject);
            m_isDelete = false;
        }
    }




    public void Initialize()
    {
        StartCoroutine (_UpdateEffect ());
    }



	private IEnumerator _UpdateEffect(){
        SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
        SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();

        // Every animated part is reset to hidden or empty first, so nothing shows in its final
        // state before its step runs.
        m_grayscale.alpha = 0;

        m_resultShadow.fillAmount = 0;

        m_resultLabel.gameObject.SetActive (false);

        foreach (var line in m_hLineList)
        {
            line.fillAmount = 0;
        }

        foreach (var line in m_vLineList)
        {
            line.fillAmount = 0;
        }

        float t = 0;
        float duration = 1.5f;

        SfxDefines.SFX_INIT_PARAM init_param = new SfxDefines.SFX_INIT_PARAM();
        init_param.sfxId = 9400;
        init_param.pos = new Vector3(0.0f, -2.0f, 0);
        init_param.layerName = "UI";
        sfxManager.GenerateSfx(init_param, null, null);

        duration = 0.15f;

        // Each step uses the same pattern: t starts at 1 when duration is zero or negative,
        // skipping the loop; otherwise it grows by deltaTime / duration each frame. For example,
        // 0.15 seconds at 60 frames per second takes about 9 frames.
        t = duration <= 0 ? 1 : 0;

        while (t < 1)
        {
            t += UnityEngine.Time.deltaTime / duration;

            m_resultShadow.fillAmount = t;

            yield return null;
        }
        m_resultLabel.gameObject.SetActive(true);

        duration = 0.2f;

        t = duration <= 0 ? 1 : 0;

        while (t < 1)
        {
            t += UnityEngine.Time.deltaTime / duration;

            // Mathf.Lerp clamps t, so the scale shrinks from 5 to exactly 1 even when t passes 1
            // on the last frame.
            float t2 = Mathf.Lerp(5, 1, t);
            m_resultLabel.transform.localScale = new Vector3(t2, t2, t2);

            m_resultLabel.alpha = t;

            if (t >= 1)
            {
                break;
            }
            yield return null;
        }


        // ほんのり暗く
        duration = 2.0f;
        // The alpha rises to 0.25 over about 0.5 seconds (0.25 × 2.0); after the loop it is set to
        // exactly 0.25 to remove any overshoot.
        t = 0;
        while (t < 0.25f)
        {
            t += Time.deltaTime / duration;

            m_grayscale.alpha = t;

            if (t >= 0.25f)
            {
                break;
            }
            yield return null;
        }
        m_grayscale.alpha = 0.25f;

        // 縦線
        soundManager.GenerateSE(114, 0.0f, false);
        duration = 0.15f;

        t = duration <= 0 ? 1 : 0;

        while (t < 1)
        {
            t += UnityEngine.Time.deltaTime / duration;

            for (int i = 0; i < m_vLineList.Length; i++)
            {
                m_vLineList[i].fillAmount = t;
            }

            yield return null;
        }

        // The horizontal lines start only after the vertical ones are fully drawn, with the same
        // sound.
        soundManager.GenerateSE(114, 0.0f, false);
        duration = 0.15f;

        t = duration <= 0 ? 1 : 0;

        while (t < 1)
        {
            t += UnityEngine.Time.deltaTime / duration;

            for (int i = 0; i < m_hLineList.Length; i++)
            {
                m_hLineList[i].fillAmount = t;
            }

            yield return null;
        }

        // 履歴表示からスタート
        BattleResultDetail2Component.StartCutIn(DestroySelf);

        yield return null;

	}

    /// <summary>
    /// Passed to BattleResultDetail2Component.StartCutIn as its end callback, so it runs when the
    /// table's Next is called, or at once if the table cannot be created.
    /// </summary>
    private void DestroySelf()
    {
        NGUITools.Destroy(this.gameObject);
    }


    /// <summary>
    /// Update does the destroy on the next frame.
    /// </summary>
    public void RequestDelete()
    {
        m_isDelete = true;
    }
}
