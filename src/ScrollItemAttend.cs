/*
 * Draws one day of the attendance board: the day label, the reward icon and count, and a seal over
 * days already claimed. Init picks the look from two flags: not claimed, next to claim, or
 * claimed. For the claimed look, the seal's rotation and position are fixed on the first use and
 * reused afterwards. CheckAni plays the claim animation through a coroutine and then asks
 * PopupAttend to redraw all of its marks.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections;
using CC;

public class ScrollItemAttend : MonoBehaviour
{
	public Image imgCircle;
	public Image imgCircleFrame;
	public Text textDays;
	public Image imgReward;
	public Text textRewardCnt;
	public Image imgRewardCntBG;
	
	public Image imgSeal;
	public Image imgSealBG;

	Vector2 vSealPos = Vector2.zero;
	Quaternion vSealRo = Quaternion.Euler(0, 0, 0);

    /// <summary>
    /// When bGained and bNext are both true, no branch below runs, so only the shared setup applies
    /// and the seal stays hidden.
    /// </summary>
    public void Init(int nDays, int nRewardCnt, bool bGained = false, bool bNext=false, float fRotate = 0, float fPosX = 0, float fPosY = 0)
	{
		imgReward.sprite = ResourceMgr.GetEtcSprite("maseog");
		textRewardCnt.text = "x" + nRewardCnt.ToString("N0");

		textDays.text = BData.GetStrings("ui_count").Replace("[V1]", nDays.ToString("N0"));

		imgSeal.gameObject.SetActive(false);
		imgSealBG.gameObject.SetActive(false);

		if (!bGained && !bNext)
		{
			imgCircleFrame.gameObject.SetActive(false);
			imgRewardCntBG.color = new Color(0.27f, 0.27f, 0.27f);
			imgCircle.color = Color.white;
			imgSealBG.gameObject.SetActive(false);
			imgSealBG.rectTransform.localRotation = Quaternion.Euler(0, 0, 0);
			imgSealBG.rectTransform.anchoredPosition = new Vector2(0, 13);
		}
		else if (!bGained && bNext)
		{
			imgCircleFrame.gameObject.SetActive(true);
			imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_dotline");
			imgCircleFrame.color = Color.white;
			imgRewardCntBG.color = new Color(0.35f, 0.2f, 0.63f);
			imgCircle.color = Color.white;
			imgSealBG.gameObject.SetActive(false);
		}
		else if (bGained && !bNext)
		{
			imgCircleFrame.gameObject.SetActive(true);
			imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_line");
			imgCircleFrame.color = imgRewardCntBG.color = new Color(0f, 0.6f, 0.27f);
			imgCircle.color = new Color(0.29f, 0.29f, 0.29f);
			imgSealBG.gameObject.SetActive(true);
			imgSeal.gameObject.SetActive(true);
			// The seal's rotation and offset are stored only while they still hold their defaults
			// (no rotation, zero position), so later calls keep the first values. If that first
			// call passes 0, the default remains and the next call can still set it.
			if (vSealRo == Quaternion.Euler(0, 0, 0))
				vSealRo = Quaternion.Euler(0, 0, fRotate);
			imgSeal.rectTransform.localRotation = vSealRo;
			if (vSealPos == Vector2.zero)
				vSealPos = new Vector2(fPosX, fPosY);
			imgSeal.rectTransform.anchoredPosition = vSealPos;
		}
	}

	Coroutine crCheck;
	/// <summary>
	/// Stops any running claim animation before starting a new one, so two coroutines never change
	/// the seal's scale at once.
	/// </summary>
	public void CheckAni()
	{
		if (crCheck != null)
			StopCoroutine(crCheck);

		crCheck = StartCoroutine(Check());
	}

	IEnumerator Check()
	{
		UIMgr.PlaySoundOneShot("login_check");
		imgCircleFrame.gameObject.SetActive(true);
		imgCircleFrame.sprite = ResourceMgr.GetEtcSprite("circle_line");
		imgCircleFrame.color = imgRewardCntBG.color = new Color(0f, 0.6f, 0.27f);
		imgCircle.color = new Color(0.29f, 0.29f, 0.29f);
		imgSealBG.gameObject.SetActive(true);
		imgSeal.gameObject.SetActive(true);
		imgSeal.rectTransform.localScale = new Vector2(4f, 4f);
		Vector2 scalePunch = new Vector2(3f, 3f);
		float fAniT = 0;
		float easingT = 0;

		// Progress uses unscaled time at 0.9 per second, so the animation lasts about 1.1 seconds
		// even when the game is paused. The scale is 1 + 3 × (1 − eased), going from 4 toward 1;
		// the elastic curve can overshoot along the way.
		while (fAniT < 1)
		{
			fAniT = Mathf.Min(fAniT + Time.unscaledDeltaTime * 0.9f, 1);
			easingT = Easing.Elastic.InOut(fAniT);

			imgSeal.rectTransform.localScale = Vector2.one + scalePunch * (1 - easingT);
			
			yield return null;
		}

		imgSeal.rectTransform.localScale = new Vector2(1, 1);
		if (PopupAttend.single != null)
		{
			// When the attendance list holds 14 entries, the mark refresh waits 0.8 scaled
			// seconds.
			if (GC.current.listAttend.Count == 14)
			{
				yield return new WaitForSeconds(0.8f);
			}
			PopupAttend.single.RefreshAllMark();
		}

		yield break;
	}
}
