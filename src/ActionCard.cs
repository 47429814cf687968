using UnityEngine;
using UnityEngine.UI;
using CC;

public class ActionCard : FontMgr
{
	public Image imgGlow;
	public Image imgActionBg;
	public Image imgFrame;
	public Text txtActionName;
	public RectTransform rtTransform;
	public GameObject descFrame;			// 특혜 · 타락 · 의식 선택지인 경우 하면에 텍스트를 적어준다.
	public Text descText;
	public CardCmd eCardCmd;
	public ActionData dataAction;
	public int nActionCardIdxX;
	public int nActionCardIdxY;
	public int actionCardLoc;
	private bool bGlow = true;
	bool bFontConverted;

	private Coroutine crGlow;
	private float fSelectedTime;
	private bool bSelected;
	private Coroutine cr;
	private bool bBgOffsetSaved;
	private Vector2 vBgOffsetMax;
	private Vector2 vBgOffsetMin;

	/// <summary>
	/// Sets the card up for reuse from a pool, so every visual state is reset here: scale,
	/// position, glow, frame sprite and description panel. The method returns the same card so
	/// calls can be chained.
	/// </summary>
	public ActionCard InitActionCard(
			CardCmd _eCardCmd, 
			ActionData _dataAction, 
			int nStanX = -1, 
			int _nActionCardIdxX = -1, 
			int _nActionCardIdxY = -1, 
			int loc = 1, 
			bool bUnknown = false,
			bool bGlow = true)
	{
		eCardCmd = _eCardCmd;

		// A dark dealer card only makes sense with an altar. Without one, the card is swapped for
		// a general battle before anything reads dataAction.
		if ( _dataAction.eKey == TaskKey.eDarkDealer )
		{
			if ( GC.bHaveAlter == false )
			{
				_dataAction = BData.GetAction( TaskKey.eGeneralBattle );
			}
		}

		this.bGlow = bGlow;
		dataAction = _dataAction;
		nActionCardIdxX = _nActionCardIdxX;
		nActionCardIdxY = _nActionCardIdxY;
		actionCardLoc = loc;
		rtTransform.localScale = Vector2.one;

		rtTransform.localPosition = Vector3.zero;

		RefreshActionCard( _dataAction, bUnknown );

		if ( GC.current.eBattleMode == BattleMode.eNormal )
		{
			imgFrame.sprite = ResourceMgr.GetEtcSprite( "NormalActionCardFrame" );
		}
		else if ( GC.current.eBattleMode == BattleMode.eChallenge )
		{
			imgFrame.sprite = ResourceMgr.GetEtcSprite( "ChallengeActionCardFrame" );
		}
		else if ( GC.current.eBattleMode == BattleMode.eRush )
		{
			imgFrame.sprite = ResourceMgr.GetEtcSprite( "RushActionCardFrame" );
		}

		// Only the consciousness, decadence and sacrifice choices show a description under the
		// card. Every other card hides the panel, so a reused card never keeps stale text.
		if ( _eCardCmd == CardCmd.eConsciousness || _eCardCmd == CardCmd.eDecadence || _eCardCmd == CardCmd.eSacrifice )
		{
			if ( null != descFrame )
			{
				descFrame.SetActive( true );
			}

			if ( null != descText )
			{
				descText.text = dataAction.strDesc;
			}
		}
		else
		{
			if ( null != descFrame )
			{
				descFrame.SetActive( false );	
			}
		}

		if ( _eCardCmd == CardCmd.eAction )
		{
			// Places the card sideways by its column offset from nStanX, in steps of 1.2 card
			// widths. For example, with nStanX 2, column 3 and width 100, x = (2-3)*100*1.2 =
			// -120. The default nStanX of -1 is only meaningful for eAction cards, which always
			// pass a real value.
			rtTransform.anchoredPosition = new Vector2((nStanX - _nActionCardIdxX) * rtTransform.sizeDelta.x * 1.2f, 0);
		}
        //폰트 변경
        if (!bFontConverted)
        {
            FontConvert();//부모 클래스에 있는 것
            bFontConverted = true;
        }

		imgGlow.rectTransform.offsetMax = new Vector2(-5, -10);
		imgGlow.rectTransform.offsetMin = new Vector2(5, 15);
		Color c = imgGlow.color;
		c.a = 0.8f;
		imgGlow.color = c;

		// The glow starts hidden. Update switches it on only while this card matches the
		// pre-selected position.
		imgGlow.gameObject.SetActive( false );

		gameObject.SetActive(true);

		return this;
	}

