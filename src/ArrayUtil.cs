/*
 * Reports whether an array is null or holds no elements.
 */
using System;

public class ArrayUtil
{
	public static bool				IsEmpty(Array arr)
	{
		return null == arr || 0 == arr.Length;
	}
}
