using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Makes weapon and body parts from the scene's part prefabs and owns the loose ones: a part that
/// is not on the ship sits under this transform until SendInventory puts it into the inventory.
/// It also keeps the count of normal bodies (plain bodies below level 8, on the ship, loose or in
/// the inventory) that the store compares with limitBodyCount to show its sold-out mark. The limit
/// is not settled by the code; 10 is the number picked here.
/// </summary>
public class ObjectManager : ObjectBase
{
    private static ObjectManager m_instance;
    public static ObjectManager Instance
    {
        get { return m_instance; }
    }

    public static int totalNormalBodyCount = 0;
    public static int limitBodyCount = 10;

    public Camera playerCamera;
    public Camera uiCamera;

    // Part prefabs: PartObject with a WeaponObject or a BodyObject.
    public GameObject weaponGameObject;
    public GameObject bodyGameObject;

    private int m_objectNumber = 0;

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

    public static void increaseNormalBodyCount(int count)
    {
        totalNormalBodyCount += count;
    }

    /// <summary>
    /// A new number on every call, for a part attached to the ship.
    /// </summary>
    public int GetObjectNumber()
    {
        m_objectNumber++;
        return m_objectNumber;
    }

    public PartObject CreateWeapon(PartData.WeaponType type, int level)
    {
        PartObject part = CreatePart(weaponGameObject, "Weapon" + type);
        part.GetComponent<WeaponObject>().SetType(type, level);
        return part;
    }

    /// <summary>
    /// The part appears at pos (in the player camera's world).
    /// </summary>
    public PartObject CreateWeapon(PartData.WeaponType type, int level, Vector2 pos)
    {
        PartObject part = CreateWeapon(type, level);
        part.cachedTransform.localPosition = pos;
        part.Set(pos);
        return part;
    }

    public PartObject CreateWeapon(PartData.WeaponType type, Vector3 pos, int level)
    {
        return CreateWeapon(type, level, (Vector2)pos);
    }

    public PartObject CreateBody(PartData.BodyType type, int level)
    {
        PartObject part = CreatePart(bodyGameObject, "Body" + type);
        part.GetComponent<BodyObject>().Set(type, level);

        // Level 8 plain bodies are unique rewards and do not count toward the store's limit.
        if (type == PartData.BodyType.None && level != 8)
        {
            increaseNormalBodyCount(1);
        }
        return part;
    }

    public PartObject CreateBody(PartData.BodyType type, int level, Vector2 pos)
    {
        PartObject part = CreateBody(type, level);
        part.cachedTransform.localPosition = pos;
        part.Set(pos);
        return part;
    }

    /// <summary>
    /// A loose part at this transform's origin, named after its type (WeaponLaser, BodyNone, ...).
    /// </summary>
    private PartObject CreatePart(GameObject prefab, string name)
    {
        GameObject clone = Instantiate(prefab, cachedTransform.position, Quaternion.identity) as GameObject;
        clone.name = name;
        clone.transform.parent = cachedTransform;
        clone.transform.localPosition = Vector3.zero;
        return clone.GetComponent<PartObject>();
    }

    /// <summary>
    /// Every loose part goes into the inventory and flies there (PartObject.Set with destroy, which
    /// also takes it out from under this transform, so it is sent once); then the inventory and the
    /// ship are saved.
    /// </summary>
    public void SendInventory()
    {
        List<PartObject> looseParts = new List<PartObject>();
        foreach (Transform child in cachedTransform)
        {
            PartObject part = child.GetComponent<PartObject>();
            if (part != null)
            {
                looseParts.Add(part);
            }
        }

        if (looseParts.Count == 0)
        {
            PartManager.Instance.SaveSpaceShip();
            InventoryManager.Instance.SaveInventory();
            return;
        }

        // The inventory strip is seen by the UI camera, the parts by the player camera.
        Vector2 inventoryPos = playerCamera.ScreenToWorldPoint(
            uiCamera.WorldToScreenPoint(InventoryManager.Instance.inventoryScroll.cachedTransform.position));

        for (int i = 0; i < looseParts.Count; i++)
        {
            InventoryManager.Instance.AddInventory(looseParts[i]);
            looseParts[i].Set(inventoryPos, true);
        }

        InventoryManager.Instance.ShowInventory(true);
    }

    /// <summary>
    /// Stops the fly-in of new loose parts (PartObject.isNew), so a part picked up at once follows
    /// the finger and takes touches.
    /// </summary>
    public void StopNewObject()
    {
        foreach (Transform child in cachedTransform)
        {
            PartObject part = child.GetComponent<PartObject>();
            if (part != null)
            {
                part.isNew = false;
            }
        }
    }

    /// <summary>
    /// Called as a part comes off the ship. The callers do every detach step themselves (links,
    /// grid cells, parenting here, the drift), and several calls come in one detach, so nothing is
    /// left to do here.
    /// </summary>
    public void DetachObject()
    {
    }
}
