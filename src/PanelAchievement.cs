/*
 * Shows the incomplete or complete achievement list in a scroll view that recycles a fixed set of
 * ButtonAchievement rows rather than making one row per achievement. topIndex is the list index
 * shown in the first row, and each row shows the entry at topIndex plus its own position, wrapping
 * past the end. While scrolling, OnValueChanged moves rows from one end to the other each time the
 * grid passes a row height plus gap, shifts topIndex and refreshes. Open hides the back-key
 * manager and Close restores it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using SimpleJSON;
using DG.Tweening;

public class PanelAchievement : MonoBehaviour {

	public ACHIEVEMENT_MODE achievementMode;

	public ScrollRect scrollRect;
	public RectTransform grid;

	public List<ButtonAchievement> buttonAchievement = new List<ButtonAchievement>();

	public float gap = 10f;

	public int topIndex;
	bool backKeyManagerIsAvailable;

	PlayMakerFSM panelAchievementFSM;

	public void Awake() {
		buttonAchievement = GetComponentsInChildren<ButtonAchievement>().ToList();

		panelAchievementFSM = GetComponent<PlayMakerFSM>();

		// At least one row child is required. The content height is (row height + gap) × (count −
		// 1) + gap: with row height 200, gap 10 and 11 achievements that is 210 × 10 + 10 = 2110.
		// Refresh later resizes the content for the full count of the active list.
		scrollRect.content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (buttonAchievement[0].GetComponent<RectTransform>().rect.height + gap) * (AchievementManager.instance.achievement.Count - 1) + gap);
	}

	public void OnEnable(){
		// Refresh reads achievement and achievement_complete, so both lists are re-checked first.
		AchievementManager.instance.CheckAchievements();
		Refresh();
	}

	public void Refresh(){

		switch (achievementMode) {
		case ACHIEVEMENT_MODE.INCOMPLETE:
			scrollRect.content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (buttonAchievement[0].GetComponent<RectTransform>().rect.height + gap) * AchievementManager.instance.achievement.Count + gap);
			for (int i = 0; i < buttonAchievement.Count; i++) {
				// Rows beyond the number of entries are hidden, so a short list shows only that
				// many rows.
				if (i >= AchievementManager.instance.achievement.Count) {
					buttonAchievement[i].gameObject.SetActive(false);
					continue;
				}
				buttonAchievement[i].gameObject.SetActive(true);
				// The index wraps by subtracting the count once. With 10 entries, topIndex 8 and
				// row 3 give 11, which is shown as entry 1; a negative index falls back to the
				// last entry.
				int index = topIndex + i;
				if (index >= AchievementManager.instance.achievement.Count) {
					index -= AchievementManager.instance.achievement.Count;
				}	
				if (index < 0) {
					index = AchievementManager.instance.achievement.Count - 1;
				}	
				buttonAchievement [i].currentAchieveID = AchievementManager.instance.achievement[index].achieveID;
				buttonAchievement [i].Refresh (achievementMode);
			}
			break;
		case ACHIEVEMENT_MODE.COMPLETE:
			scrollRect.content.GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (buttonAchievement[0].GetComponent<RectTransform>().rect.height + gap) * AchievementManager.instance.achievement_complete.Count + gap);
			for (int i = 0; i < buttonAchievement.Count; i++) {
				if (i >= AchievementManager.instance.achievement_complete.Count) {
					buttonAchievement[i].gameObject.SetActive(false);
					continue;
				}
				buttonAchievement[i].gameObject.SetActive(true);
				int index = topIndex + i;
				if (index >= AchievementManager.instance.achievement_complete.Count) {
					index -= AchievementManager.instance.achievement_complete.Count;
				}
				if (index < 0) {
					index = AchievementManager.instance.achievement_complete.Count - 1;
				}	
				buttonAchievement[i].currentAchieveID = AchievementManager.instance.achievement_complete[index].achieveID;
				buttonAchievement[i].Refresh(achievementMode);					
			}
			break;
		}
	}

	public void Open() {
		SoundManager.instance.Play ("ui_yes");

		achievementMode = ACHIEVEMENT_MODE.INCOMPLETE;

		gameObject.SetActive (true);

		// The back-key manager's active state is saved so Close can restore it, and the manager
		// stays off while the panel is open.
		backKeyManagerIsAvailable = DataManager.instance.backKeyManager.gameObject.activeInHierarchy;
		DataManager.instance.backKeyManager.gameObject.SetActive (false);
	}

	public void Close(){
		SoundManager.instance.Play("ui_no");

		// topIndex and the grid position go back to the start here, but row positions and
		// movedPosition are reset only by ResetButtonPositions.
		topIndex = 0;
		grid.anchoredPosition = Vector2.zero;

		DataManager.instance.backKeyManager.gameObject.SetActive (backKeyManagerIsAvailable);
		panelAchievementFSM.Fsm.Event ("hide");
	}

	/// <summary>
	/// movedPosition is the grid offset already covered by recycled rows, and the grid's y is
	/// measured against it.
	/// </summary>
	float movedPosition;
	public void OnValueChanged (Vector2 movement) {
		// Scrolling back by more than the gap moves the last row to the front. topIndex drops, but
		// never below 0, movedPosition falls by one row step, and the row is shifted 1750 units up
		// and made the first sibling.
		while (grid.anchoredPosition.y - movedPosition < -gap) {
			if (topIndex.Equals(0)) {
				switch (achievementMode) {
				case ACHIEVEMENT_MODE.INCOMPLETE:
					topIndex = 0;
					break;
				case ACHIEVEMENT_MODE.COMPLETE:
					topIndex = 0;
					break;
				}
			} else {
				topIndex--;
			}

			movedPosition -= buttonAchievement [0].GetComponent<RectTransform> ().rect.height + gap;
			ButtonAchievement trans = buttonAchievement [buttonAchievement.Count - 1];
			buttonAchievement.RemoveAt (buttonAchievement.Count - 1);
			buttonAchievement.Insert (0, trans);
			trans.GetComponent<RectTransform> ().anchoredPosition += new Vector2 (0, 1750);

			trans.GetComponent<RectTransform> ().SetAsFirstSibling ();
		}
		// Scrolling forward by more than one row step (210 for height 200 and gap 10) moves the
		// first row to the end and shifts it 1750 units down. topIndex climbs up to the list count
		// and then resets to 0.
		while (grid.anchoredPosition.y - movedPosition > buttonAchievement [0].GetComponent<RectTransform> ().rect.height + gap) {
			switch (achievementMode) {
			case ACHIEVEMENT_MODE.INCOMPLETE:
				if (topIndex < AchievementManager.instance.achievement.Count) {
					topIndex++;
				} else {
					topIndex = 0;
				}
				break;
			case ACHIEVEMENT_MODE.COMPLETE:
				if (topIndex < AchievementManager.instance.achievement_complete.Count) {
					topIndex++;
				} else {
					topIndex = 0;
				}
				break;
			}

			movedPosition += buttonAchievement [0].GetComponent<RectTransform> ().rect.height + gap;
			ButtonAchievement trans = buttonAchievement [0];
			buttonAchievement.RemoveAt (0);
			buttonAchievement.Add (trans);
			trans.GetComponent<RectTransform> ().anchoredPosition -= new Vector2 (0, 1750);

			trans.GetComponent<RectTransform> ().SetAsLastSibling ();
		}
		// The rows are relabelled after every scroll change, even when no row moved.
		Refresh();
	}

	public void ResetButtonPositions() {
		grid.anchoredPosition = Vector2.zero;
		movedPosition = 0;
		for (int i = 0; i < buttonAchievement.Count; i++) {
			buttonAchievement [i].gameObject.SetActive (true);
			// Rows are stacked down from y 0, one step apart, at x −540; row 2 with height 200 and
			// gap 10 sits at y −420.
			buttonAchievement [i].GetComponent<RectTransform> ().anchoredPosition = new Vector2(-540, -i * (buttonAchievement [0].GetComponent<RectTransform> ().rect.height + gap));
		}
	}

	public void ShowIncompleteList () {
		// topIndex and the row positions are reset before the mode changes, so Refresh starts at
		// the first entry of the new list.
		topIndex = 0;
		ResetButtonPositions();
		achievementMode = ACHIEVEMENT_MODE.INCOMPLETE;
		Refresh();
	}

	public void ShowCompleteList () {
		topIndex = 0;
		ResetButtonPositions();
		achievementMode = ACHIEVEMENT_MODE.COMPLETE;
		Refresh();
	}
}
