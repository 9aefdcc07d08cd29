/*
 * Keeps the player's part inventory as a fixed-size array of stacked items, saves it as
 * base64-encoded serialized data in PlayerPrefs, and shows it on pooled weapon and body slot
 * objects in a scroll list. Start first builds the slot pools. It then loads the saved inventory,
 * migrating old part enums once, and merges any pending reward data, which is saved and cleared so
 * it is applied only once. AddInventory, AddReward and DeleteInventory change stack counts in the
 * array. sortInventory repacks the array by level and part type and renumbers every item, and
 * ShowInventory re-sorts, rebinds the slots and optionally saves. Callers identify a stack by its
 * item number, which need not equal its array index.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.IO;
using System;
using static PartData;

/// <summary>
/// Reached through Instance, which Awake sets, so only the most recently awakened instance is
/// reachable.
/// </summary>
public class InventoryManager : ObjectBase
{
	public static bool isCreated;
	
	/// <summary>
	/// Slot objects gathered by ShowInventory; refreshButtons and GetInventoryData walk it, so it
	/// is only as current as the last ShowInventory call.
	/// </summary>
	List<InventoryObject> m_inventoryObjectList;

	/// <summary>
	/// The saved inventory; its items array is replaced wholesale by LoadInventory and by every
	/// sortInventory.
	/// </summary>
	InventoryData m_inventoryData = new InventoryData();
	/// <summary>
	/// Pending rewards read from the "rewarddata" key and merged into inventoryData by
	/// AddRewardInInventory.
	/// </summary>
	InventoryData m_rewardData = new InventoryData();

	public Sprite nonClickSprite;
	public Sprite clickSprite;

	public GameObject prevButton;
	public TextMesh pageText;
	public GameObject nextButton;

	public InventoryScroll inventoryScroll;
	
	/// <summary>
	/// Slot pools filled by Start with 29 weapon and 16 body objects; ShowInventory binds one
	/// Inactive entry to each stack.
	/// </summary>
	public List<InventoryWeaponObject> weaponItem = new List<InventoryWeaponObject>();
	public List<InventoryBodyObject> bodyItem = new List<InventoryBodyObject>();
	

	/// <summary>
	/// Set by selectInventory and cleared by refreshButtons.
	/// </summary>
	public InventoryObject selectedInventoryObject;

	public GameObject weapon;
	public GameObject body;

	public Transform itemList;

	public float marginX, marginY;

	static InventoryManager m_instance = null;

	public static InventoryManager Instance
	{
		get
		{
			return m_instance;
		}
	}	

	public InventoryData inventoryData
	{
		get
		{
			return m_inventoryData;
		}
		set
		{
			m_inventoryData = value;
		}
	}

	public InventoryData rewardData
	{
		get
		{
			return m_rewardData;
		}
		set
		{
			m_rewardData = value;
		}
	}

	protected override void Awake()
	{
		base.Awake();
		m_instance = this;

		m_inventoryObjectList = new List<InventoryObject>();
		// Reset here because ArrangeItem, run after loading, adds every normal body's count to
		// this total, and DeleteInventory subtracts from it.
		ObjectManager.totalNormalBodyCount = 0;
	}
	
	public void refreshButtons()
	{
		// Clears the selection too, so a caller that wants a selection must set it afterwards, as
		// selectInventory does.
		selectedInventoryObject = null;
		for (int i = 0; i < m_inventoryObjectList.Count; ++i)
		{
			m_inventoryObjectList[i].refreshButton();
		}
	}

	public void selectInventory(InventoryObject inventoryObject)
	{
		// Must run before the assignment below, since refreshButtons sets selectedInventoryObject
		// to null.
		refreshButtons();
		selectedInventoryObject = inventoryObject;
		inventoryObject.clickSlot();
	}

	public void showInformation(InventoryObject inventoryObject)
	{
		selectInventory(inventoryObject);
		// If upgrade selection is active, its selector is hidden and the flag cleared before the
		// information panel opens.
		if (IngameUIManager.isUpgradeSelect)
		{
            UpgradeManager.Instance.InactiveSelector();
			IngameUIManager.isUpgradeSelect = false;
		}
		UIInventoryInformation.instance.openWithInformation(inventoryObject, false);
	}
	
	/// <summary>
	/// Runs as a coroutine that yields a frame between building the weapon pool, building the body
	/// pool and loading, so loading starts only once both pools exist. Clones are placed at
	/// inactivePos and parented under itemList.
	/// </summary>
	IEnumerator Start()
	{
		yield return null;
		for( int i = 1; i <= 29;i++)
		{
			GameObject clone = Instantiate(weapon, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "weaponItem" + i;
			clone.transform.parent = itemList;	
			
			weaponItem.Add(clone.GetComponent<InventoryWeaponObject>());
		}
		yield return null;
		for( int i = 1; i<= 16; i++)
		{
			GameObject clone = Instantiate(body, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "bodyItem" + i;
			clone.transform.parent = itemList;

			bodyItem.Add(clone.GetComponent<InventoryBodyObject>());
		}		
		yield return null;

		// The inventory is loaded before rewards so that AddReward merges into the saved stacks
		// rather than into an empty array.
		LoadInventory();
		LoadReward();
	}

	public void LoadReward()
	{
		// An empty string means no reward is pending; AddRewardInInventory resets the key to empty
		// after merging.
		string reward = PlayerPrefs.GetString( "rewarddata", string.Empty );
		
		if(reward != string.Empty)
		{
			byte[] bytes = System.Convert.FromBase64String(reward);
			object obj = Util.DeserializeFromStream(new MemoryStream(bytes));
			
			rewardData = (InventoryData)obj;	
			AddRewardInInventory();
		}
		else
		{	
		}		
	}

	public void AddRewardInInventory()
	{
		// Each non-null reward entry is merged one at a time. Afterwards the inventory is saved
		// and the reward key is blanked, so the same rewards are not merged again on the next
		// start.
		for( int i = 0; i < rewardData.items.Length; i++ )
		{
			if(rewardData.items[i] != null)
			{
				AddReward( rewardData.items[i] );
			}			
		}
		
		SaveInventory();
		PlayerPrefs.SetString("rewarddata", string.Empty);		
	}
	
	public void SaveInventory()
	{
		// Sorting before serializing makes the saved order and item numbers match what
		// sortInventory produces.
		sortInventory(); // it can be made error, so make right sort data.
		
		byte[] bytes = Util.SerializeToStream(inventoryData).ToArray();		
		string converted = System.Convert.ToBase64String( bytes );
		
		PlayerPrefs.SetString("invendata", converted);
	}
	
	void LoadInventory()
	{
		// With no saved inventory, the migration flag is set to the current part version, so on
		// later loads checkPrevVersion finds it nonzero and skips migration.
		string converted = PlayerPrefs.GetString( "invendata", string.Empty );

		if(converted != string.Empty)
		{
			byte[] bytes = System.Convert.FromBase64String(converted);
			object obj = Util.DeserializeFromStream(new MemoryStream(bytes));
			
			inventoryData = (InventoryData)obj;

			// Migration runs before ArrangeItem so that the normal-body count is taken from
			// migrated body types.
			checkPrevVersion();
			ArrangeItem();
		}
		else
		{
			PlayerPrefs.SetInt("isNewVersionForInventory", GameManager.partNewVersion);
		}
	}
	
	/// <summary>
	/// One-time migration that runs only while the flag key is unset (0). Each stored item whose
	/// partVersion differs from GameManager.partNewVersion has its weapon or body value reread as
	/// the previous enum and remapped by name to the current enum; values outside the listed cases
	/// keep their number. The flag is then written and the inventory saved, so the migration does
	/// not run again.
	/// </summary>
	void checkPrevVersion()
	{
		int isNewVersion = PlayerPrefs.GetInt("isNewVersionForInventory", 0);
		
		if(isNewVersion == 0)
		{
			for( int i = 0; i < inventoryData.items.Length; i++ )
			{
				if(inventoryData.items[i] != null)
				{
					if(inventoryData.items[i].partVersion != GameManager.partNewVersion)
					{
		                inventoryData.items[i].partVersion = GameManager.partNewVersion;                           
		                
						if(inventoryData.items[i].objectType == PartType.Weapon)
						{						                                   
							PrevWeaponType type = (PrevWeaponType)inventoryData.items[i].weaponType;
							
							switch(type)
							{
								case PrevWeaponType.Guided:
									inventoryData.items[i].weaponType = WeaponType.Guided;
									break;
								case PrevWeaponType.Laser:
									inventoryData.items[i].weaponType = WeaponType.Laser;
									break;
								case PrevWeaponType.Normal:
									inventoryData.items[i].weaponType = WeaponType.Normal;
									break;
								case PrevWeaponType.Spike:
									inventoryData.items[i].weaponType = WeaponType.Spike;
									break;
								case PrevWeaponType.Splash:
									inventoryData.items[i].weaponType = WeaponType.Splash;
									break;
								case PrevWeaponType.Lightning:
									inventoryData.items[i].weaponType = WeaponType.Lightning;
									break;
							}
							
						}
						else if(inventoryData.items[i].objectType == PartType.Body)
						{						                                   						
							PrevBodyType type = (PrevBodyType)inventoryData.items[i].bodyType;
							
							switch(type)
							{
								case PrevBodyType.None:
									inventoryData.items[i].bodyType = BodyType.None;
									break;
								case PrevBodyType.Teleport:
									inventoryData.items[i].bodyType = BodyType.Teleport;
									break;
								case PrevBodyType.WeaponDamageUp:
									inventoryData.items[i].bodyType = BodyType.WeaponDamageUp;
									break;
								case PrevBodyType.WeaponDelayDown:
									inventoryData.items[i].bodyType = BodyType.WeaponDelayDown;
									break;
								case PrevBodyType.BodyFuelUp:
									inventoryData.items[i].bodyType = BodyType.BodyFuelUp;
									break;
							}
						}
					}
				}
			}
			
			PlayerPrefs.SetInt("isNewVersionForInventory", GameManager.partNewVersion);
			SaveInventory();
		}	
	}

	/// <summary>
	/// Adds each stack's whole count for bodies of type None whose level is not 8. DeleteInventory
	/// applies the same test when subtracting, so the two tests must change together.
	/// </summary>
	public void ArrangeItem()
	{
		for (int i = 0; i < inventoryData.items.Length; i++)
		{
			if (inventoryData.items[i] != null)
			{
				if ( inventoryData.items[i].objectType == PartData.PartType.Body
					&& inventoryData.items[i].bodyType == PartData.BodyType.None
					&& inventoryData.items[i].level != 8 )
				{
					ObjectManager.increaseNormalBodyCount( inventoryData.items[i].count );
				}	
			}
		}
	}
	
	public int AddInventory( PartObject po )
	{
		// Starts as the number of occupied entries. That is the first free index only while
		// occupied entries sit contiguously from index 0, as sortInventory and the packing loops
		// leave them. For example, entries [A, B, null, ...] give 2, so a new stack goes to index
		// 2.
		int nullInventoryNum = 0;	
		
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			if(inventoryData.items[i] != null)
			{
				nullInventoryNum++;
			}
		}
				
		bool bCreate = true;
		
		PartData.PartType type = po.partData.type; 
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			InventoryItem item = inventoryData.items[i];
			
			if(item != null)
			{
				// Because the loop stops at the first match, only entries up to and including the
				// match get this version refresh.
				item.partVersion = GameManager.partNewVersion;    //수집 갱신을 위해 version도 갱신.
				
				PartData.PartType itemType = item.objectType;
				
				//같은 종류인지 비교
				if(itemType == type)
				{
					//같은 종류일 때
					switch(type)
					{
						case PartType.Body:
							BodyObject bodyObject = po.GetComponent<BodyObject>();
						
							if(item.level == bodyObject.level && item.bodyType == bodyObject.type)
							{
								//가지고 있는 아이템일 때
								item.count++;
								bCreate = false;								
								
								// On a match, the returned value becomes the stack's number, which
								// after sortInventory need not equal its index.
								nullInventoryNum = item.number;
							}
							break;
						case PartType.Weapon:
							WeaponObject weaponObject = po.GetComponent<WeaponObject>();
							
							if(item.level == weaponObject.level && item.weaponType == weaponObject.type)
							{
								//가지고 있는 아이템일 때
								item.count++;
								bCreate = false;
								nullInventoryNum = item.number;
							}
						
							break;
					}
				}					
				
				if(!bCreate)
				{
					//존재하면 break
					break;
				}		
			}			
		}
		
		// A new stack gets a number equal to its index and a count of 1.
		if(bCreate)
		{
			InventoryItem item = new InventoryItem();
			item.number = nullInventoryNum;
			item.objectType = po.partData.type;
			item.partVersion = GameManager.partNewVersion;
			
			switch(item.objectType)
			{
				case PartType.Body:
					BodyObject bodyObject = po.GetComponent<BodyObject>();
					item.bodyType = bodyObject.type;
					item.level = bodyObject.level;
					break;
				case PartType.Weapon:
					WeaponObject weaponObject = po.GetComponent<WeaponObject>();
					item.weaponType = weaponObject.type;
					item.level = weaponObject.level;
					break;
			}				
		
			item.count = 1;
			
			inventoryData.items[nullInventoryNum] = item;
		}

		// Returns the number of the stack that received the part.
		return nullInventoryNum;
	}
	
	
	/// <summary>
	/// Same merge as AddInventory, but driven by a stored reward item. It matches on type, level
	/// and weapon or body type, and increments count by one regardless of the reward's own count.
	/// It neither refreshes partVersion, nor sets it on a new stack, nor returns the slot.
	/// </summary>
	void AddReward( InventoryItem reward )
	{
		int nullInventoryNum = 0;	
		
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			if(inventoryData.items[i] != null)
			{
				nullInventoryNum++;
			}
		}				

		bool bCreate = true;
		
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			InventoryItem item = inventoryData.items[i];
			
			if(item != null)
			{
				PartData.PartType itemType = item.objectType;
				
				//같은 종류인지 비교
				if(itemType == reward.objectType && item.level == reward.level)
				{
					//같은 종류일 때
					switch(reward.objectType)
					{
						case PartType.Body:
							if(item.bodyType == reward.bodyType)
							{
								item.count++;
								bCreate = false;
							}
							break;
						case PartType.Weapon:
							if(item.weaponType == reward.weaponType)
							{
								//가지고 있는 아이템일 때
								item.count++;
								bCreate = false;
							}
							break;
					}
				}					
				
				if(!bCreate)
				{
					//존재하면 break
					break;
				}		
			}			
		}

		if(bCreate)
		{
			InventoryItem item = new InventoryItem();
			item.number = nullInventoryNum;
			item.objectType = reward.objectType;
			
			switch(reward.objectType)
			{
				case PartType.Body:
					item.bodyType = reward.bodyType;
					item.level = reward.level;
					break;
				case PartType.Weapon:
					item.weaponType = reward.weaponType;
					item.level = reward.level;
					break;
			}					
		
			item.count = 1;
			
			inventoryData.items[nullInventoryNum] = item;
		}		
	}	
	
	/// <summary>
	/// Empties stacks whose count fell to zero or below, then packs the remaining entries toward
	/// index 0, keeping their order. Each moved entry is renumbered to its new index, and the final
	/// sort renumbers again.
	/// </summary>
	public void cleanInventory()
	{
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			InventoryItem item = inventoryData.items[i];
			
			if(item != null && item.count <= 0)
			{
				inventoryData.items[i] = null;	
			}
		}

		// For each empty index i, the first occupied entry after it is moved down; for example,
		// [A, null, B] becomes [A, B, null] with B numbered 1.
		for( int i = 0; i < inventoryData.items.Length - 1; i++)
		{
			for( int j = i + 1; j < inventoryData.items.Length; j++)
			{
				if(inventoryData.items[i] == null)
				{
					if(inventoryData.items[j] != null)
					{
						inventoryData.items[i] = inventoryData.items[j];
						inventoryData.items[j] = null;
						
						inventoryData.items[i].number = i;
						break;
					}
				}
			}
		}
		sortInventory();
	}
	
	/// <summary>
	/// Removes one unit from the stack whose number is invenNo and keeps the normal-body total in
	/// step. A stack that reaches zero is emptied only when isSave is true; otherwise it stays at
	/// count 0 until cleanInventory or a later delete removes it. The array is then packed and
	/// ShowInventory redraws, saving when isSave is true.
	/// </summary>
	public void DeleteInventory( int invenNo, bool isSave = true )
	{
		int deleteNo = -1;
		
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			if(inventoryData.items[i] != null && inventoryData.items[i].number == invenNo)
			{
				// A count already at 0 is not decremented again, so the normal-body total is not
				// lowered twice.
				if(inventoryData.items[i].count != 0)
				{
					inventoryData.items[i].count--;	
					
					if( inventoryData.items[i].objectType == PartData.PartType.Body
						&& inventoryData.items[i].bodyType == PartData.BodyType.None
						&& inventoryData.items[i].level != 8)
					{
						ObjectManager.increaseNormalBodyCount(-1);
					}					
				}
				
				if(inventoryData.items[i].count == 0)
				{
					deleteNo = i;
				}
			}
		}

		if(deleteNo != -1 && isSave)
		{
			inventoryData.items[deleteNo] = null;
		}

		for( int i = 0; i < inventoryData.items.Length - 1; i++)
		{
			for( int j = i + 1; j < inventoryData.items.Length; j++)
			{
				if(inventoryData.items[i] == null)
				{
					if(inventoryData.items[j] != null)
					{
						inventoryData.items[i] = inventoryData.items[j];
						inventoryData.items[j] = null;
						
						inventoryData.items[i].number = i;
						break;
					}
				}
			}
		}

		ShowInventory(isSave);
	}

	/// <summary>
	/// 정렬
	/// </summary>
	public void sortInventory()
	{
		int[] levelArr = new int[inventoryData.items.Length];
		InventoryItem[] itemArr = new InventoryItem[inventoryData.items.Length];
		InventoryItem[] newArr = new InventoryItem[inventoryData.items.Length];

		for (int i = 0; i < inventoryData.items.Length; i++) // 레벨 배열 만들어서 sort
		{
			if (inventoryData.items[i] != null)
			{
				levelArr[i] = inventoryData.items[i].level;
			}
		}

		for (int i = 0; i < itemArr.Length; i++) //레벨 정렬할 인벤토리 배열 만들기
		{
			itemArr[i] = inventoryData.items[i];
		}

		// Empty entries get key 0 and so sort alongside level-0 items; Array.Sort is not stable,
		// so the order among equal levels is not fixed.
		Array.Sort(levelArr, itemArr);

		//SortedDictionary<int, InventoryItem>() 표본 사용
		SortedDictionary<int, List<InventoryItem>> dics = new SortedDictionary<int, List<InventoryItem>>();

		//레벨로 정렬수행하면서 SortedDictionary 정렬
		for (int i = 0; i < newArr.Length; i++)
		{
			// Walks itemArr from its last index; 99 - i covers the whole array only when items has
			// exactly 100 entries. The temporary number set here is overwritten at the end.
			newArr[i] = itemArr[99 - i];
			if (newArr[i] != null)
			{
				newArr[i].number = i;
				List<InventoryItem> temp = null;
				if(dics.ContainsKey(newArr[i].level) == false)
				{
					temp = new List<InventoryItem>();
					dics.Add(newArr[i].level, temp);
				}
				else
				{
					temp = dics[newArr[i].level];
				}

				temp.Add(newArr[i]);
				dics[newArr[i].level] = temp;
			}
		}

		itemArr = new InventoryItem[inventoryData.items.Length];
		int itemCount = 0;

		foreach(KeyValuePair<int, List<InventoryItem>> kvp in dics)
		{
			itemCount += kvp.Value.Count;
		}

		List<InventoryItem> arrInventoryList = new List<InventoryItem>();
		//레벨 내림차순 -> weapon type 내림차순
		foreach(KeyValuePair<int, List<InventoryItem>> kvp in dics)
		{
			List<InventoryItem> list = kvp.Value;

			List<InventoryItem> itemList_weapon = new List<InventoryItem>();
			List<InventoryItem> itemList_body = new List<InventoryItem>();

			for(int i=0; i<list.Count; i++)
			{
				if(list[i].objectType == PartData.PartType.Weapon)
				{
					itemList_weapon.Add(list[i]);
				}
				else if(list[i].objectType == PartData.PartType.Body)
				{
					itemList_body.Add(list[i]);
				}
			}

			InventoryItem[] sortArr_weapon = new InventoryItem[itemList_weapon.Count];
			int[] sortInt_weapon = new int[itemList_weapon.Count];
			for(int i=0; i<itemList_weapon.Count; i++)
			{
				sortArr_weapon[i] = itemList_weapon[i];
				sortInt_weapon[i] = (int)itemList_weapon[i].weaponType;
			}
			
			InventoryItem[] sortArr_body = new InventoryItem[itemList_body.Count];
			int[] sortInt_body = new int[itemList_body.Count];
			for(int i=0; i<itemList_body.Count; i++)
			{
				sortArr_body[i] = itemList_body[i];
				sortInt_body[i] = (int)itemList_body[i].bodyType;
			}

			// Type order within a level comes from the enums' numeric values; it is ascending here
			// and reversed by the final placement.
			Array.Sort(sortInt_weapon, sortArr_weapon);
			Array.Sort(sortInt_body, sortArr_body);

			for(int i=0; i<sortArr_weapon.Length; i++)
			{
				arrInventoryList.Add(sortArr_weapon[i]);
			}
			for(int i = 0; i<sortArr_body.Length; i++)
			{
				arrInventoryList.Add(sortArr_body[i]);
			}
		}

		int arrInventoryIdx = 0;

		for(int i=0; i<itemArr.Length; i++)
		{
			itemArr[i] = null;
		}

		// Places the ascending list back to front: list entry k goes to index Count-1-k and gets
		// number k.
		for(int i = arrInventoryList.Count -1; i>=0; --i)
		{
			itemArr[i] =  arrInventoryList[arrInventoryIdx];
			itemArr[i].number = arrInventoryIdx;

			arrInventoryIdx++;
		}
		inventoryData.items = itemArr;
	}

	/// <summary>
	/// Sorts, clears the scroll list and binds each stack to the first Inactive pooled object of
	/// its kind, passing its count. Every pooled object inspected on the way is appended to
	/// m_inventoryObjectList, so an object bound for an earlier item is appended again while
	/// searching for a later one. If a pool has no Inactive object left, the stack gets no slot.
	/// With isSave, the ship layout and the inventory are saved, and SaveInventory sorts again.
	/// </summary>
	public void ShowInventory( bool isSave = true )
	{
		sortInventory();
		inventoryScroll.refreshList();
		
		m_inventoryObjectList.Clear();
		
		for( int i = 0; i < inventoryData.items.Length; i++ )
		{
			if(inventoryData.items[i] != null)
			{
				switch(inventoryData.items[i].objectType)
				{					
					case PartData.PartType.Body:
						for ( int j = 0; j < bodyItem.Count; j++)
						{
							InventoryBodyObject partObject = bodyItem[j];														
														
							m_inventoryObjectList.Add( partObject );
									
							if(partObject.currentState == InventoryObject.ObjectState.Inactive)
							{
								partObject.SetState(InventoryObject.ObjectState.Active);
								partObject.Set(inventoryData.items[i], inventoryData.items[i].count);
								inventoryScroll.addList(partObject.cachedTransform);
		 
								break;
							}
						}
						break;
					case PartData.PartType.Weapon:
						for ( int j = 0; j < weaponItem.Count; j++)
						{
							InventoryWeaponObject partObject = weaponItem[j];														
														
							m_inventoryObjectList.Add( partObject );
									
							if(partObject.currentState == InventoryObject.ObjectState.Inactive)
							{
								partObject.SetState(InventoryObject.ObjectState.Active);
								partObject.Set(inventoryData.items[i], inventoryData.items[i].count);
								inventoryScroll.addList(partObject.cachedTransform);
								
								break;
							}
						}
						break;					
				}				
			}
		}
		
		if(isSave)
		{
			PartManager.Instance.SaveSpaceShip();
			SaveInventory();	
		}
	}
	
	/// <summary>
	/// Returns the first slot in m_inventoryObjectList whose bound item matches the part's type,
	/// level and weapon or body type, or null when none does. It only sees slots collected by the
	/// last ShowInventory.
	/// </summary>
	public InventoryObject GetInventoryData( PartObject po )
	{
		PartData.PartType type = po.partData.type;
		
		for( int i = 0; i < m_inventoryObjectList.Count; i++ )
		{
			InventoryObject pobj = m_inventoryObjectList[i];
			
			if(pobj != null)
			{
				InventoryItem item = null;
				switch(type)
				{
					case PartType.Body:
						InventoryBodyObject bodyObject = pobj.GetComponent<InventoryBodyObject>();
						if(bodyObject != null)
						{
							item = bodyObject.item;
							
							BodyObject targetBodyObject = po.GetComponent<BodyObject>();
							
							if(item.level == targetBodyObject.level && item.bodyType == targetBodyObject.type)
							{							
								return pobj ;
							}
						}
						break;
					case PartType.Weapon:
						InventoryWeaponObject weaponObject = pobj.GetComponent<InventoryWeaponObject>();
						
						if(weaponObject != null)
						{
							item = weaponObject.item;
							
							WeaponObject targetWeaponObject = po.GetComponent<WeaponObject>();
							
							if(item.level == targetWeaponObject.level && item.weaponType == targetWeaponObject.type)
							{
								return pobj ;
							}
						}
						break;
				}
			}
		}
		
		return null;
	}

}
