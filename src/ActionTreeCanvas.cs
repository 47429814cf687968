using UnityEngine;
using System.Collections;
using CC;
using System.Collections.Generic;
using static Easing;
using System;
using UnityEngine.UI;

/// <summary>
/// Shows up to four rows ahead of the current position in the task tree. Each row has its own card
/// pool and canvas, and nearer rows are drawn on top.
/// </summary>
public class ActionTreeCanvas : MonoBehaviour {

	public Canvas canvas;
	public RectTransform rtActionTree;
	public List<ActionCard> listActionCardD1;
	public List<ActionCard> listActionCardD2;
	public List<ActionCard> listActionCardD3;
	public List<ActionCard> listActionCardD4;
	public Canvas cvTree1;
	public CanvasGroup cgTree1;
	public Canvas cvTree2;
	public Canvas cvTree3;
	public Canvas cvTree4;
	private bool bActionReset;
    public RectTransform actionTreertTransform;
    //카드 선택시 떨림효과 관련 처리
	private Vector2 vActionCardMotionAni = new Vector2(0.025f, 0.025f);
	private float fActionCardMotionTime = 0f;
	public Image imgAngle;
    private bool isMove = false;

	public void Update()
	{
		if (isMove == false)
		{
            //선택가능한 카드들이 남아있을 때 입장시 까딱까딱 거림
            fActionCardMotionTime = GC.fCardClickTime;

            for (int i = 0; i < listActionCardD1.Count; i++) 
            {   
                listActionCardD1[i].rtTransform.localScale = Vector2.one + vActionCardMotionAni - vActionCardMotionAni * Mathf.Sin(fActionCardMotionTime * Mathf.PI);
            }
		}    
	}

