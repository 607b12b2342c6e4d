/*
 * Saves each collider's enabled flag under a hierarchy before switching it off, and later puts the
 * saved flag back. The saved flags live in one dictionary keyed by collider instance ID, so calls
 * for different objects share it. Pair DisableColliders with RestoreColliders on the same object;
 * colliders without a saved flag are left alone on restore.
 */
using UnityEngine;
using System.Collections.Generic;

//************************************************************************************************
// ColliderManager
//************************************************************************************************
public class ColliderManager
{
    public ColliderManager()
    {
    }

    /// <summary>
    /// Holds the enabled flag each collider had before its first DisableColliders call, keyed by
    /// instance ID; an entry stays until RestoreColliders sees that collider.
    /// </summary>
    private Dictionary<int, bool> m_colliderEnabledBackup = new Dictionary<int, bool>();
    
    public void DisableColliders(GameObject go)
    {
        if (go == null) return;

        // Passing true includes inactive children, so colliders on disabled objects are saved and
        // restored too.
        var colliders = go.GetComponentsInChildren<Collider>(true);

        foreach (var collider in colliders)
        {
            var instanceId = collider.GetInstanceID();

            // A second DisableColliders call before restoring keeps the first saved flag;
            // otherwise it would save false and the collider would stay off after restore.
            if (!m_colliderEnabledBackup.ContainsKey(instanceId))
            {
                m_colliderEnabledBackup[instanceId] = collider.enabled;
            }

            collider.enabled = false;
        }
    }
    
    public void RestoreColliders(GameObject go)
    {
        if (go == null) return;

        var colliders = go.GetComponentsInChildren<Collider>(true);

        foreach (var collider in colliders)
        {
            var instanceId = collider.GetInstanceID();

            if (m_colliderEnabledBackup.ContainsKey(instanceId))
            {
                collider.enabled = m_colliderEnabledBackup.GetOrDefault(instanceId, true);
                // Dropping the entry means a later DisableColliders saves a fresh flag.
                m_colliderEnabledBackup.Remove(instanceId);
            }
        }
    }
}
