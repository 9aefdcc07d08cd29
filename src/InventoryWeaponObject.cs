/*
 * Shows one inventory weapon: picks its sprite from the UpgradeManager array for its weapon type
 * by level, shows the count, and shows a level label or a star.
 */
using UnityEngine;

public class InventoryWeaponObject : InventoryObject
{
	public SpriteRenderer mainBody;
	public TextMesh countText;
	public TextMesh levelText;
	public InventoryItem item;
	public GameObject starObject;
	
	public void Set(InventoryItem getItem, int count)
	{
		item = getItem;
		switch(getItem.weaponType)
		{
			case PartData.WeaponType.Laser:
				// Sprite arrays are indexed by level - 1, so level must be at least 1 and within
				// the array; a type not listed leaves the previous sprite.
				mainBody.sprite = UpgradeManager.Instance.normalSprite[getItem.level - 1];
				break;
			case PartData.WeaponType.Guided:
				mainBody.sprite = UpgradeManager.Instance.guidedSprite[getItem.level - 1];
				break;
			case PartData.WeaponType.Splash:
				mainBody.sprite = UpgradeManager.Instance.splashSprite[getItem.level - 1];
				break;
			case PartData.WeaponType.Lightning:
				mainBody.sprite = UpgradeManager.Instance.lightningSprite[getItem.level - 1];
				break;
			case PartData.WeaponType.Spike:
				mainBody.sprite = UpgradeManager.Instance.spikeSprite[getItem.level - 1];
				break;
		}

		countText.text = count.ToString();

		// Level 8 shows the star and hides the level text entirely.
		if(item.level == 8)
		{
			starObject.SetActive(true);
			levelText.gameObject.SetActive(false);
		}
		else
		{
			starObject.SetActive(false);
			levelText.gameObject.SetActive(true);
		}

		// Level 7 reads "Max" in yellow; other levels read "lv." plus the number in blue (0, 155,
		// 254 on a 255 scale).
		if(item.level == 7)
		{
			levelText.color = Color.yellow;
			levelText.text = "Max";
		}
		else
		{
			levelText.color = new Color(0, 155.0f/255.0f, 254.0f/255.0f);
			levelText.text = "lv." + item.level;
		}
	}
}
