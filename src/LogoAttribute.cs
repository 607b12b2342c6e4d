/*
 * Carries the chosen language to the logo scene.
 */
using UnityEngine;

public class LogoAttribute : Attribute
{
	public LogoAttribute()
	{
	}

	public LanguageOptionDefine.LANGUAGE_TYPE languageType { get; set; }
}
