/*
 * Shows a maseog count with its icon and can play a single spin with a sprite swap and sound.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ScrollItemMaseog : MonoBehaviour{
    public Image imgMaseog;
    public Text textMaseog;
    public RectTransform rt;
    int nMaseogCnt;
    public void Init(int nMCnt,bool bOpen = true)
    {
        nMaseogCnt = nMCnt;
        imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog");
        textMaseog.text = nMCnt.ToString("N0");
        this.gameObject.SetActive(bOpen);
    }
    public void GetAnimation(int nSpd)
    {
        StartCoroutine(Get(nSpd));
    }
    IEnumerator Get(int nSpd)
    {
        float fTime = 0f;
        float fRate = 0f;
        bool bImgChange = false;
        imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog");
        rt.localRotation = Quaternion.Euler(0, 0, 0);
        while (true)
        {
            // fTime grows at 1.5 × nSpd per unscaled second, capped at 1, so the spin lasts about
            // 0.33 s at nSpd 2. With nSpd 0 or below, fTime never reaches 1 and the loop keeps
            // running.
            fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 1.5f * nSpd, 1f);
            fRate = Easing.Quartic.InOut(fTime);
            rt.localRotation = Quaternion.Euler(0, 360 * fRate, 0);
            // Halfway through, when the eased rotation is near 180°, the sprite switches to
            // maseog_b and the sound plays, both once.
            if(bImgChange == false && fTime > .5f)
            {
                bImgChange = true;
                imgMaseog.sprite = ResourceMgr.GetEtcSprite("maseog_b");
                UIMgr.PlaySoundOneShot("DropGems08_getMs");
            }
            // Exact equality works here because Mathf.Min returns 1f itself once the sum passes
            // it.
            if (fTime == 1f) break;
            yield return null;
        }
    }
}
