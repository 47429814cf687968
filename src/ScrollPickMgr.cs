/*
 * Shows arrows at the ends of a ScrollRect that still has content in that direction, and scrolls
 * to either end on request. Start copies the ScrollRect's axis, with vertical winning if both are
 * set, sizes the four arrows and shows the pair for that axis. The first LateUpdate then runs
 * OnChangeScroll once, and later updates happen only when OnChangeScroll is called. MoveMax and
 * MoveMin stop any running move and start MoveScroll, which eases the normalized position over 0.2
 * seconds and then sets a value 0.05 past the target end.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ScrollPickMgr : MonoBehaviour
{
    public RectTransform rt;

    public Image img;

    public RectTransform rtTopPick;

    public RectTransform rtBottomPick;

    public RectTransform rtLeftPick;

    public RectTransform rtRightPick;

    public ScrollRect sr;

    private bool bLoading;

    /// <summary>
    /// Zero means unset; Start replaces it with 25 × 25.
    /// </summary>
    public Vector2 vPickScale = Vector2.zero;

    private bool bVertical;

    private bool bHorizontal;

    private Coroutine crMove;

    private void Awake()
    {
        // The overlay image takes no raycasts, so it does not catch clicks meant for the list
        // underneath.
        this.img.raycastTarget = false;
        this.rtTopPick.gameObject.SetActive(false);
        this.rtBottomPick.gameObject.SetActive(false);
        this.rtLeftPick.gameObject.SetActive(false);
        this.rtRightPick.gameObject.SetActive(false);
    }

    private void Start()
    {
        this.bVertical = this.sr.vertical;
        this.bHorizontal = this.sr.horizontal;
        if (this.vPickScale == Vector2.zero)
        {
            this.vPickScale = new Vector2(25f, 25f);
        }
        // With neither axis enabled, both branches are skipped, no arrow pair is shown, and
        // OnChangeScroll later does nothing.
        if (this.bVertical)
        {
            if (!this.sr.vertical)
            {
                base.gameObject.SetActive(false);
                return;
            }
            base.gameObject.SetActive(true);
        }
        else if (this.bHorizontal)
        {
            if (!this.sr.horizontal)
            {
                base.gameObject.SetActive(false);
                return;
            }
            base.gameObject.SetActive(true);
        }
        this.rtTopPick.sizeDelta = this.vPickScale;
        this.rtBottomPick.sizeDelta = this.vPickScale;
        this.rtLeftPick.sizeDelta = this.vPickScale;
        this.rtRightPick.sizeDelta = this.vPickScale;
        if (this.bVertical)
        {
            this.rtTopPick.gameObject.SetActive(true);
            this.rtBottomPick.gameObject.SetActive(true);
        }
        else if (this.bHorizontal)
        {
            this.rtLeftPick.gameObject.SetActive(true);
            this.rtRightPick.gameObject.SetActive(true);
        }
        // Defers the first arrow check to the first LateUpdate after Start.
        this.bLoading = true;
    }

    public void LateUpdate()
    {
        if (this.bLoading)
        {
            this.OnChangeScroll();
            this.bLoading = false;
        }
    }

    public void OnChangeScroll()
    {
        if (this.sr == null)
        {
            return;
        }
        if (this.bVertical)
        {
            this.OnChangeScrollVertical(this.sr);
            return;
        }
        if (this.bHorizontal)
        {
            this.OnChangeScrollHorizontal(this.sr);
        }
    }

    private void OnChangeScrollVertical(ScrollRect rect)
    {
        if (rect == null)
        {
            return;
        }
        // Content no taller than the viewport cannot scroll, so both arrows hide.
        if (rect.viewport.rect.height >= rect.content.rect.height)
        {
            this.rtTopPick.gameObject.SetActive(false);
            this.rtBottomPick.gameObject.SetActive(false);
            return;
        }
        // Vertical normalized position is 1 at the top and 0 at the bottom; each arrow hides once
        // its end is reached.
        if (rect.verticalNormalizedPosition >= 1f)
        {
            this.rtTopPick.gameObject.SetActive(false);
        }
        else
        {
            this.rtTopPick.gameObject.SetActive(true);
        }
        if (rect.verticalNormalizedPosition <= 0f)
        {
            this.rtBottomPick.gameObject.SetActive(false);
            return;
        }
        this.rtBottomPick.gameObject.SetActive(true);
    }

    private void OnChangeScrollHorizontal(ScrollRect rect)
    {
        if (rect == null)
        {
            return;
        }
        if (rect.viewport.rect.width >= rect.content.rect.width)
        {
            this.rtLeftPick.gameObject.SetActive(false);
            this.rtRightPick.gameObject.SetActive(false);
            return;
        }
        // Horizontal normalized position is 0 at the left and 1 at the right.
        if (rect.horizontalNormalizedPosition >= 1f)
        {
            this.rtRightPick.gameObject.SetActive(false);
        }
        else
        {
            this.rtRightPick.gameObject.SetActive(true);
        }
        if (rect.horizontalNormalizedPosition <= 0f)
        {
            this.rtLeftPick.gameObject.SetActive(false);
            return;
        }
        this.rtLeftPick.gameObject.SetActive(true);
    }

    private IEnumerator MoveScroll(float fDiff, float fDef, float fFinish)
    {
        UIMgr.PlaySoundOneShot("click", 0.15f);
        float fTime = 0f;
        // A zero difference starts no animation and does not apply fFinish.
        if (fDiff != 0f)
        {
            while (true)
            {
                // A speed of 5 makes fTime reach 1 after 0.2 seconds of unscaled time.
                fTime = Mathf.Min(fTime + Time.unscaledDeltaTime * 5f, 1f);
                if (bVertical)
                {
                    // Linear from fDef to fDef + fDiff: from 0.4 with fDiff -0.4, the position is
                    // 0.2 at fTime 0.5.
                    this.sr.verticalNormalizedPosition = fDef + fDiff * fTime;
                }
                else
                {
                    if (bHorizontal)
                    {
                        this.sr.horizontalNormalizedPosition = fDef + fDiff * fTime;
                    }
                }
                if (fTime == 1f)
                {
                    break;
                }
                yield return null;
            }
            // Once the ease lands on the end, the position is set to fFinish, which is 0.05 beyond
            // that end.
            if (bVertical)
            {
                sr.verticalNormalizedPosition = fFinish;
            }
            else if (bHorizontal)
            {
                sr.horizontalNormalizedPosition = fFinish;
            }
        }
        yield break;
    }

    public void MoveMax()
    {
        if (this.sr == null)
        {
            return;
        }
        // Stops the previous move first, so two coroutines never write the position at once.
        if (this.crMove != null)
        {
            base.StopCoroutine(this.crMove);
        }
        float num = 0f;
        if (this.bVertical)
        {
            num = this.sr.verticalNormalizedPosition;
            // For a vertical list, max means 0, the bottom; a position within 0.01 of it counts as
            // already there.
            if (0f <= num && num <= 0.01f)
            {
                return;
            }
            // For example, from 0.6 this eases to 0 and then sets -0.05.
            this.crMove = base.StartCoroutine(this.MoveScroll(0f - num, num, -0.05f));
            return;
        }
        else if (this.bHorizontal)
        {
            num = this.sr.horizontalNormalizedPosition;
            // For a horizontal list, max means 1, the right end; 0.99 or more counts as already
            // there.
            if (0.99f <= num && num <= 1f)
            {
                return;
            }
            this.crMove = base.StartCoroutine(this.MoveScroll(1f - num, num, 1.05f));
        }
    }

    public void MoveMin()
    {
        if (this.sr == null)
        {
            return;
        }
        if (this.crMove != null)
        {
            base.StopCoroutine(this.crMove);
        }
        float num = 0f;
        if (this.bVertical)
        {
            num = this.sr.verticalNormalizedPosition;
            // MoveMin mirrors MoveMax: it targets the top for a vertical list and the left end for
            // a horizontal one.
            if (0.99f <= num && num <= 1f)
            {
                return;
            }
            this.crMove = base.StartCoroutine(this.MoveScroll(1f - num, num, 1.05f));
            return;
        }
        else if (this.bHorizontal)
        {
            num = this.sr.horizontalNormalizedPosition;
            if (0f <= num && num <= 0.01f)
            {
                return;
            }
            this.crMove = base.StartCoroutine(this.MoveScroll(0f - num, num, -0.05f));
        }
    }
}