	void RefreshActionCard( ActionData dataAction, bool bUnknown )
	{
		if ( false == bBgOffsetSaved )
		{
			vBgOffsetMax = imgActionBg.rectTransform.offsetMax;
			vBgOffsetMin = imgActionBg.rectTransform.offsetMin;
			bBgOffsetSaved = true;
		}
		imgActionBg.rectTransform.offsetMax = vBgOffsetMax;
		imgActionBg.rectTransform.offsetMin = vBgOffsetMin;
		this.txtActionName.gameObject.SetActive( true );
		this.imgFrame.gameObject.SetActive( true );

		if ( false == bUnknown )
		{
			// In rush mode, the boss card on reference day 990 or later gets a larger art sprite,
			// and its name and frame are hidden. They are restored above on every refresh, so a
			// card reused afterwards shows them again.
			if ( GC.current.eBattleMode == BattleMode.eRush && dataAction.eKey == TaskKey.eBossBattle && GC.nRefDay >= 990U )
			{
				imgActionBg.sprite = ResourceMgr.GetEtcSprite( "Action_eTotalBattle" );
				imgActionBg.rectTransform.offsetMax = new Vector2( 60, 60 );
				imgActionBg.rectTransform.offsetMin = new Vector2( -60, -60 );
				this.txtActionName.gameObject.SetActive( false );
				this.imgFrame.gameObject.SetActive( false );
			}
			else
			{
				imgActionBg.sprite = dataAction.sprite;
				txtActionName.text = dataAction.strName;
			}
		}
		else
		{
			// Hidden cards show the unknown sprite and "???" instead of the real action data.
			imgActionBg.sprite = ResourceMgr.GetEtcSprite( "Action_eUnknown" );
			txtActionName.text = "???";
		}
	}

    public void OnClick()
    {
        switch (eCardCmd)
        {
            case CC.CardCmd.eAstrologer:
                // Each dealer resets the random seed before loading its task.
                GC.SetRandomSeed(CC.RandomKey.eNone);
                pageDefence.obj.LoadActionCard(TaskKey.eAstrologer);
                break;
            case CC.CardCmd.eDarkDealer:
                GC.SetRandomSeed(CC.RandomKey.eNone);
                pageDefence.obj.LoadActionCard(TaskKey.eDarkDealer);
                break;
            case CC.CardCmd.eEquipmentDealer:
                GC.SetRandomSeed(CC.RandomKey.eNone);
                pageDefence.obj.LoadActionCard(TaskKey.eEquipmentDealer);
                break;
            case CC.CardCmd.eRoomDealer:
                GC.SetRandomSeed(CC.RandomKey.eNone);
                pageDefence.obj.LoadActionCard(TaskKey.eRoomDealer);
                break;
            case CC.CardCmd.eMonsterDealer:
                GC.SetRandomSeed(CC.RandomKey.eNone);
                pageDefence.obj.LoadActionCard(TaskKey.eMonsterDealer);
                break;
            case CC.CardCmd.eSacrifice:
                pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub, true);
                pageDefence.obj.InitDarkDealer(CardCmd.ePrisonerSacrifice);
                break;
            case CC.CardCmd.eDecadence:
                pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub, true);
                pageDefence.obj.InitDarkDealer(CardCmd.ePrisonerDeca);
                break;
            case CC.CardCmd.eConsciousness:
                pageDefence.obj.SettingUI(UIActionType.eDarkDealerSub, true);
                pageDefence.obj.InitDarkDealer(CardCmd.eMonConsciousness);
                break;
            case CC.CardCmd.eRest:
                UIMgr.SetYesOrNo("Rest", BData.GetStrings("UI0075").Replace("[1]", "<color='#00ff00'>" + (GC.statMW.fCalcHP * 0.3f).ToString("N0") + "</color>"), false, true,null);
                break;
            case CC.CardCmd.eRoomUpgrade:
                pageDefence.obj.SettingUI(UIActionType.eRoomUpgrade, true, BData.GetStrings("UI0203"));
                break;
            case CC.CardCmd.eMonUpgrade:
                pageDefence.obj.SettingUI(UIActionType.eViewCardList, true);
                pageDefence.obj.InitPlayerCardList(CardCmd.eMonUpgrade);
                break;
            case CC.CardCmd.eAction:
                // The tooltip is closed first so it does not stay over the tree once the choice
                // starts.
                if (null != pageDefence.obj.tooltip)
                { 
					pageDefence.obj.tooltip.gameObject.SetActive(false);
                }
                    
