using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of every page and popup. UIMgr keeps the open pages in a stack and gives the focused one the
/// pointer input through its GraphicRaycaster.
/// </summary>
[RequireComponent(typeof(Canvas), typeof(CanvasScaler), typeof(GraphicRaycaster))]
public class UIPage : MonoBehaviour
{
    /// <summary>
    /// Set once UIMgr has put the page on its stack.
    /// </summary>
    public bool registered = false;

    protected Canvas canvas { get { return GetComponent<Canvas>(); } }

    protected virtual void Awake()
    {
    }

    protected virtual void Start()
    {
    }

    protected virtual void Update()
    {
    }

    /// <summary>
    /// Called when the page above is removed and this page has the focus again.
    /// </summary>
    public virtual void Focused()
    {
    }
}
