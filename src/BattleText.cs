/*
 * Shows a floating text that starts at four times its size, then shrinks and drifts by the given
 * offsets from a point 16 units above the given position before hiding itself. Calling SetUnitText
 * again stops the running animation and restarts it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BattleText : MonoBehaviour
{
    Coroutine crShow;

    private float			fMoveY = 32.0f;
    private float			fMoveX = 32.0f;

    private Vector2			vDiffPos;
    private Vector2			vOriPos;

    public TextMesh			damageTxt;
    
    public void SetUnitText(string strText, Vector3 _vPos, Color clText, float _fMoveX, float _fMoveY )
    {
        transform.position = vOriPos = _vPos;
        vOriPos.y += 16.0f;

        gameObject.GetComponent<MeshRenderer>().sortingOrder = 10000;
        damageTxt.color = clText;
        damageTxt.text = strText;

        fMoveX = _fMoveX;
        fMoveY = _fMoveY;

        vDiffPos = Vector3.zero;
		
        gameObject.SetActive(true);

        if (crShow != null)
        {
            StopCoroutine(crShow);
        }
        crShow = StartCoroutine(StartTextShow());
    }

	IEnumerator StartTextShow()
	{
        var fTime = 0.0f;

        while (true)
        {
            // Progress grows at 3.6 per second at first and slows to 0.6 near 1, giving an
            // ease-out; because the rate stays positive, the clamp to 1 always ends the loop.
            fTime = Mathf.Clamp(fTime + Time.deltaTime * (3.6f - fTime * 3.0f), 0, 1.0f);

            vDiffPos.y = fMoveY * fTime;
            vDiffPos.x = fMoveX * fTime;

            Vector3 vRealPos = vOriPos + vDiffPos;
            vRealPos.z = 0.0f;
            transform.position = vRealPos;

            // Scale falls from 4 to 1 by progress 0.75 and stays at 1 after that.
            transform.localScale = Vector3.one * Mathf.Max(1f, (4f - fTime * 4f));

            if (fTime >= 1.0f) break;
            yield return null;
        }

        gameObject.SetActive(false);
        yield break;
    }
}
