/*
 * Keeps a pool of two bonus objects created from the prefab at wake-up and parented under this
 * manager. Once the game is unpaused and the tutorial counter is at least 2, each frame may switch
 * one on, but only while no pool entry is active.
 */
using UnityEngine;
using System.Collections.Generic;

public class BonusManager : ObjectBase {


	private static BonusManager m_instance;
	public static BonusManager Instance
	{
		get
		{
			return m_instance;
		}
	}

	public GameObject bonusGameObject;
	public Sprite[] bonusAnimSprite;

	public List<BonusObject> bonusObjects=new List<BonusObject>();

	protected override void Awake()
	{
		base.Awake();

		m_instance = this;
		
		for(int i=0; i<2; i++)
		{
			GameObject bonusObj = Instantiate(bonusGameObject,inactivePos,Quaternion.identity) as GameObject;
			bonusObj.transform.parent = transform;
			bonusObj.name = "Bonus"+(i+1);
			bonusObjects.Add(bonusObj.GetComponent<BonusObject>());
			
		}
	}

	void Update () 
	{


		if(GameManager.isGamePause || GameManager.tutorial<2)
		{
			return;
		}

		for(int i=0; i<bonusObjects.Count; i++)
		{
			if(bonusObjects[i].currentState == ObjectBase.ObjectState.Active)
			{
				return;
			}
		}

		// Activation happens only when the draw from Util.RandFloat(0,1) is below 0.02. The check
		// runs once per frame, so the spawn rate depends on frame rate, and only the first
		// inactive entry is switched on.
		float rand=Util.RandFloat(0,1);
		if(rand<0.02f)
		{
			for(int i=0; i<bonusObjects.Count; i++)
			{
				if(bonusObjects[i].currentState == ObjectBase.ObjectState.Inactive)
				{
					bonusObjects[i].SetState(ObjectBase.ObjectState.Active);
					break;
				}
			}
		}
	
	}
}
