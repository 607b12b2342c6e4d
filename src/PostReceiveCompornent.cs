/*
 * Destroys its own GameObject through NGUITools when either the close handler or the OK handler is
 * called.
 */
using UnityEngine;
using UIUtilities;

public class PostReceiveCompornent : MonoBehaviour
{
    public void Initialize()
    {
        _InitDisplay();
    }

    private void _InitDisplay()
    {
    }

    public void OnClickClose()
    {
        NGUITools.Destroy(this.gameObject);
    }

    public void OnClickOk()
    {
        NGUITools.Destroy(this.gameObject);
    }
}
