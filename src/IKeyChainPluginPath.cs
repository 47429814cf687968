/*
 * Defines an empty ScriptableObject asset type with no fields or behavior.
 */
using UnityEngine;

public class IKeyChainPluginPath : ScriptableObject
{
 

}
