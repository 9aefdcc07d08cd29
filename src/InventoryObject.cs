/*
 * Shows inventory slots. InventoryBodyObject fills one slot from an InventoryItem and a count,
 * choosing the glow color, body sprite, count text and level badge. InventoryItem and
 * InventoryData are the serializable records the slots read. The base InventoryObject swaps the
 * slot's button sprite between the pressed and unpressed images held by InventoryManager.
 */
using UnityEngine;

public class InventoryBodyObject : InventoryObject
{
    public SpriteRenderer body;
    public SpriteRenderer grow;
    public TextMesh countText;
    public TextMesh levelText;
    public InventoryItem item;
    public GameObject starObject;
    /// <summary>
    /// The glow is switched on first so that each body type case only sets a color, and only the
    /// default case can turn it off again.
    /// </summary>
    public void Set(InventoryItem getItem, int count)
    {
        item = getItem;
        grow.gameObject.SetActive(true);
        switch (item.bodyType)
        {
            case PartData.BodyType.Teleport:
                grow.color = new Color(198f/255f, 1f, 250f/255f);
                break;
            case PartData.BodyType.WeaponDamageUp:
                grow.color = new Color(240f / 255f, 19f / 255f, 19f / 255f);
                break;
            case PartData.BodyType.WeaponDelayDown:
                grow.color = new Color(228f / 255f, 1f, 58f / 255f);
                break;
            case PartData.BodyType.BodyFuelUp:
                grow.color = new Color(117f / 255f, 240f / 255f, 113f / 255f);
                break;
            // Body types without a case of their own glow only at level 8 and reset the glow to
            // white when hidden.
            default:
                if(item.level == 8)
                {
                    grow.color = new Color(130f / 255f, 70f / 255f, 240f / 255f);
                }
                else
                {
                    grow.gameObject.SetActive(false);
                    grow.color = Color.white;
                }
                break;
        }
        // Levels start at 1, so level 1 reads bodySprite[0] and the level must not exceed the
        // length of bodySprite.
        body.sprite = UpgradeManager.Instance.bodySprite[getItem.level - 1];
        countText.text = count.ToString();
        // At level 8 the star replaces the level text, which the else branch below still fills
        // with "lv.8" while it is hidden.
        if (item.level == 8)
        {
            starObject.SetActive(true);
            levelText.gameObject.SetActive(false);
        }
        else
        {
            starObject.SetActive(false);
            levelText.gameObject.SetActive(true);
        }
        if (item.level == 7)
        {
            levelText.color = Color.yellow;
            levelText.text = "Max";
        }
        else
        {
            levelText.color = new Color(0f / 255f, 155f / 255f, 254f / 255f);
            levelText.text = "lv." + item.level;
        }
    }
}
[System.Serializable]
public class InventoryItem
{
    public int number;
    public PartData.PartType objectType;
    public PartData.WeaponType weaponType;
    public PartData.BodyType bodyType;
    public int level;
    public int count;
    public int partVersion;
}

[System.Serializable]
public class InventoryData
{
    /// <summary>
    /// The initializer creates 100 null references, so a slot stays null until an item is put in
    /// it.
    /// </summary>
    public InventoryItem[] items = new InventoryItem[100];
}


public class InventoryObject : ObjectBase
{
	public SpriteRenderer buttonSpriterenderer;
	
	public void refreshButton()
	{
		buttonSpriterenderer.sprite = InventoryManager.Instance.nonClickSprite;
	}
	
	public void clickSlot()
	{
		buttonSpriterenderer.sprite = InventoryManager.Instance.clickSprite;
	}
}
