/*
 * Runs a start screen that fades a logo in and out, then pulses the start text, while filling the
 * sprite fields of hero, monster and eMawang units from their resource names. Shared flags link
 * the blink coroutine, LateUpdate and Update: a tap starts the scene change only once the fades
 * are done, the sprites are set and no change is underway. The coroutine handle is kept so the
 * endless pulse can be stopped on leaving.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class pageStart : UIMgr
{
	public Text textStart;
	public Image imgLogo;
	public Image imgWhite;
	/// <summary>
	/// Set by Startblink once both fades end.
	/// </summary>
	bool bLoaded;
	bool bSettingUnitSprite;
	public GameObject goTapTapWarn;
	/// <summary>
	/// Handle to Startblink, kept so Update can stop its endless pulse loop.
	/// </summary>
	Coroutine cr;
	public Text textDMMWarm;

	/// <summary>
	/// Set on the first accepted tap so later taps don't start a second scene change.
	/// </summary>
	bool bChange;

	protected override void Awake()
	{
		base.Awake();

		goTapTapWarn.SetActive(true);
	}

	protected override void Start()
	{
		base.Start();

		textStart.text = BData.GetStrings("UI0036");

		textDMMWarm.gameObject.SetActive(false);
		cr = StartCoroutine(Startblink());

		GPGSMgr.single.InitializeGPGS();
	}

	public void LateUpdate()
	{
		// Runs on the first LateUpdate only; units of any other type are left unchanged.
		if (false == bSettingUnitSprite)
		{
			foreach (var pair in BData.dictUnit)
			{
				if (pair.Value.isHero)
				{
					pair.Value.imgIcon = ResourceMgr.GetHeroSprite(pair.Value.strIcon);
					pair.Value.imgDie = ResourceMgr.GetHeroSprite(pair.Value.strSpriteDead);
					pair.Value.imgPrisoner = ResourceMgr.GetHeroSprite(pair.Value.strPrisoner);
					pair.Value.imgAtk = ResourceMgr.GetHeroSprite(pair.Value.strAtk);
					pair.Value.imgIdle = ResourceMgr.GetHeroSprite(pair.Value.strSprite);
				}
				else if (pair.Value.isMonster)
				{
					pair.Value.imgIcon = ResourceMgr.GetMonsterSprite(pair.Value.strIcon);
					pair.Value.imgDie = ResourceMgr.GetMonsterSprite(pair.Value.strSpriteDead);
					pair.Value.imgPrisoner = ResourceMgr.GetMonsterSprite(pair.Value.strPrisoner);
					pair.Value.imgAtk = ResourceMgr.GetMonsterSprite(pair.Value.strAtk);
					pair.Value.imgIdle = ResourceMgr.GetMonsterSprite(pair.Value.strSprite);
				}
				else if (pair.Value.eUnitType == CC.UnitType.eMawang)
				{
					pair.Value.imgIcon = ResourceMgr.GetMWSprite(pair.Value.strIcon);
					pair.Value.imgDie = ResourceMgr.GetMWSprite(pair.Value.strSpriteDead);
					pair.Value.imgPrisoner = ResourceMgr.GetMWSprite(pair.Value.strPrisoner);
					pair.Value.imgAtk = ResourceMgr.GetMWSprite(pair.Value.strAtk);
					pair.Value.imgIdle = ResourceMgr.GetMWSprite(pair.Value.strSprite);
				}
			}
			bSettingUnitSprite = true;
		}
	}

	IEnumerator Startblink()
	{
		float fTime = 0;
		Color cl = Color.white;
		cl.a = 0;

		while (true)
		{
			// Unscaled time keeps the fade moving when timeScale is zero; clamping makes the last
			// frame exactly opaque.
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1.0f);
			cl.a = fTime;
			imgLogo.color = cl;
			if (fTime >= 1.0f)
			{
				break;
            }
			yield return null;
        }

		yield return new WaitForSeconds(1.0f);
		fTime = 0.0f;
		while (true)
		{
			fTime = Mathf.Min(fTime + Time.unscaledDeltaTime, 1.0f);
			// Fades the logo and the white image together from opaque to clear.
			cl.a = 1.0f - fTime;
			imgWhite.color = imgLogo.color = cl;
			if (fTime >= 1.0f)
			{
				break;
			}
			yield return null;
		}

		cl = Color.white;
		cl.a = 0.0f;
		textStart.color = cl;

		fTime = 0;
		bLoaded = true;
		while (true)
		{
			fTime += Time.unscaledDeltaTime * 0.5f;
			// After 1 second fTime is 0.5 and alpha is 1; after 2 seconds fTime is 1 and alpha is
			// 0, so the text pulses every 2 seconds.
			cl.a = Mathf.Abs(Mathf.Sin(fTime * Mathf.PI));
			textStart.color = cl;
			yield return null;
		}
	}

	protected override void Update()
	{
		base.Update();

		if (Input.GetMouseButtonUp(0))
		{
			if (true == bLoaded && false == bChange && true == bSettingUnitSprite)
			{
				bChange = true;
   				PlaySoundOneShot("Menu3D_pageStart", 0.15f);
  				ChangeScene("1_Title", 1.0f, 1.0f, Color.gray);
  				if (null != cr)
  					StopCoroutine(cr);
  			}
  		}
   	}
}
