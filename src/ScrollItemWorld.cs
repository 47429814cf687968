/*
 * Shows one world thumbnail in one of three looks: normal, blacked out with an unknown mark, or
 * blacked out with a lock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using CC;

public class ScrollItemWorld : MonoBehaviour
{
	public Image imgWorldThumb;

	public Image imgUnknown;

	public Image imgLock;

	[HideInInspector]
	public WorldKey eKey;

	public bool bBlind;

	protected bool bUnlock;

	protected bool bLock;

	public bool isViewable
	{
		get
		{
			// Viewable when not blind, or when the world has its lock flag and is in the unlock
			// list.
			return !this.bBlind || this.bUnlock;
		}
	}

	public void Init(WorldKey _eKey, bool isBlind = false)
	{
		this.eKey = _eKey;
		WorldData world = BData.GetWorld(this.eKey);
		this.bBlind = isBlind;
		this.bUnlock = (world.bLock && BData.listUnlockWorld.Contains(world));
		// Locked only when blind and the world's lock flag is set but it is not yet unlocked; a
		// blind world without the flag shows the unknown mark instead.
		this.bLock = (isBlind && world.bLock && !BData.listUnlockWorld.Contains(world));
		this.imgWorldThumb.sprite = BData.GetWorld(this.eKey).sprite;
		this.imgWorldThumb.color = ((isBlind && !this.bUnlock) ? Color.black : Color.white);
		this.imgUnknown.gameObject.SetActive(isBlind && !this.bLock && !this.bUnlock);
		this.imgLock.gameObject.SetActive(this.bLock);
		base.gameObject.SetActive(true);
	}
}
