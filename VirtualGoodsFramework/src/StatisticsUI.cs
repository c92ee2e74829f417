/*
 * Builds a two-column grid of statistic rows and fills it from StatisticsManager. Awake
 * instantiates numRows copies of the "statistic" prefab per column, parents them under this object
 * and spaces them spacingZ apart from startZ. OnEnable then walks column1StatDef and
 * column2StatDef, writing each visible definition's localized label, value and colors into the row
 * at the same index and hiding the rest. Definitions map to rows by index, so neither definition
 * array may be longer than numRows.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Inspector-editable description of one row: statisticIndex picks the entry of
/// StatisticsManager.statistics shown as the value, and iconAnimation and iconSize apply only when
/// enableIcon is set.
/// </summary>
[Serializable]
public class StatisticUIObjectDef {
	public LocalizedTags.Text tag;
	public int statisticIndex;
	public bool visible = true;
	public Color labelColor = Color.white;
	public Color valueColor = Color.white;
	
	public bool enableIcon = false;
	public int iconAnimation;
	public Vector2 iconSize;
}

/// <summary>
/// Row component on the prefab; Hide turns off the renderers of the icon and both texts but leaves
/// the GameObject active.
/// </summary>
public class StatisticUIObject : MonoBehaviour {
	public PackedSprite icon;
	public SpriteText statisticLabelText;
	public SpriteText statisticValueText;

	public void Hide() {
		icon.gameObject.renderer.enabled = false;
		statisticLabelText.gameObject.renderer.enabled = false;
		statisticValueText.gameObject.renderer.enabled = false;
	}
}

public class StatisticsUI : MonoBehaviour {
	
	public float startZ = 178.0f;
	public float col1X = -454.0f;
	public float col2X = 30.0f;
	public int numRows = 16;
	public float spacingZ = 30.0f;
	
	public StatisticUIObjectDef[] column1StatDef;
	public StatisticUIObjectDef[] column2StatDef;
	
	//
	// MonoBehaviour methods
	//

	private GameObject statisticObjectPrefab;
	private LocalizationManager localizationManager;

	private StatisticsManager statisticsManager;

	List<StatisticUIObject> column1;
	List<StatisticUIObject> column2;

	void Awake() {
		statisticObjectPrefab = PrefabManager.instance.Find("statistic");
		localizationManager = LocalizationManager.instance;
		statisticsManager = StatisticsManager.instance;
		
		// These two column 2 entries are always hidden, whatever the inspector holds for them.
		column2StatDef[4].visible = false;
		column2StatDef[5].visible = false;
		
		// Without the prefab no rows are built, and OnEnable checks the same field so it never
		// indexes the unbuilt lists.
		if (statisticObjectPrefab != null) {
			GameObject go = null;
			column1 = new List<StatisticUIObject>(numRows);
			Vector3 position = new Vector3(col1X, 0, startZ);
			for(int i = 0; i < numRows; ++i) {
				// Placed at a world position, then parented, then local y forced to 0 so every row
				// lies in this object's plane. With startZ 178 and spacingZ 30 the rows sit at
				// world z 178, 148, 118 and so on.
				go = Instantiate(statisticObjectPrefab, position, Quaternion.identity) as GameObject;
				column1.Add(go.GetComponent<StatisticUIObject>());
				
				go.transform.parent = this.transform;
				
				Vector3 localPosition = go.transform.localPosition;
				localPosition.y = 0.0f;
				go.transform.localPosition = localPosition;
				
				position.z -= spacingZ;
			}
			
			column2 = new List<StatisticUIObject>(numRows);
			position = new Vector3(col2X, 0, startZ);
			for(int i = 0; i < numRows; ++i) {
				go = Instantiate(statisticObjectPrefab, position, Quaternion.identity) as GameObject;
				column2.Add(go.GetComponent<StatisticUIObject>());
				
				go.transform.parent = this.transform;
				
				Vector3 localPosition = go.transform.localPosition;
				localPosition.y = 0.0f;
				go.transform.localPosition = localPosition;
				
				position.z -= spacingZ;
			}
		}
	}
	
	void OnEnable() {
		// Runs on every enable, so values are re-read from StatisticsManager each time the screen
		// is shown.
		if (statisticObjectPrefab != null) {
			// Column 1
			for (int i = 0; i < column1StatDef.Length; ++i) {
				StatisticUIObjectDef statDef = column1StatDef[i];
				StatisticUIObject statObj = column1[i];
				
				if (statDef.visible) {
					statObj.statisticLabelText.Text = localizationManager.Get(statDef.tag);
				    statObj.statisticLabelText.SetColor(statDef.labelColor);
					
					statObj.statisticValueText.Text = statisticsManager.statistics[statDef.statisticIndex].ToString();
					statObj.statisticValueText.SetColor(statDef.valueColor);
					
					if (statDef.enableIcon) {
						statObj.icon.PlayAnim(statDef.iconAnimation);
						statObj.icon.SetSize(statDef.iconSize.x, statDef.iconSize.y);
					} else {
						// Only the icon renderer is turned off; the row's label and value stay
						// visible.
						statObj.icon.gameObject.renderer.enabled = false;
					}
				} else {
					statObj.Hide();
				}
			}
			
			// Column 2
			for (int i = 0; i < column2StatDef.Length; ++i) {
				StatisticUIObjectDef statDef = column2StatDef[i];
				StatisticUIObject statObj = column2[i];

				if (statDef.visible) {
					statObj.statisticLabelText.Text = localizationManager.Get(statDef.tag);
				    statObj.statisticLabelText.SetColor(statDef.labelColor);

					statObj.statisticValueText.Text = statisticsManager.statistics[statDef.statisticIndex].ToString();
					statObj.statisticValueText.SetColor(statDef.valueColor);

					if (statDef.enableIcon) {
						statObj.icon.PlayAnim(statDef.iconAnimation);
						statObj.icon.SetSize(statDef.iconSize.x, statDef.iconSize.y);
					} else {
						statObj.icon.gameObject.renderer.enabled = false;
					}
				} else {
					statObj.Hide();
				}
			}
		}
	}
}
