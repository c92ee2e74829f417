/*
 * Lets the player cycle through the goods in the "title" subcategory and applies the choice when
 * the panel closes. OnEnable shows the title stored in the player's mechanics data and finds its
 * position in the list. The next and previous handlers step that index with wrap-around, and
 * OnDisable passes the selected id to GameManager only if the player stepped.
 */
using UnityEngine;
using System.Collections.Generic;
using VirtualGoodsFramework;

public class TitleSelectionController : MonoBehaviour {
	//
	// Components
	//
	public SpriteText titleText;
	public SpriteText titleShadowText;
	public SpriteText descriptionText;
	
	//
	// Member variables
	//
	bool isDirty = false;
	
	VirtualGood title;
	int index = 0;
	
	List<VirtualGood> titles = new List<VirtualGood>();

	//
	// MonoBehaviour methods
	//
	
	private void OnEnable() {
		string mechanicsData = DataManager.instance.Player.GetMechanicsData("title");
		// An empty string means no stored title; the texts then keep what they held and index
		// keeps its last value.
		if (mechanicsData.Length > 0) {
			VirtualGood title = VirtualGoodsManager.instance.FindGoodByName(mechanicsData);
			if (title != null) {
				titleText.Text = title.displayName;
				titleShadowText.Text = title.displayName;
				descriptionText.Text = title.description;
				this.title = title;
			}
		}

		titles = VirtualGoodsManager.instance.FindGoodsBySubcategory("title", true);
		int i = 0;
		if (this.title != null) { 
			foreach (VirtualGood title in titles) {
				if (title.id == this.title.id) {
					this.index = i;
					break;
				}
				++i;
			}
		}
	}
	
	private void OnDisable() {
		if (isDirty) {
			GameManager.instance.ChangeDoctorTitle(this.title.id);
			isDirty = false;
		}
	}

	//
	// Member methods
	//
	
	private void OnNextTitle() {
		if (titles.Count > 0) {
			isDirty = true;
			++this.index;
			// Wraps at both ends: with 3 titles, next from index 2 gives 0 and previous from 0
			// gives 2.
			if (this.index == titles.Count) {
				this.index = 0;
			}
			this.title = titles[this.index];
			titleText.Text = this.title.displayName;
			titleShadowText.Text = this.title.displayName;
			descriptionText.Text = this.title.description;
		}
	}
	private void OnPreviousTitle() {
		if (titles.Count > 0) {
			isDirty = true;
			--this.index;
			if (this.index < 0) {
				this.index = titles.Count - 1;
			}
			this.title = titles[this.index];
			titleText.Text = this.title.displayName;
			titleShadowText.Text = this.title.displayName;
			descriptionText.Text = this.title.description;
		}
	}
}
