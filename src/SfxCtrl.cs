/*
 * Wraps one spawned effect: Initialize loads it from Resources at once or through ResourceManager
 * asynchronously, and InitializeSfx instantiates it, applies an optional layer, resets shaders and
 * collects its particle systems and enabled animators. Until the instance exists, transform,
 * parent, layer and destroy-request calls are queued for Update to replay. Update flags the effect
 * once nothing lives or loops and every tracked animator has run through; Destroy frees it and
 * fires the end callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SfxCtrl
{
	private SfxDefines.SFX_INIT_PARAM m_initParam;
	private GameObject m_sfxObject;
	private bool m_isRequestDestroy;
	/// <summary>
	/// Set only by Destroy; IsDestroied is also true while loading, so SetOnEndAction relies on
	/// this flag instead.
	/// </summary>
	private bool m_isDestroyed;

	private System.Action<SfxCtrl> m_onEndAction;
	private System.Action<SfxCtrl, GameObject> m_onGenerated;
	private List<ParticleSystem> m_particleSystemList = new List<ParticleSystem>();
	private List<Animator> m_animatorList = new List<Animator>();

	private bool m_visible = true;

	/// <summary>
	/// Calls made before the instance exists; Update replays one per frame in call order, so three
	/// queued calls take three frames.
	/// </summary>
	private Queue<System.Action> m_taskQueue = new Queue<System.Action>();
    
	public void Initialize(SfxDefines.SFX_INIT_PARAM sfxInitParam, System.Action<SfxCtrl> onEndAction = null, System.Action<SfxCtrl, GameObject> onGenerated = null)
	{
		m_initParam = sfxInitParam;
		m_onEndAction = onEndAction;
		m_onGenerated = onGenerated;

		_GenerateSfx();
	}

	/// <summary>
	/// Skipped while loading as well, since IsDestroied is true until the instance exists.
	/// </summary>
	public void PauseSfx()
	{
		if (IsDestroied() || IsRequestDestroy())
		{
			return;
		}
		foreach (var ps in m_particleSystemList)
		{
			ps.Pause();
		}
	}
	
	public void PlaySfx()
	{
		if (IsDestroied() || IsRequestDestroy())
		{
			return;
		}
		foreach (var ps in m_particleSystemList)
		{
			if (ps.isPaused)
			{
				ps.Play();
			}
		}
	}

	public int GetHandle()
	{
		return m_initParam.handle;
	}

	public void Update()
	{
		if (m_sfxObject != null && m_taskQueue.Count > 0)
		{
			ActionUtility.Call(m_taskQueue.Dequeue());
		}

		bool isAllParticleDisappearnce = true;
		foreach (ParticleSystem ps in m_particleSystemList)
		{
			// A looping system counts as alive, so a looping effect never ends on its own and
			// needs RequestDestroy or Destroy.
			if (ps != null && (ps.IsAlive() || ps.loop))
			{
				isAllParticleDisappearnce = false;
			}
		}

		bool isAnimationFinished = true;
		foreach (Animator anim in m_animatorList)
		{
			// Layer 0 only; normalizedTime reaches 1 after one full pass, so 0.5 keeps the effect
			// alive.
			if (anim.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				isAnimationFinished = false;
			}
		}

		// With no particle systems and no animators both flags stay true, so the effect is flagged
		// on its first Update after creation; tearing down is left to Destroy.
		if (m_sfxObject != null &&
			isAnimationFinished &&
			isAllParticleDisappearnce)
		{
			m_isRequestDestroy = true;
		}
	}

	public Vector3 GetPosition()
	{
		if (m_sfxObject != null)
		{
			return m_sfxObject.transform.position;
		}
		return Vector3.zero;
	}

	/// <summary>
	/// Before the instance exists the call is captured with its argument and replayed by Update;
	/// the other setters here work the same way.
	/// </summary>
	public void SetPosition(Vector3 pos)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetPosition(pos));
		}
		else
		{
			m_sfxObject.transform.position = pos;
		}
	}


	public void SetLocalPosition(Vector3 pos)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetLocalPosition(pos));
		}
		else
		{
			m_sfxObject.transform.localPosition = pos;
		}
	}

	public void SetRotation(Quaternion quat)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetRotation(quat));
		}
		else
		{
			m_sfxObject.transform.rotation = quat;
		}
	}

	public void SetLocalRotation(Quaternion quat)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetLocalRotation(quat));
		}
		else
		{
			m_sfxObject.transform.localRotation = quat;
		}
	}

	/// <summary>
	/// Not queued: only the last value set while loading is applied, by InitializeSfx.
	/// </summary>
	public void SetVisible(bool visible)
	{
		m_visible = visible;
		if (m_sfxObject != null)
		{
			m_sfxObject.SetActive(visible);
		}
	}

	public bool IsRequestDestroy()
	{
		return m_isRequestDestroy;
	}

	public void RequestDestroy()
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => RequestDestroy());
		}
		else
		{
			m_isRequestDestroy = true;
		}
	}

	/// <summary>
	/// Passes ResourceManager the same key the asset-bundle mode loads, whichever mode was used,
	/// and sets m_isDestroyed before the end callback runs.
	/// </summary>
	public void Destroy()
	{
		ResourceManager.GetInstance().RequestDestroy("sfx" + GetSfxFileName());

		GameObject.Destroy(m_sfxObject);
		m_sfxObject = null;
		m_isDestroyed = true;

		ActionUtility.Call(m_onEndAction, this);
	}

	public bool IsDestroied()
	{
		return m_sfxObject == null;
	}

	public void SetOnEndAction(System.Action<SfxCtrl> action)
	{
		if (m_isDestroyed)
		{
			ActionUtility.Call(action, this);
		}
		else
		{
			m_onEndAction = action;
		}
	}

	public void SetParent(Transform parent)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetParent(parent));
		}
		else
		{
			// worldPositionStays is false, so the instance keeps its local position, rotation and
			// scale relative to the new parent.
			m_sfxObject.transform.SetParent(parent, false);
		}
	}

	public void SetLayer(int layer)
	{
		if (m_sfxObject == null)
		{
			m_taskQueue.Enqueue(() => SetLayer(layer));
		}
		else
		{
			m_sfxObject.gameObject.layer = layer;
			// Iterating a Transform visits only direct children, so deeper descendants keep their
			// layer, unlike the layerName pass in InitializeSfx.
			foreach (Transform child in m_sfxObject.transform)
			{
				child.gameObject.layer = layer;
			}
		}
	}

	private string GetSfxFileName()
	{
		// Positive IDs are zero-padded to seven digits, negatives bracketed: 6600 gives 0006600,
		// -12 gives [0000012].
		return m_initParam.sfxId.ToString("0000000;[0000000]");
	}

	private void _GenerateSfx()
	{
		string resourceName = null;
		GameObject go = null;
		switch (m_initParam.generateMode)
		{
			case SfxDefines.GENERATE_MODE.ASSET_BUNDLE:
				resourceName = "sfx" + GetSfxFileName();
				ResourceManager.GetInstance().LoadAssetAsync(resourceName, obj =>
				{
					InitializeSfx(obj);
				});
				break;

			case SfxDefines.GENERATE_MODE.PREFAB:
				resourceName = "Sfx/sfx" + GetSfxFileName();
				go = Resources.Load<GameObject>(resourceName);
				InitializeSfx(go);
				// InitializeSfx has already run with null, flagging the effect and passing null to
				// m_onGenerated, before this log.
				if (go == null)
				{
					DebugLog.LogError("リソースが見つかりません." + resourceName);
				}
				break;
		}
	}

	/**
	 * エフェクト初期化処理
	 */
	private void InitializeSfx(Object resource)
	{
		if (resource == null)
		{
			m_isRequestDestroy = true;
			ActionUtility.Call(m_onGenerated, this, null);
			return;
		}

		m_sfxObject = (GameObject.Instantiate(resource, m_initParam.pos, m_initParam.quat) as GameObject);
		if (!string.IsNullOrEmpty(m_initParam.layerName))
		{
			m_sfxObject.layer = LayerMask.NameToLayer(m_initParam.layerName);
			Transform[] childTransroms = m_sfxObject.GetComponentsInChildren<Transform>();
			foreach (var t in childTransroms)
			{
				t.gameObject.layer = LayerMask.NameToLayer(m_initParam.layerName);
			}
		}

		if (m_sfxObject == null)
		{
			return;
		}
		
		// 化けるので、Shaderを再設定する
		Renderer[] renderers = m_sfxObject.GetComponentsInChildren<Renderer>();
		foreach (var r in renderers)
		{
			Material[] materials = r.materials;
			foreach (Material m in materials)
			{
				string shadarName = m.shader.name;
				Shader shader = Shader.Find(shadarName);
				m.shader = shader;
			}
		}

		Renderer renderer = m_sfxObject.GetComponent<Renderer>();
		if (renderer != null)
		{
			Material[] materials = renderer.materials;
			foreach (Material m in materials)
			{
				string shadarName = m.shader.name;
				Shader shader = Shader.Find(shadarName);
				m.shader = shader;
			}
		}

        if (m_initParam.parentName != null)
		{
			GameObject parentGameObject = GameObjectUtility.FindOrCreate(m_initParam.parentName);
			m_sfxObject.transform.parent = parentGameObject.transform;
		}

		ParticleSystem[] pss = m_sfxObject.GetComponentsInChildren<ParticleSystem>();
		for (int i = 0; i < pss.Length; i ++)
		{
			ParticleSystem ps = pss[i];
			if (ps == null)
			{
				continue;
			}
			
			if (m_initParam.scale != null)
			{
				ps.scalingMode = ParticleSystemScalingMode.Local;
				ps.transform.localScale = m_initParam.scale.Value;
			}
			
			m_particleSystemList.Add(ps);
		}

		Animator[] animators = m_sfxObject.GetComponentsInChildren<Animator>();
		for (int i = 0; i < animators.Length; i ++)
		{
			// Only animators enabled at creation are tracked; enabling one later does not hold the
			// effect open.
			if (!animators[i].enabled)
			{
				continue;
			}
			m_animatorList.Add(animators[i]);
		}

		// RenderFrontSfx's Start runs only once the object is active, so a hidden effect gets its
		// render queue when first shown.
		m_sfxObject.AddComponent<RenderFrontSfx>();
		m_sfxObject.SetActive(m_visible);
		ActionUtility.Call(m_onGenerated, this, m_sfxObject);
	}
}
