/*
 * Gives random numbers two ways: Range forwards to Unity's shared Random, while ExternalSeedRange
 * steps a private linear congruential sequence kept in m_pseudoSeed.
 */
using UnityEngine;
public static class FSRandom
{
	const long _PSEUDO_PARAM_A = 1103515245;
	const long _PSEUDO_PARAM_B = 12345;
	const long _PSEUDO_PARAM_M = 2147483647;

	static long m_pseudoSeed;
	static int m_count = 0;


	public static int Range(int min, int max)
	{
		var result = Random.Range(min, max);
		return result;
	}


	public static float Range(float min, float max)
	{
		var result = Random.Range(min, max);
		return result;
	}


	public static int ExternalSeedRange(int min, int max)
	{
		var f = _GetPseudoRandom();
		// Lerping to max - 1 keeps results within min to max - 1; e.g. 0, 10 with f 0.25 gives
		// 2.25, rounded to 2.
		return Mathf.RoundToInt(Mathf.Lerp(min, max - 1, f));
	}


	public static float ExternalSeedRange(float min, float max)
	{
		var f = _GetPseudoRandom();
		return Mathf.Lerp(min, max, f);
	}


	// Returns PseudoRandom Value.
	// 0.0f <= Value < 1.0f
	static float _GetPseudoRandom()
	{
		m_pseudoSeed = m_pseudoSeed * _PSEUDO_PARAM_A + _PSEUDO_PARAM_B;
		// The mask keeps the low 31 bits, so the value stays non-negative even when the product
		// wraps.
		var denom = m_pseudoSeed & _PSEUDO_PARAM_M;

		// Scales the top 24 of the 31 bits into [0, 1) with uniform spacing.
		var result = (denom >> 7) / 16777216F;

		return result;
	}
}