	public void InitActionTree(bool bChkChallenge =true)
	{
        isMove = false; 

		// Every pooled card is hidden first, because GetActionItem takes the first inactive one.
		// Leftover active cards would otherwise stay on screen.
		for( int i = 0; i < listActionCardD1.Count; i++ )
		{
			listActionCardD1[i].transform.localScale = new Vector2(1,1);
			listActionCardD1[i].gameObject.SetActive( false );
		}

		for( int i = 0; i < listActionCardD2.Count; i++ )
		{
			listActionCardD2[i].transform.localScale = new Vector2(1,1);
			listActionCardD2[i].gameObject.SetActive( false );
		}

		for( int i = 0; i < listActionCardD3.Count; i++ )
		{
			listActionCardD3[i].transform.localScale = new Vector2(1,1);
			listActionCardD3[i].gameObject.SetActive( false );
		}

		for( int i = 0; i < listActionCardD4.Count; i++ )
		{
			listActionCardD4[i].transform.localScale = new Vector2(1,1);
			listActionCardD4[i].gameObject.SetActive( false );
		}

		// The nearest row gets the highest sorting order so it overlaps the rows further ahead.
		cvTree1.sortingOrder = canvas.sortingOrder + 4;
		cvTree2.sortingOrder = canvas.sortingOrder + 3;
		cvTree3.sortingOrder = canvas.sortingOrder + 2;
		cvTree4.sortingOrder = canvas.sortingOrder + 1;

		this.cgTree1.blocksRaycasts = true;
		var rt = cvTree1.transform as RectTransform;
		rt.anchoredPosition = new Vector2( rt.anchoredPosition.x, 0 );

		SetRandomAction();

        //기간 한정 게임 클리어 시 게임오버 무조건 실행시킴
        if (GC.current.eBattleMode == BattleMode.eRush)
        {
            // A rush run ends once day 1000 is reached or five boss battles have been fought. The
            // rest of the method still runs afterwards.
            if (GC.current.nDay >= 1000 || GC.nBossBattle >= 5)
            {
                pageDefence.obj.GameOver();
            }
        }
        //게임모드가 챌린지모드 && 챌린지 게임모드 챌린지 클리어
        if ( GC.current.eBattleMode == BattleMode.eChallenge && bChkChallenge == true )
        {
            //챌린지 승리 조건 체크
            if( GC.GetChallengeBattleClear(GC.current.nChallengeBattleDiff) <= GC.current.nDay)
            {
                GC.ChallengeBattleClear();
            }
            //지진 던전 효과 - 던전에 있는 영역 중 보스 입구와 시작점 제외하고 삭제되는 효과
            bool isEarthquake = GC.current.eChallengeBatteKey == ChallengeBattleKey.eEarthquake;

            //보스 방문 횟수가 지진으로 삭제한 횟수보다 많을 때만 삭제
            if (isEarthquake && GC.nBossBattle > GC.GetLog(LogKey.eChallengeEarthquakeRemoveRoom))
            {
                //던전에 해당하는 영역 중가 영역 중 삭제되지 않습 영역만 따로 List에 저장해놈
                List<PlayerAreaData> list = GC.GetBluePrintList(true);
                List<PlayerAreaData> cHavelist = new List<PlayerAreaData>();
                for(int i = 0; i < list.Count; i++)
                {
                    // Empty cells, the dark road and shrines are never destroyed.
                    if (list[i].eRoomID == RoomKey.eNone || list[i].eRoomID == RoomKey.eDarkRoad) 
                    {
                        continue;
                    }

                    if (BData.GetRoom(list[i].eRoomID).eRoomType == RoomType.eShrine)
                    { 
                        continue;
                    }
                    cHavelist.Add(list[i]);
                }

                //던전에 삭제할 영역이 남아있으면 GameOver 하면 안됨
                if (cHavelist.Count > 0)
                { 
                    //위에서 저장해 놓은 cHavelist에서 해당 영역중 삭제되는 영역 하나 추출
                    int rand = GC.GetRandom(0, cHavelist.Count);
                    PlayerAreaData area = cHavelist[rand];
                    //해당 영역 이름 저장하고 삭제
                    string roomName = BData.GetRoom(area.eRoomID).strName;
                    GC.RemovePlayerArea(area.uID);
                    GC.AddLog(LogKey.eChallengeEarthquakeRemoveRoom, 1);//로그기록
                    // "[V1]방이 지진으로 인해 파괴되었습니다."
                    UIMgr.SetMsg(BData.GetStrings("UI0355").Replace("[V1]", roomName), true);
                    //던전 다시 계산후 갱신
                    if (pageDefence.obj != null)
                    {
                        pageDefence.obj.RefreshDungeon();
                    }
                }
                else
                {
                    //던전에 삭제할 영역이 없으면 GameOver실행
                    if (pageDefence.obj != null)
                    {
                        pageDefence.obj.GameOver();
                    }   
                    // Returns without the relic checks and score update once no room is left to
                    // destroy.
                    return;
                }
            }
        }

        //용의 알 보유 기간 체크
        if (GC.CheckRelic(RelicKey.eDragonEgg))
        {
            // Relics change form after being held for a fixed number of days, counted from the
            // reference day when they were acquired.
            if (GC.nRefDay - GC.GetInt(ValueKey.eGetDragonEggDay) >= GC.RELIC_DRAGONEGG_CHANGE_DAY)
            {
                GC.OnChangeRelic(RelicKey.eDragonEgg, RelicKey.eElderDragon);
            }
        }
        //분노의 석상 보유 기간 체크_해방된
        if (GC.CheckRelic(RelicKey.eLockAngerStatue))
        {
            if (GC.nRefDay - GC.GetInt(ValueKey.eGetLockAngerStatueDays) >= GC.RELIC_GETLOCKANGERSTATUEDAYS_MAX)
            {
                GC.OnChangeRelic(RelicKey.eLockAngerStatue, RelicKey.eLiberatedAngerStatue);
            }
        }


        if (pageDefence.obj != null)
        {
            pageDefence.obj.textTopDUngeonInfoScore.text = GC.uTotalGameOverPT(true,true,true,false).ToString("N0") + "<color=orange> pt</color>";
        }
	}
		
