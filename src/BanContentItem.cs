/*
 * Lays out one category section of the ban content screen, with counters for normal and unlock
 * bans and a pool of icons. nextItemIcon reuses pooled icons or clones the first one. Each counter
 * property rewrites its "current / maximum" text when set, and OnValidate copies the inspector
 * layout values onto the info panels and the grid.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CC;

[ExecuteInEditMode]
public class BanContentItem : MonoBehaviour
{
	[Header("Info")]
	public DicKinds banType;

	public Image imgItemTypeIcon;
	public Text txtItemTypeDesc;
	public Text txtItemNormalCounter;
	public Text txtItemUnlockCounter;

	public Button btnNormalBan;
	public Button btnUnlockBan;

	[Header("View")]
	public GameObject goNormalBan;
	public GameObject goUnlockBan;
	public List<BanContentIcon> goItemIcon;

	[Header("Transform Ref")]
	public RectTransform rtItemOwn;

	[Header("Transform Ref : Info")]
	public RectTransform rtItemInfo;
	public RectTransform rtItemInfoBG;

	[Header("Transform Ref : View")]
	public RectTransform rtItemView;

	[Header("Layout")]
	public float		InfoHeight;

	[Header("Layout : Grid")]
	public GridLayoutGroup 	gridItems;
	public float 			gridPaddingLeft;
	public float				gridPaddingTop;
	public float 			gridSpaceX;
	public float 			gridSpaceY;

	[HideInInspector]	private int nNormalCurrent = 0;
	private int nNormalMaximum;
	private int nUnlockCurrent = 0;
	private int nUnlockMaximum;

	public BanContentIcon nextItemIcon {
		get {
			// Returns the first inactive icon; when every icon is active, copies the first icon
			// under the same parent at its position with scale 1 and adds it to the pool, so the
			// pool must not be empty.
			for (int i = 0; i < this.goItemIcon.Count; i++) {
				if (!this.goItemIcon [i].gameObject.activeSelf)
					return this.goItemIcon [i];
			}

			GameObject go = GameObject.Instantiate (this.goItemIcon [0].gameObject);
			RectTransform t = go.transform as RectTransform;
			go.transform.SetParent (this.goItemIcon [0].transform.parent, false);
			go.transform.localScale = new Vector2 (1, 1); 
			go.transform.localPosition = this.goItemIcon [0].transform.localPosition;

			BanContentIcon icon = go.GetComponent<BanContentIcon> ();
			this.goItemIcon.Add (icon);

			return icon;
		}
	}

	/* Property */
	public int nNormalNum { 
		get { return this.nNormalCurrent; }
		set {
			this.nNormalCurrent = value;
			// Each setter rewrites the whole text, so setting the count and then the maximum
			// reads, for example, 2 / 5 once both are set.
			this.txtItemNormalCounter.text = this.nNormalCurrent + " / " + this.nNormalMaximum;
		}
	}

	public int nNormalMax {
		get { return this.nNormalMaximum; }
		set {
			this.nNormalMaximum = value;
			this.txtItemNormalCounter.text = this.nNormalCurrent + " / " + this.nNormalMaximum;
			// A maximum of zero or less hides the normal ban section.
			this.goNormalBan.SetActive (value > 0);
		}
	}

	public int nUnlockNum { 
		get { return this.nUnlockCurrent; }
		set {
			this.nUnlockCurrent = value;
			this.txtItemUnlockCounter.text = this.nUnlockCurrent + " / " + this.nUnlockMaximum;
		}
	}

	public int nUnlockMax {
		get { return this.nUnlockMaximum; }
		set {
			this.nUnlockMaximum = value;
			this.txtItemUnlockCounter.text = this.nUnlockCurrent + " / " + this.nUnlockMaximum;
			// A maximum of zero or less hides the unlock ban section.
			this.goUnlockBan.SetActive (value > 0);
		}
	}

	private void OnValidate()
	{
		// Only heights follow InfoHeight; widths are kept.
		this.rtItemInfo.sizeDelta = new Vector2 (this.rtItemInfo.sizeDelta.x, this.InfoHeight);
		this.rtItemInfoBG.sizeDelta = new Vector2 (this.rtItemInfoBG.sizeDelta.x, this.InfoHeight);

		// Padding takes integers, so fractions are truncated: 12.7 becomes 12.
		this.gridItems.padding.left = (int)this.gridPaddingLeft;
		this.gridItems.padding.top = (int)this.gridPaddingTop;
		this.gridItems.spacing = new Vector2 (this.gridSpaceX, this.gridSpaceY);
	}
}
