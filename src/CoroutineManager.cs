/*
 * Runs enumerators as Unity coroutines on this MonoBehaviour and can call a callback once one
 * finishes. Coroutine wraps the enumerator in AddOnEndAction and starts the wrapper. The static
 * helpers get the shared instance through GameManager and feed delayed actions, plain actions or
 * caller enumerators into it.
 */
using System;
using System.Collections;
using UnityEngine;

//************************************************************************************************
// CoroutineManager
//************************************************************************************************
public class CoroutineManager : MonoBehaviour
{
    public CoroutineManager()
    {
    }

    public static CoroutineManager GetInstance()
    {
        return GameManager.GetInstance().GetCoroutineManager();
    }

    //============================================================
    // 初期化処理
    //============================================================
    public void Initialize()
    {
    }

    //============================================================
    // 更新処理
    //============================================================
    public void Update()
    {
    }
    
    public void Coroutine(IEnumerator coroutine, Action onEndAction = null)
    {
        var cr = AddOnEndAction(coroutine, onEndAction);

        StartCoroutine(cr);

        return;
    }
    
    /// <summary>
    /// Steps the inner enumerator by hand and passes each yielded value on unchanged, so waits it
    /// yields still apply. The end action runs only after MoveNext returns false; if the coroutine
    /// is stopped first, it never runs.
    /// </summary>
    private IEnumerator AddOnEndAction(IEnumerator coroutine, Action onEndAction)
    {
        while (coroutine.MoveNext())
        {
            yield return coroutine.Current;
        }

        ActionUtility.Call(onEndAction);
    }

    //============================================================
    // アクションをコルーチンで実行する
    //============================================================
    public void ExecuteCoroutineAction(Action action, float waitSeconds)
    {
        // This uses the instance GameManager returns, not necessarily this one.
        var manager = GameManager.GetInstance().GetCoroutineManager();

        manager.Coroutine(WaitAction(action, waitSeconds));
    }
    
    //============================================================
    // コルーチン待機アクション
    //============================================================
    private IEnumerator WaitAction(Action action, float waitSeconds)
    {
        // The action runs after at least waitSeconds of scaled time; a null action just ends the
        // coroutine.
        yield return new WaitForSeconds(waitSeconds);
        if (action != null) action();
    }

    //============================================================
    // コルーチンを実行する
    //============================================================
    public static void ExecuteCoroutine(IEnumerator coroutine, Action onEndAction = null)
    {
        // A null enumerator returns at once and onEndAction is never called.
        if (coroutine == null) return;

        var manager = GameManager.GetInstance().GetCoroutineManager();

        manager.Coroutine(coroutine, onEndAction);
    }
    
    public static IEnumerator ToCoroutine(Action action)
    {
        // StartCoroutine runs up to the first yield right away, so the action runs during the
        // ExecuteAction call.
        ActionUtility.Call(action);

        // The single yield pushes the end action back by one frame.
        yield return null;
    }

    public static void ExecuteAction(Action task, Action callback)
    {
        IEnumerator coroutine = ToCoroutine(task);

        // The task runs at once; the callback runs a frame later, once the wrapper finishes.
        ExecuteCoroutine(coroutine, () =>
        {
            ActionUtility.Call(callback);
        });
    }
}