                pageDefence.obj.eCardSelectCmd = this.eCardCmd;
                // While the top action-card menu is open, the click only records the command and
                // does not select a path.
                if (pageDefence.obj.bTopActionCardMenu == false)
                {
                    var vScreenWorldPos = RectTransformUtility.WorldToScreenPoint(Camera.main, this.transform.position);
                    // 카드의 중심위치를 기준으로 4개의 영역 나눔!
                    int nLoc = vScreenWorldPos.x < Screen.width * 0.5f ? 2 : vScreenWorldPos.x == Screen.width * 0.5f ? 1 : 0;
                    pageDefence.obj.selectActionTree(dataAction.eKey, nActionCardIdxX, nActionCardIdxY, nLoc);
                    // The card hides itself after selection, which also frees it for reuse by
                    // GetActionItem.
                    this.gameObject.SetActive(false);
                }
                
                break;
            case CC.CardCmd.eRoomExchange:
                pageDefence.obj.SettingUI(UIActionType.eRoomExchange, true);
                pageDefence.obj.dictSelectRoomExchange.Clear();
                pageDefence.obj.RefreshRoomExchange();
                break;
            case CC.CardCmd.eReadBook:
                var book = UIMgr.AddPage("PopupBook", true) as PopupBook;
                book.Init(true);
                break;
            case CC.CardCmd.eTorture:
                pageDefence.obj.SettingUI(UIActionType.eTorture, true);
                break;
        }

        UIMgr.PlaySoundOneShot("click_button");
    }

	public void StartActionCardSelectAni()
	{
		this.fSelectedTime = 0;
		this.bSelected = true;
		if ( pageDefence.obj != null )
		{
			pageDefence.obj.ShowUpgradeParticle( this.rtTransform.anchoredPosition );	
		}
		// Starts the selection motion below the resting spot. Update then rises back over the
		// first second and zooms during the next.
		this.rtTransform.anchoredPosition = new Vector2( 0, -500 );
		this.rtTransform.localScale = Vector3.one;
	}

	public void Update()
	{
		if ( this.bSelected )
		{
			// The first second eases y from -500 to 0. The second second grows the scale up to 5x
			// (1 + 4). Unscaled time keeps this running even if the time scale is zero.
			if ( this.fSelectedTime < 1f )
			{
				this.fSelectedTime = Mathf.Min( 1f, this.fSelectedTime + Time.unscaledDeltaTime );
				this.rtTransform.anchoredPosition = new Vector2( 0, -500 + 500 * Easing.Back.Out( this.fSelectedTime ) );
			}
			else if ( this.fSelectedTime < 2f )
			{
				this.fSelectedTime = Mathf.Min( 2f, this.fSelectedTime + Time.unscaledDeltaTime );
				this.rtTransform.localScale = Vector2.one * ( 1 + 4 * Easing.Exponential.Out( this.fSelectedTime - 1f ) );
			}
			else 
			{
				this.bSelected = false;
			}
		}

		// 아직 글로우사이즈 다이나믹 적용안함
		if ( false == this.bGlow || this.nActionCardIdxY < 0 || GC.option.aryPreSelectActionCardPos == null || GC.option.aryPreSelectActionCardPos.Length <= this.nActionCardIdxY )
		{
			return;
		}

		// The glow is shown only on the card whose column equals the remembered pre-selected
		// column for its row.
		if ( GC.option.aryPreSelectActionCardPos[ this.nActionCardIdxY ] != this.nActionCardIdxX )
		{
			if ( this.imgGlow.gameObject.activeSelf )
			{
				this.imgGlow.gameObject.SetActive( false );
			}
			return;
		}
		else
		{
			if ( false == this.imgGlow.gameObject.activeSelf )
			{
				this.imgGlow.gameObject.SetActive( true );
			}
		}

		this.imgGlow.rectTransform.localScale = new Vector2( GC.fActionCardGlow, GC.fActionCardGlow );
	}
}
