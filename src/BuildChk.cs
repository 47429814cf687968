/*
 * Pulses a build marker's scale around the size given to Init, restarting the pulse coroutine
 * whenever the object is enabled and stopping it on disable.
 */
using UnityEngine;
using System.Collections;

public class BuildChk : MonoBehaviour {

    private Coroutine cr;
    Vector2 vBuildChkScale;
    private void Start()
    {
        cr = null;
    }

    public void Init(Vector2 vSize)
    {
        vBuildChkScale = vSize;
        transform.localScale = vBuildChkScale;
    }

    public void OnDisable()
    {
        if (cr != null)
            StopCoroutine(cr);
    }

    public void OnEnable()
    {
        if (cr != null)
            StopCoroutine(cr);
        cr = StartCoroutine(Animation());
    }

    IEnumerator Animation()
    {
        float fTime = 0f;
        while (true)
        {
            if (!gameObject.activeInHierarchy)
                break;
            fTime += GC.fCardClickTime * 0.1f;
            // Scale swings up to 15% above or below the base size and follows the shared
            // GC.fCardClickTime, so all markers pulse in step.
            transform.localScale = vBuildChkScale * (1f + Mathf.Sin(GC.fCardClickTime * Mathf.PI) * 0.15f);
            yield return null;
        }
    }
}
