using UnityEngine;

/// <summary>
/// Marks the defence page's top bar (pageDefence.singleTopbar); the bar's contents are pageDefence's
/// own fields.
/// </summary>
public class TopbarControl : MonoBehaviour
{
}
