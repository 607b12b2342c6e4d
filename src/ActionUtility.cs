using System;
using System.Collections.Generic;
using UnityEngine;

public static class ActionUtility
{
	/// <summary>
	/// Every Call overload skips a null delegate instead of throwing, so callers may pass optional
	/// callbacks unchecked.
	/// </summary>
	public static void			  	Call(this Action action) {
		if ( null == action ) {
			return;
		}
		action();
	}

	public static void			  	Call<T>(this Action<T> action, T arg) {
		if ( null == action ) {
			return;
		}
		action(arg);
	}

	public static void			  	Call<T1, T2>(Action<T1, T2> action, T1 t1, T2 t2) {
		if ( null == action ) {
			return;
		}
		action(t1, t2);
	}

	public static void			  	Call<T1, T2, T3>(Action<T1, T2, T3> action, T1 t1, T2 t2, T3 t3) {
		if ( null == action ) {
			return;
		}
		action(t1, t2, t3);
	}

	public static void			  	Call<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 t1, T2 t2, T3 t3, T4 t4) {
		if ( null == action ) {
			return;
		}
		action(t1, t2, t3, t4);
	}

	/// <summary>
	/// Calls a lot
	/// </summary>
	/// <param name="actionList">Action list.</param>
	public static void			  	Calls(List<Action> actionList) {
		if ( null == actionList ) {
			return;
		}
		// Null entries in the list are skipped through Call; a null list does nothing.
		foreach( Action action in actionList ) {
			Call(action);
		}
	}

	/// <summary>
	/// Calls a lot
	/// </summary>
	/// <param name="actionList">Action list.</param>
	public static void			  	Calls<T>(List<Action<T>> actionList, T arg) {
		if ( null == actionList ) {
			return;
		}
		actionList.ForEach((Action<T> element) => {
			Call(element, arg);
		});
	}

	/// <summary>
	/// Calls a lot
	/// </summary>
	/// <param name="actionList">Action list.</param>
	public static void			  	Calls<T1, T2>(List<Action<T1, T2>> actionList, T1 t1, T2 t2) {
		if ( null == actionList ) {
			return;
		}
		actionList.ForEach( (Action<T1, T2> element) => {
			Call(element, t1, t2);
		});
	}

	/// <summary>
	/// Calls a lot
	/// </summary>
	/// <param name="actionList">Action list.</param>
	public static void			  	Calls<T1, T2, T3>(List<Action<T1, T2, T3>> actionList, T1 t1, T2 t2, T3 t3) {
		if ( null == actionList ) {
			return;
		}
		actionList.ForEach((Action<T1, T2, T3> element) => {
			Call(element, t1, t2, t3);
		});
	}

	/// <summary>
	/// Calls a lot
	/// </summary>
	/// <param name="actionList">Action list.</param>
	public static void			  	Calls<T1, T2, T3, T4>(List<Action<T1, T2, T3, T4>> actionList, T1 t1, T2 t2, T3 t3, T4 t4) {
		if ( null == actionList ) {
			return;
		}
		actionList.ForEach((Action<T1, T2, T3, T4> element) => {
			Call(element, t1, t2, t3, t4);
		});
	}


	/***
	//	float 専用 - 引数に上限、下限を作って、そこから lerp で渡して行って、結果を複数回返す
	//	Action, Callbackの構造は保所狭しと出てくるので、まとめた
	***/
	public static void				LerpCall(float lerpIncrement, float from, float to, Action<float> result) {

		//	現在の呼び出し最大値は 1.0 としている
		float time = 0;
		// Runs synchronously in one frame, so every step sees the same Time.deltaTime. With
		// deltaTime 0.02 and lerpIncrement 10, time rises 0, 0.2, ..., 1.0, giving six calls. The
		// value passed is taken before time advances, so the last call may fall short of "to". A
		// zero increment or deltaTime makes a single call with "from".
		for(;time <= 1.0f;) {
			float lerp = Mathf.Lerp(from, to, time);
			time += Time.deltaTime * lerpIncrement;
			ActionUtility.Call(result, lerp);
			if ( Time.deltaTime * lerpIncrement <= 0 ) {
				break;
			}
		}
	}
}
