/*
 * Pops a buff icon with a green plus or red minus above a point. SetBuffText sets the visuals and
 * activates the object, then StartTextShow raises it, fades it and deactivates it, so the same
 * instance can be reused.
 */
using UnityEngine;
using System.Collections;

public class BuffText : MonoBehaviour {

    private Coroutine crShow;
    public TextMesh textBuffCnt;
    public SpriteRenderer spBuff;
    Vector3 vDefPos;
    float fMoveY = 70f;

    public void SetBuffText(CC.BuffKey eKey, bool bPlus, int nCnt, Vector3 vPos)
    {
        textBuffCnt.GetComponent<MeshRenderer>().sortingOrder = 10000;
        vDefPos = vPos;
        vDefPos.x -= 8f;
        // Integer arguments, so the rise height is a whole number from 80 to 119 units.
        fMoveY = Random.Range(80, 120);
        spBuff.sprite = BData.GetBuff(eKey).icon;
        if (bPlus)
        {
            textBuffCnt.text = "+";
            textBuffCnt.color = Color.green;
        }
        else
        {
            textBuffCnt.text = "-";
            textBuffCnt.color = Color.red;
        }
        Color coBuff = spBuff.color;
        coBuff.a = 1f;
        spBuff.color = coBuff;
        textBuffCnt.color = coBuff;

        gameObject.SetActive(true);
        // Restarting stops two coroutines from moving the same transform at once.
        if (crShow != null)
            StopCoroutine(crShow);
        crShow = StartCoroutine(StartTextShow());
    }

    IEnumerator StartTextShow()
    {
        float fTime = 0f;
        while (true)
        {
            // Rise speed eases from 5 per second at the start toward 1 per second at the end; at
            // fTime 0.5 it advances 3 per second.
            fTime = Mathf.Clamp(fTime + Time.deltaTime * (5f - fTime * 4f), 0f, 1f);
            Vector3 vRealPos = vDefPos + new Vector3(0f, fMoveY * fTime, 0f);
            vRealPos.z = 0f;
            transform.position = vRealPos;
            if (fTime >= 1f)
                break;
            yield return null;
        }
        fTime = 0f;
        Color coBuff = spBuff.color;
        while (true)
        {
            // The fade lasts about a tenth of a second.
            fTime = Mathf.Clamp(fTime + Time.deltaTime * 10f, 0f, 1f);
            coBuff.a = 1f - fTime;
            spBuff.color = coBuff;
            textBuffCnt.color = coBuff;
            if (fTime >= 1f)
                break;
            yield return null;
        }

        gameObject.SetActive(false);
    }
}
