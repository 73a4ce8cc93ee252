/*
 * Button for one stamp. SetState keeps the stamp data and callback and builds the MultiStampItem
 * child once. A click runs the interval callback, then reports the stamp's id through
 * cm.multiStampCallback.
 */
using System;
using UnityEngine;

public class MultiStampItemButton : LanguageUtil
{
	public GameObject multiStampItemPrefab;

	[HideInInspector]
	public MultiStampData multiStampData;

	[HideInInspector]
	public MultiStampItem multiStampItem;

	private Vector3 startPosition;

	public BoxCollider clickCollider;

	private InputManager im;

	private Action intervalCallback;

	public void Awake()
	{
		// Makes sure an InputManager instance exists, creating one when getInstance is null.
		this.im = InputManager.getInstance;
		if (this.im == null)
		{
			InputManager.Create();
			this.im = InputManager.getInstance;
		}
	}

	public void SetState(MultiStampData _data, Action _intervalCallback)
	{
		this.multiStampData = _data;
		this.intervalCallback = _intervalCallback;
		if (this.multiStampItem == null)
		{
			// Created once per button and reused by later SetState calls.
			this.multiStampItem = ResourceManager.CreateObject<MultiStampItem>(this.multiStampItemPrefab, base.transform);
		}
		this.multiStampItem.SetState(_data);
		this.multiStampItem.transform.localScale = new Vector3(0.9f, 0.9f);
	}

	public void OnClickMultiStampSelect()
	{
		// Each callback is optional and skipped when null; the interval callback runs before the
		// stamp id is reported.
		if (this.intervalCallback != null)
		{
			this.intervalCallback();
		}
		if (this.cm.multiStampCallback != null)
		{
			this.cm.multiStampCallback((uint)this.multiStampData.id);
		}
	}

	public void SetActive(bool _active)
	{
		// Needs SetState to have created multiStampItem; inactive tints it gray and disables the
		// click collider.
		this.multiStampItem.uiTexture.color = ((!_active) ? Color.gray : Color.white);
		this.SetActiveCollider(_active);
	}

	public void SetActiveCollider(bool _active)
	{
		this.clickCollider.enabled = _active;
	}
}
