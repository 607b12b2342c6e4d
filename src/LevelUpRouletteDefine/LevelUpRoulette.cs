using UnityEngine;
using System.Collections;
#if ELDATEC_SDK
#endif
namespace LevelUpRouletteDefine
{
	public class LevelUpRoulette : BaseMonoBehaviour
	{
		private Script_SpriteStudio_PartsRoot m_lvupRoulette;
		[SerializeField]
		private GameObject m_rouletteFadeGroup;
		[SerializeField]
		private UISprite m_rouletteFade;
		[SerializeField]
		private UISprite m_sprtArrow;
		[SerializeField]
		private GameObject m_arrowRoot;
		[SerializeField]
		private Camera m_sfxCamera;
		[SerializeField]
		private Camera m_spriteStudioCamera;
		[SerializeField]
		private GameObject m_pointPanel;
		[SerializeField]
		private UISprite m_sprtExcellent;
		[SerializeField]
		private UISprite m_sprtGreat;
		[SerializeField]
		private UISprite m_sprtGood;
		[SerializeField]
		private UISprite m_sprtNice;
		[SerializeField]
		private UISprite m_arrowTitle;
		[SerializeField]
		private UILabel m_lblGrouthPoint;
		[SerializeField]
		private UISprite m_levelWindow;
		[SerializeField]
		private UILabel m_lblLevel;
		[SerializeField]
		private GameObject m_blockCollider;
		[SerializeField]
		private GameObject m_spsdRouletteParent;
		[SerializeField]
		private GameObject m_3dAnchor;
		private LvupRouletteInitParam m_initParam;

		public static LevelUpRoulette CreateInstance(LvupRouletteInitParam param)
		{
			GameObject gameObject = ResourceUtility.InstantiatePrefab("Scene/Training/LevelUpRoulette", true);
			LevelUpRoulette component = gameObject.GetComponent<LevelUpRoulette>();
			component.m_initParam = param;
			return component;
		}

		public override void OnDestroy()
		{
			base.OnDestroy();
			UIUtilities.UIUtility.ReleaseObject(m_lvupRoulette);
			m_lvupRoulette = null;
			this.m_rouletteFadeGroup = null;
			this.m_rouletteFade = null;
			this.m_sprtArrow = null;
			this.m_arrowRoot = null;
			this.m_sfxCamera = null;
			this.m_spriteStudioCamera = null;
			this.m_pointPanel = null;
			this.m_sprtExcellent = null;
			this.m_sprtGreat = null;
			this.m_sprtGood = null;
			this.m_sprtNice = null;
			this.m_arrowTitle = null;
			this.m_lblGrouthPoint = null;
			this.m_levelWindow = null;
			this.m_lblLevel = null;
			this.m_blockCollider = null;
			this.m_spsdRouletteParent = null;
			this.m_3dAnchor = null;
		}

		public override void Awake()
		{
			base.Awake();
			this.m_sprtExcellent.gameObject.SetActive(false);
			this.m_sprtGreat.gameObject.SetActive(false);
			this.m_sprtGood.gameObject.SetActive(false);
			this.m_sprtNice.gameObject.SetActive(false);
			this.m_sfxCamera.enabled = false;
			this.m_spriteStudioCamera.gameObject.SetActive(false);
			this.m_blockCollider.SetActive(true);
			this.m_sprtArrow.gameObject.SetActive(false);
			this.m_arrowTitle.gameObject.SetActive(false);
			this.m_levelWindow.gameObject.SetActive(false);
			this.m_sprtExcellent.gameObject.SetActive(false);
			this.m_sprtGreat.gameObject.SetActive(false);
			this.m_sprtGood.gameObject.SetActive(false);
			this.m_sprtNice.gameObject.SetActive(false);
			this.m_pointPanel.gameObject.SetActive(false);
		}

		public void SetClickAction(System.Action onClick)
		{
			ButtonHandler buttonHandler = this.m_blockCollider.GetComponentInChildren<ButtonHandler>();
			if (buttonHandler != null)
			{
				buttonHandler.SetClickAction(onClick);
			}
		}

