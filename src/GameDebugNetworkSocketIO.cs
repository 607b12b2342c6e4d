/*
 * Empty MonoBehaviour; as a component it carries no fields or logic.
 */
using UnityEngine;

public class GameDebugNetworkSocketIO : MonoBehaviour
{
}