	/// <summary>
	/// Fills the four rows ahead of (nNowTaskTreeX, nNowTaskTreeY). Only row 1 is limited to the
	/// reachable neighbours; rows 2 to 4 show every non-empty cell.
	/// </summary>
	private void SetRandomAction()
	{        
		int w = GC.current.eTaskTree.GetLength(0);
		int h = GC.current.eTaskTree.GetLength(1);

		int nX = GC.nNowTaskTreeX;
		int nY = GC.nNowTaskTreeY;
		// Nothing is shown once the current row is the last one.
		if ( h <= nY ) return;

        //펼쳐진 카드들의 배경 표시
        imgAngle.gameObject.SetActive( GC.current.eBattleMode == BattleMode.eRush && !(GC.nRefDay < 990));
        imgAngle.rectTransform.sizeDelta = new Vector2( GC.fScreenWidth, imgAngle.rectTransform.sizeDelta.y );
        imgAngle.transform.localScale = new Vector2( 0.7f, 0.7f );
        //러쉬 모드에선 배경 이미지 높이 Y좌표 조정
        if (GC.current.eBattleMode == BattleMode.eRush && GC.nRefDay >= 990)
        {
            RectTransform rt = cvTree1.transform as RectTransform;
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, 100f);
        }
        //펼쳐진 카드들의 배경 표시 끝

		// 다음 선택지만 따지고 거기서부터 다시 체크해주는 방식으로 하자
		List<int> listInput = new List<int>();

