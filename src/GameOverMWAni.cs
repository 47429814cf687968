/*
 * Gives each listed image the dataMW unit's idle sprite and a tint picked by its sID, and lets
 * callers freeze or resume the Animator.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverMWAni : MonoBehaviour
{
    public Animator MWAnimator;

    public List<Image> images;

    public Color[] BgColor;

    void Start()
    {
        for(int i = 0; i < images.Count; ++i)
        {
            images[i].sprite = BData.GetUnit(GC.current.dataMW.sID).imgIdle;
            // sID doubles as an index into BgColor; ids past the array's end fall back to red.
            if(GC.current.dataMW.sID < BgColor.Length)
            {
                images[i].color = BgColor[GC.current.dataMW.sID];
            }
            else
            {
                images[i].color = Color.red;
            }
        }
    }

    void Update()
    {

    }

    public void StopMawangIdle()
    {
        MWAnimator.speed = 0f;
    }

    public void CallMawangIdle()
    {
        MWAnimator.speed = 1f;
    }
}