		public IEnumerator UpdateCoroutine()
		{
			HeroModel heroModel = this.m_initParam.heroModel;
			heroModel.transform.parent = m_3dAnchor.transform;
			heroModel.transform.localPosition = Vector3.zero;
			yield return new WaitUntil(new System.Func<bool>(this.m_initParam.heroModel.IsGenerated));
			NGUITools.SetLayer(heroModel.gameObject, m_3dAnchor.layer);
			heroModel.PlayAnime("Victory");
			bool loadEnd = false;
			Object resSpriteStudio = null;
			AssetBundleUtility.LoadCompressedAssetFromPersistentData("levelup_roulette", delegate(Object o)
			{
				loadEnd = true;
				resSpriteStudio = o;
			});
			yield return new WaitUntil(delegate
			{
				return loadEnd;
			});
			if (resSpriteStudio == null)
			{
				this.m_blockCollider.SetActive(false);
				DestroySelf();
				yield break;
			}
			GameObject spriteStudio = Object.Instantiate(resSpriteStudio, Vector3.zero, Quaternion.identity) as GameObject;
			if (spriteStudio == null)
			{
				this.m_blockCollider.SetActive(false);
				DestroySelf();
				yield break;
			}
			spriteStudio.transform.parent = m_spsdRouletteParent.transform;
			spriteStudio.transform.localPosition = Vector3.zero;
			spriteStudio.transform.localRotation = Quaternion.identity;
			spriteStudio.transform.localScale = Vector3.one;
			yield return null;
			m_lvupRoulette = Library_SpriteStudio.UtilityParts.InstanceGetRoot(spriteStudio);
			if (m_lvupRoulette == null)
			{
				this.m_blockCollider.SetActive(false);
				DestroySelf();
				yield break;
			}
			m_lvupRoulette.OffsetFrameStart = 0;
			m_lvupRoulette.OffsetFrameEnd = 1;
			m_lvupRoulette.gameObject.SetActive(false);
			SoundManager soundManager = GameManager.GetInstance().GetSoundManager();
			this.m_lblLevel.gameObject.SetActive(true);
			string msg = ParameterManager.GetInstance().GetMessage("IDC_TEXT_0000167", new object[0]);
			UIUtilities.UIUtility.SetLabelInChildren(this.m_lblLevel.gameObject, string.Format(msg, this.m_initParam.beforeLevel, this.m_initParam.afterLevel));
			yield return new WaitForSeconds(0.3f);
			this.m_arrowTitle.gameObject.SetActive(true);
			float v = 3f;
			this.m_arrowTitle.transform.localScale = new Vector3(v, v, v);
			this.m_arrowTitle.alpha = 0f;
			float duration = 0.2f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_arrowTitle.alpha = elapsedTime;
				v = Mathf.Lerp(3f, 1f, elapsedTime);
				this.m_arrowTitle.transform.localScale = new Vector3(v, v, v);
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			this.m_lvupRoulette.gameObject.SetActive(true);
			this.m_spriteStudioCamera.gameObject.SetActive(true);
			this.m_lvupRoulette.RateTimeAnimation = 1f;
			bool ssdEnd = false;
			this.m_lvupRoulette.OffsetFrameStart = 133;
			this.m_lvupRoulette.OffsetFrameEnd = -12;
			this.m_lvupRoulette.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
			this.m_lvupRoulette.FunctionPlayEnd = delegate(GameObject g)
			{
				ssdEnd = true;
				return true;
			};
			this.m_rouletteFadeGroup.SetActive(true);
			this.m_rouletteFade.alpha = 0f;
			duration = 0.3f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_rouletteFade.alpha = elapsedTime - 0.5f;
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			yield return new WaitUntil(delegate
			{
				return ssdEnd;
			});
			this.m_sprtArrow.gameObject.SetActive(true);
			this.m_arrowRoot.transform.localRotation = Quaternion.identity;
			duration = 0.3f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_sprtArrow.alpha = elapsedTime;
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			yield return new WaitForSeconds(0.3f);
			this.m_sfxCamera.enabled = true;
			IEnumerator updateRoulette = LevelUpRouletteHelper.UpdateRoulette(this.m_initParam.growthPoint, m_lvupRoulette, m_arrowRoot, m_spriteStudioCamera, m_sfxCamera, m_sprtArrow);
			while (updateRoulette.MoveNext())
			{
				yield return null;
			}
			int arrowIndex = (int)updateRoulette.Current;
			int sfxId = 36900;
			int seId = 176;
			int awardSeId = 164;
			float mojiSize = 1f;
			int start = 0;
			int end = 0;
			switch (arrowIndex)
			{
			case 0:
				start = 0;
				end = 24;
				this.m_sprtExcellent.gameObject.SetActive(false);
				this.m_sprtGreat.gameObject.SetActive(false);
				this.m_sprtGood.gameObject.SetActive(false);
				this.m_sprtNice.gameObject.SetActive(true);
				sfxId = 36900;
				seId = 176;
				awardSeId = 164;
				break;
			case 1:
				start = 25;
				end = 50;
				this.m_sprtExcellent.gameObject.SetActive(false);
				this.m_sprtGreat.gameObject.SetActive(false);
				this.m_sprtGood.gameObject.SetActive(true);
				this.m_sprtNice.gameObject.SetActive(false);
				sfxId = 36910;
				seId = 185;
				awardSeId = 164;
				break;
			case 2:
				start = 51;
				end = 75;
				this.m_sprtExcellent.gameObject.SetActive(false);
				this.m_sprtGreat.gameObject.SetActive(true);
				this.m_sprtGood.gameObject.SetActive(false);
				this.m_sprtNice.gameObject.SetActive(false);
				sfxId = 36920;
				seId = 186;
				awardSeId = 163;
				break;
			case 3:
				start = 76;
				end = 107;
				this.m_sprtExcellent.gameObject.SetActive(true);
				this.m_sprtGreat.gameObject.SetActive(false);
				this.m_sprtGood.gameObject.SetActive(false);
				this.m_sprtNice.gameObject.SetActive(false);
				sfxId = 37000;
				seId = 187;
				awardSeId = 163;
				mojiSize = 2f;
				break;
			}
			end -= 160;
			this.m_lvupRoulette.OffsetFrameStart = start;
			this.m_lvupRoulette.OffsetFrameEnd = end;
			this.m_lvupRoulette.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
			this.m_lblGrouthPoint.text = (arrowIndex + 1).ToString();
			yield return new WaitForSeconds(0.3f);
			SfxManager sfxManager = GameManager.GetInstance().GetSfxManager();
			SfxDefines.SFX_INIT_PARAM initParam = default(SfxDefines.SFX_INIT_PARAM);
			initParam.sfxId = sfxId;
			initParam.generateMode = SfxDefines.GENERATE_MODE.PREFAB;
			initParam.pos = new Vector3(0f, -0.17f, 0f);
			initParam.layerName = "LevelUpArrow";
			sfxManager.GenerateSfx(initParam, null, null);
			yield return new WaitForSeconds(0.1f);
			this.m_pointPanel.gameObject.SetActive(true);
			UIPanel point = this.m_pointPanel.GetComponent<UIPanel>();
			point.alpha = 1f;
			duration = 0.2f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				v = Mathf.Lerp(0f, mojiSize, elapsedTime);
				this.m_pointPanel.transform.localScale = new Vector3(v, v, v);
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			duration = 0.2f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				v = Mathf.Lerp(mojiSize, 0.5f, elapsedTime);
				this.m_pointPanel.transform.localScale = new Vector3(v, v, v);
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			soundManager.GenerateSE(awardSeId, 0f, false);
			soundManager.GenerateSE(seId, 0f, false);
			yield return new WaitForSeconds(1f);
			yield return new WaitForSeconds(1f);
			this.m_levelWindow.gameObject.SetActive(true);
			yield return new WaitForSeconds(1.5f);
			this.m_levelWindow.gameObject.SetActive(false);
			this.m_lblLevel.gameObject.SetActive(false);
			duration = 0.1f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				v = Mathf.Lerp(0.5f, 1f, elapsedTime);
				this.m_pointPanel.transform.localScale = new Vector3(v, v, v);
				point.alpha = 1f - elapsedTime;
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			duration = 0.3f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_sprtArrow.alpha = 1f - elapsedTime;
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			ssdEnd = false;
			this.m_lvupRoulette.OffsetFrameStart = 150;
			this.m_lvupRoulette.OffsetFrameEnd = -2;
			this.m_lvupRoulette.AnimationPlay(-1, 1, -1, 0f, Script_SpriteStudio_PartsRoot.PlayStyle.NO_CHANGE, string.Empty, int.MinValue, string.Empty, int.MaxValue);
			this.m_lvupRoulette.FunctionPlayEnd = delegate(GameObject g)
			{
				ssdEnd = true;
				return true;
			};
			duration = 0.3f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_rouletteFade.alpha = 0.5f - (elapsedTime - 0.5f);
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			this.m_rouletteFadeGroup.SetActive(false);
			this.m_rouletteFade.alpha = 0f;
			this.m_sprtArrow.gameObject.SetActive(false);
			v = 1f;
			this.m_arrowTitle.transform.localScale = new Vector3(v, v, v);
			this.m_arrowTitle.alpha = 1f;
			duration = 0.2f;
			for (float elapsedTime = ((duration <= 0f) ? 1f : 0f); elapsedTime < 1f;)
			{
				elapsedTime += Time.deltaTime / duration;
				this.m_arrowTitle.alpha = 1f - elapsedTime;
				v = Mathf.Lerp(1f, 3f, elapsedTime);
				this.m_arrowTitle.transform.localScale = new Vector3(v, v, v);
				if (elapsedTime >= 1f)
				{
					break;
				}
				yield return null;
			}
			this.m_arrowTitle.gameObject.SetActive(false);
			yield return new WaitUntil(delegate
			{
				return ssdEnd;
			});
			this.m_blockCollider.SetActive(false);
			DestroySelf();
			yield break;
		}
	}
}