		if ( h > nY + 1 )
		{
			// 정중앙 기준
			if ( GC.current.eTaskTree[ nX, nY + 1] == TaskKey.eNone )
			{
				// 왼쪽이 비어있으면 오른쪽으로 이동
				if ( nX - 1 < 0 || GC.current.eTaskTree[ nX-1, nY + 1] == TaskKey.eNone )
				{
					nX++;
				}
				else if ( nX + 1 >= w || GC.current.eTaskTree[ nX+1, nY + 1] == TaskKey.eNone )
				{
					nX--;
				}
			}
				
			listInput.Add( nX );
			// Side neighbours are offered only while the next row is not the last row, so the
			// final row only offers the centre.
			if ( nY + 1 < (h-1) )
			{
				// 위의 배열
				if ( nX > 0 && GC.current.eTaskTree[ nX-1, nY + 1] != TaskKey.eNone )
				{
					listInput.Add( nX-1);
				}
				// 아래 배열
				if ( nX + 1 < w && GC.current.eTaskTree[ nX+1, nY + 1] != TaskKey.eNone )
				{
					listInput.Add( nX + 1 );
				}
			}

			int nWantIndex = 0;
			for ( int k = 0; k < w; k++ )
			{
				if ( GC.current.eTaskTree[ k, nY + 1 ] != TaskKey.eNone )
				{
					if ( listInput.Contains( k ) )
					{
                        ActionCard actionCard = GetActionItem( 1 );
						actionCard.InitActionCard( CardCmd.eAction, BData.GetAction( GC.current.eTaskTree[k, nY+1]), nX, k, nY+1, nWantIndex, false);
						nWantIndex++;
					}	
				}
			}
            
		}
		if ( h > nY + 2 )
		{
			for ( int k = 0; k < w; k++ )
			{
				if ( GC.current.eTaskTree[ k, nY + 2 ] != TaskKey.eNone )
				{
                    ActionCard actionCard = GetActionItem( 2 );
					// Challenge eUnknownFate hides rows 2 to 4 as unknown cards; row 1 is always
					// revealed.
					actionCard.InitActionCard( CardCmd.eAction, BData.GetAction( GC.current.eTaskTree[k, nY+2]), nX, k, nY+2, 1, GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate);
				}
			}
		}
		if ( h > nY + 3 )
		{
			for ( int k = 0; k < w; k++ )
			{
				if ( GC.current.eTaskTree[ k, nY + 3 ] != TaskKey.eNone )
				{
					ActionCard actionCard = GetActionItem( 3 );
					actionCard.InitActionCard( CardCmd.eAction, BData.GetAction( GC.current.eTaskTree[k, nY+3]), nX, k, nY+3, 1, GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate);
				}
			}
		}
		if ( h > nY + 4 )
		{
			for ( int k = 0; k < w; k++ )
			{
				if ( GC.current.eTaskTree[ k, nY + 4 ] != TaskKey.eNone )
				{
					ActionCard actionCard = GetActionItem( 4 );
					actionCard.InitActionCard( CardCmd.eAction, BData.GetAction( GC.current.eTaskTree[k, nY+4]), nX, k, nY+4, 1, GC.current.eChallengeBatteKey == ChallengeBattleKey.eUnknownFate );
				}
			}
		}
	}

	/// <summary>
	/// Returns an inactive pooled card for the row. When all are in use it clones the row's first
	/// card, so every pool must hold at least one card. Depths above 3 all use the fourth pool.
	/// </summary>
	ActionCard GetActionItem( int nDepth )
	{
		ActionCard actionCard = null;
		List<ActionCard> listActionCard = null;
		if ( nDepth == 1)
		{
			listActionCard = listActionCardD1;
		}
		else if ( nDepth == 2)
		{
			listActionCard = listActionCardD2;
		}
		else if ( nDepth == 3)		
		{
			listActionCard = listActionCardD3;
		}
		else
		{
			listActionCard = listActionCardD4;
		}
			
		for ( int i = 0; i < listActionCard.Count; i++ )
		{
			if ( false == listActionCard[i].gameObject.activeSelf )
			{
				actionCard = listActionCard[i];
				return actionCard;
			}
		}
		GameObject obj = GameObject.Instantiate(  listActionCard[0].gameObject );
		obj.transform.SetParent( listActionCard[0].transform.parent );
		obj.transform.localScale = new Vector2(1,1);
		obj.transform.localRotation = Quaternion.Euler( Vector2.zero );
		obj.transform.localPosition = listActionCard[0].transform.localPosition;
		actionCard = obj.GetComponent<ActionCard>();
		listActionCard.Add(actionCard);
		return actionCard;
	}

	private IEnumerator ClickAni(TaskKey eKey, int loc, int nIdxX, int nIdxY)
    {
		var fTime = 0f;
		var rt = actionTreertTransform;
		// loc 0/1/2 slides the tree 120 right, not at all, or 120 left, and always 160 down, over
		// one second before the selection is applied.
		var vMove = new Vector2( (loc - 1) * 120, -160 );
		while( fTime < 1f )
		{	
			fTime = Mathf.Min( 1f, fTime + Time.unscaledDeltaTime );
			rt.anchoredPosition = vMove * Exponential.Out( fTime ) ;
			yield return null;
		}

		pageDefence.obj.SelectActionCard( eKey, nIdxX, nIdxY );
    }

	private Coroutine crSlideAllTree;
    public void moveCards(TaskKey eKey, int nIdxX, int nIdxY, int loc, ActionCard _itemSeleCard)
	{ 
		if ( null != crSlideAllTree )
		{
			StopCoroutine( crSlideAllTree );
		}
		UIMgr.PlaySoundOneShot("sel_actioncard");

		_itemSeleCard.StartActionCardSelectAni();

		StartCoroutine( this.ClickAni( eKey, loc, nIdxX, nIdxY ) );
	}

	void OnEnable()
	{
		if ( null != crSlideAllTree )
		{
			StopCoroutine( crSlideAllTree );
		}
		crSlideAllTree = StartCoroutine( SlideAllTree() );
	}

	IEnumerator SlideAllTree()
	{
		var fTime = 0f;
		var rt = actionTreertTransform;
		while( fTime < 1f )
		{	
			fTime = Mathf.Min( 1f, fTime + Time.unscaledDeltaTime * 0.8f );
            // On enable, the tree drops in from 2048 units above over 1.25 seconds of unscaled
            // time.
            rt.anchoredPosition = new Vector2(0f, 2048 - 2048 * Exponential.Out(fTime));
			yield return null;
		}
	}
    

    public void SelectActionCard()
    {
		// Blocks further clicks on row 1 and stops the pulse once a card is chosen.
		this.cgTree1.blocksRaycasts = false;
        isMove = true;
    }
}
