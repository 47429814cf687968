/*
 * Reuses or creates pooled choice items and handles a picked branch: GetActionEventItem returns an
 * inactive item or clones the first, while OnSelectEventDist locks the shown buttons, stores the
 * next event keys and commands, then calls NextScene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// ディフェンス画面
public partial class pageDefence : UIMgr{

    EventDistItem GetActionEventItem(){
        for (int i = 0; i < listEventItem.Count; i++){
            if (!listEventItem[i].goItem.activeSelf) return listEventItem[i];
        }
        // The first item serves as the template, so the list needs at least one item; the clone
        // joins the pool.
        GameObject goItem = Instantiate(listEventItem[0].gameObject);
        RectTransform rItem = goItem.transform as RectTransform;
        rItem.SetParent(listEventItem[0].transform.parent);
        rItem.transform.localPosition = Vector2.zero;
        rItem.transform.localScale = Vector2.one;
        EventDistItem dist= goItem.GetComponent<EventDistItem>();
        listEventItem.Add(dist);
        return dist;
    }

    // 分岐選択
    public void OnSelectEventDist(CC.EventKey[] _eSubDist, string[] _aryCmd) {
        //選択不能に
        for(int i = 0; i < listEventItem.Count;i++){
            if (listEventItem[i].gameObject.activeSelf)
                listEventItem[i].btnDist.interactable = false;
        }
        if (eNowSceneTypeMain == CC.SceneType.eStartOption)
            GC.SetBool(CC.ValueKey.eNewGameStartOption, false);
        //次シーン予約
        aryNextEventKeys = _eSubDist;
        // _eSubDist must hold at least one key.
        eNextEventKey = aryNextEventKeys[0];
        //イベント後の処理を予約
        if (_aryCmd!=null) {
            listAfterEventCmd = new List<string>(_aryCmd);
        }
        //メインへ戻る
        isInitEvent = false;
        NextScene(true);
    }
    
}
