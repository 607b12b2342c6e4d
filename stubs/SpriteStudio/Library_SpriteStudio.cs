// Stand-in for SpriteStudio 5 Player for Unity (Library_SpriteStudio.UtilityParts, and the SpriteStudioForUnity namespace the callers import).
using UnityEngine;

namespace Library_SpriteStudio
{
	public static class UtilityParts
	{
		/// <summary>
		/// The animation root on the object or, failing that, on the first of its children that has one
		/// (inactive ones too); null when there is none.
		/// </summary>
		public static Script_SpriteStudio_PartsRoot InstanceGetRoot(GameObject InstanceGameObject)
		{
			if (InstanceGameObject == null)
			{
				return null;
			}
			return InstanceGameObject.GetComponentInChildren<Script_SpriteStudio_PartsRoot>(true);
		}
	}
}

namespace SpriteStudioForUnity
{
	// The callers import this namespace and use nothing from it.
	internal static class NamespaceHolder
	{
	}
}
