/*
 * Runs the horizontal reel of home items. SetIListItem gives each item its list index and this
 * adviser, centres the reel on UIManager's saved index and sets isInitialize. Each LateUpdate
 * turns the scroll offset into the centred index target and snaps to it when no drag or spring
 * runs. During a tutorial it passes the centred item's isOn to TutorialManager. ImageMove steps
 * target with wraparound.
 */
using System.Collections.Generic;
using UnityEngine;

public class HomeRollListAdviser : RollListAdviser {
	public const float range = 450f;
	public float angle = 60f;
	public Transform homeScroll;
	public float stockScrollWidth;
	public List<HomeListItem> homeListItems = new List<HomeListItem>();
	public Transform[] homeRings;
	public GameObject sceneHome;
	public float defaultHeight { get; private set; }
	public bool isInitialize { get; private set; }
	private bool isSet = false;
	private bool isScrollDrag = false;

	public override void Awake() {
		base.Awake();
		defaultHeight = scrollView.localPosition.y;
		homeScroll = transform;
	}
	
	public override void Start() {
		base.Start();
		Initialize(0);
		stockScrollWidth = scrollView.localPosition.x;
	}

	public void SetIListItem() {
		int cnt = 0;
		foreach(var item in homeListItems) {
			item.index = cnt % homeListItems.Count;
			item.rollListAdviser = this;
			cnt++;
		}
		Initialize(SingleObject<UIManager>.instance.getHomeReelButtonIndex);
		stockScrollWidth = scrollView.localPosition.x;

		isInitialize = true;
	}

	public void ResetPosition () {
		// Disables the spring so a running spring animation does not move the panel after the
		// reset.
		if(springPanel != null) springPanel.enabled = false;
		Vector3 pos = panel.transform.localPosition;
		Vector2 corner = panel.clipOffset;
		corner.x = 0 * itemSize;
		pos.x = -corner.x;
		panel.clipOffset = corner;
		panel.transform.localPosition = pos;

		for(int i = 0; i < homeListItems.Count; i++) {
			// Lays items out left to right, one itemSize apart, starting at 0.
			homeListItems[i].transform.localPosition = new Vector3(i * itemSize, 0f);
			homeListItems[i].transform.gameObject.SetActive(true);
		}

		if(scrollViewScript != null) scrollViewScript.InvalidateBounds();
		centerOnChild.CenterOn(homeListItems[0].transform);
		if(panel.onClipMove != null) panel.onClipMove(panel);
		target = 0;
	}

	public void LateUpdate() {
		if(!isSet) {
			// Hooks are attached once on the first LateUpdate; isScrollDrag stays true from drag
			// start until centring finishes, blocking the auto-snap below.
			scrollViewScript.onDragStarted = () => {
				isScrollDrag = true;
			};
			scrollViewScript.centerOnChild.onFinished = () => {
				isScrollDrag = false;
			};
			SetCenterChild(0);
			isSet = true;
		}

		float a;
		Vector3 v = scrollView.localPosition;
		a = Mathf.Round(v.x / itemSize);
		int temp = ((int)a % max);
		// Example with itemSize 300 and max and the item count both 5: x of -900 gives a = -3,
		// temp = -3, target 3; x of 600 gives temp 2, then 2 - 5 = -3, again target 3.
		target = Mathf.Abs((temp <= 0) ? temp : temp - homeListItems.Count);

		// Snaps only when idle: not dragging, no spring running and no drag awaiting its centring
		// callback.
		if(!scrollViewScript.isDragging && !springPanel.isActiveAndEnabled) {
			if(!isScrollDrag) {
				if(scrollView.localPosition.x != springPanel.target.x) {
					SetCenterChild(target);
				}
			}
		}

		if(SingleObject<ExternalData>.instance.isNowTutorialPlay) {
			SingleObject<TutorialManager>.instance.ChangeCursorHome(homeListItems[target].isOn);
		}
	}

	public void ImageMove(int _dir) {
		int temp = target;
		temp += _dir;
		// Wraps at both ends: stepping past max - 1 goes to 0, and stepping below 0 goes to max -
		// 1.
		if(temp >= max) {
			temp = 0;
		} else if(temp < 0) {
			temp = max - 1;
		}
		SetCenterChild(temp);
	}
}
