/*
 * Keeps four pools of pre-built missile objects, one per projectile weapon type, and hands out
 * idle ones when a weapon fires. Start, which Unity runs as a coroutine, first destroys any
 * existing children. It then instantiates each pool under this transform, one pool per frame,
 * sized from the quality flags on IngameUIManager. ShootMissile picks the pool for the gun's type,
 * plays its sound and activates the first inactive missile with the gun's pose and stats.
 * InActiveMissile returns every active missile to the inactive state. Pool sizes stay fixed after
 * Start, so firing while every missile of a type is active launches nothing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MissileManager : ObjectBase
{
	/// <summary>
	/// Singleton reference set in Awake, so the most recently awakened manager is the one stored.
	/// </summary>
	private static MissileManager m_instance;

	public bool isLightiningOn;
	public GameObject laserMissileGameObject;
	public GameObject guideMissileGameObject;
	public GameObject splashMissileGameObject;
	public GameObject lightingMissileGameObject;

	/// <summary>
	/// Filled by Start and afterwards only read or reordered; a missile is free to launch when its
	/// currentState is Inactive.
	/// </summary>
	private List<MissileObject> laserMissileObjects = new List<MissileObject>();
	private List<MissileObject> guideMissileObjects = new List<MissileObject>();
	private List<MissileObject> splashMissileObjects = new List<MissileObject>();
	private List<MissileObject> lightingMissileObjects = new List<MissileObject>();

	/// <summary>
	/// Pool sizes as Start reads them: [0] guided, [1] laser, [2] splash, [3] lightning.
	/// </summary>
	private int[] missilePool;

	public static MissileManager Instance{get{return m_instance;}}
	
	protected override void Awake ()
	{
		base.Awake ();
		
		m_instance = this;
	}
	
	public IEnumerator Start()
	{
		// Low quality takes precedence over the missile limit flag; for example, low quality gives
		// 100 guided missiles and 50 each of laser, splash and lightning.
		if(IngameUIManager.isLowQuality)
        {
            missilePool = new int[]{100, 50, 50, 50};
        }
        else if(IngameUIManager.isLimitMissiles)
        {
            missilePool = new int[]{250, 150, 150, 150};
        }
        else
        {
            missilePool = new int[]{500, 500, 500, 500};
        }

		
		// Init
		foreach(Transform child in cachedTransform)
			Destroy(child.gameObject);
		
		laserMissileObjects.Clear ();
		guideMissileObjects.Clear ();
		splashMissileObjects.Clear ();
		lightingMissileObjects.Clear ();
		
		yield return null; // Load Delay for low spec device
		
		// The laser pool is sized from index 1. Each clone is parented here, initialised through
		// missileObj.init and deactivated, so it waits in the pool.
		for(int i = 1;  i <= missilePool[1]; i++)
		{
			GameObject clone = Instantiate(laserMissileGameObject, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "NormalMissile" + i;
			clone.transform.parent = cachedTransform;
			MissileObject missile = clone.GetComponent<MissileObject>();
			missile.missileObj.init ();
			laserMissileObjects.Add (missile);
			clone.SetActive(false);
		}
		
		yield return null; // Load Delay for low spec device
		
		
		// The guided pool is sized from index 0.
		for(int i = 1;  i <= missilePool[0]; i++)
		{
			GameObject clone = Instantiate(guideMissileGameObject, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "GuideMissile" + i;
			clone.transform.parent = cachedTransform;
			MissileObject missile = clone.GetComponent<MissileObject>();
			missile.missileObj.init ();
			guideMissileObjects.Add (missile);
			clone.SetActive(false);
		}
		
		yield return null; // Load Delay for low spec device
		
		
		for(int i = 1;  i <= missilePool[2]; i++)
		{
			GameObject clone = Instantiate(splashMissileGameObject, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "LaserMissile" + i;
			clone.transform.parent = cachedTransform;
			MissileObject missile = clone.GetComponent<MissileObject>();
			missile.missileObj.init ();
			splashMissileObjects.Add (missile);
			clone.SetActive(false);
		}
		
		yield return null; // Load Delay for low spec device
		
		
		for(int i = 1;  i <= missilePool[3]; i++)
		{
			GameObject clone = Instantiate(lightingMissileGameObject, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "LightingMissile" + i;
			clone.transform.parent = cachedTransform;
			MissileObject missile = clone.GetComponent<MissileObject>();
			missile.missileObj.init ();
			lightingMissileObjects.Add (missile);
			clone.SetActive(false);
		}
		
		yield return null; // Load Delay for low spec device
	}
	
	public void ShootMissile(WeaponObject gun)
	{
		List<MissileObject> missiles = null;
		
		switch(gun.type)
		{
			case PartData.WeaponType.Laser : missiles = laserMissileObjects; AudioManager.Instance.PlaySFX (AudioManager.SFXType.SE_LaserGunShoot, true); break;
			case PartData.WeaponType.Guided: missiles = guideMissileObjects; AudioManager.Instance.PlaySFX (AudioManager.SFXType.SE_GuideGunShoot, true); break;
			case PartData.WeaponType.Splash: missiles = splashMissileObjects; AudioManager.Instance.PlaySFX (AudioManager.SFXType.SE_SplashGunShoot, true); break;
			case PartData.WeaponType.Lightning:
				missiles = lightingMissileObjects;
				AudioManager.Instance.PlaySFX (AudioManager.SFXType.SE_ChainbombShoot, true);
				{
					for(int j = 0; j < missiles.Count; j++)
					{
						LightingMissileObject missile = missiles[j] as LightingMissileObject;
						if(missile.currentState == ObjectState.Inactive)
						{
							// Records whether MeteorManager returns a meteorite for the gun
							// position queried with 4f before the missile is launched.
							if(MeteorManager.Instance.getMeteoriteInRange(gun.cachedTransform.position, 4f, null) != null)
								missile.isHasTarget = true;
							else
								missile.isHasTarget = false;

							missile.cachedTransform.localPosition = gun.cachedTransform.position;
							missile.cachedTransform.localRotation = gun.cachedTransform.rotation;
							missile.chainCount = gun.chainCount;
							missile.damage = gun.damage;
							missile.hideTime = gun.range;
							missile.level = gun.level;
							missile.myWeapon = gun;
							// Only lightning missiles get chainCount and a lifeTime reset to zero.
							// The loop stops at the first inactive missile, and the list order is
							// left unchanged.
							missile.lifeTime = 0f;
							missile.SetState(ObjectState.Active, gun.type);
							break;
						}
					}
				}
				break;
		}
		
		// Spike and lightning skip this search; laser, guided and splash use it. If every missile
		// in the pool is active, nothing is launched, though the sound has already played.
		if(gun.type != PartData.WeaponType.Spike && gun.type != PartData.WeaponType.Lightning)
		{
			foreach(MissileObject missile in missiles)
			{
				if(missile.currentState == ObjectState.Inactive)
				{
					missile.cachedTransform.localPosition = gun.cachedTransform.position;
					missile.cachedTransform.localRotation = gun.cachedTransform.rotation;
					missile.damage = gun.damage;
					missile.hideTime = gun.range;
					missile.level = gun.level;
					missile.myWeapon = gun;
					missile.SetState(ObjectState.Active, gun.type);
					// Add followed by Remove moves the launched missile to the end of the list,
					// because Remove drops the first occurrence, which is its old slot. Breaking
					// right after changing the list ends the foreach before the enumerator
					// advances again, so no modification exception is thrown.
					missiles.Add(missile);
					missiles.Remove(missile);
					break;
				}
			}
		}
	}
	
	
	/// <summary>
	/// Forces every active missile in all four pools back to Inactive. Each one is reparented under
	/// the manager, has its local rotation reset, and has its state set with WeaponType.Normal.
	/// </summary>
	public void InActiveMissile()
	{
		for(int i = 0; i < laserMissileObjects.Count; i++)
		{
			MissileObject missile = laserMissileObjects[i];
			if(missile.currentState == ObjectState.Active)
			{
				missile.cachedTransform.parent = cachedTransform;
				missile.cachedTransform.localRotation = Quaternion.identity;
				missile.SetState(ObjectState.Inactive, PartData.WeaponType.Normal);
			}
		}
		
		for(int i = 0; i < guideMissileObjects.Count; i++)
		{
			MissileObject missile = guideMissileObjects[i];
			if(missile.currentState == ObjectState.Active)
			{
				missile.cachedTransform.parent = cachedTransform;
				missile.cachedTransform.localRotation = Quaternion.identity;
				missile.SetState(ObjectState.Inactive, PartData.WeaponType.Normal);
			}
		}
		
		for(int i = 0; i < splashMissileObjects.Count; i++)
		{
			MissileObject missile = splashMissileObjects[i];
			if(missile.currentState == ObjectState.Active)
			{
				missile.cachedTransform.parent = cachedTransform;
				missile.cachedTransform.localRotation = Quaternion.identity;
				missile.SetState(ObjectState.Inactive, PartData.WeaponType.Normal);
			}
		}
		
		for(int i = 0; i < lightingMissileObjects.Count; i++)
		{
			MissileObject missile = lightingMissileObjects[i];
			if(missile.currentState == ObjectState.Active)
			{
				missile.cachedTransform.parent = cachedTransform;
				missile.cachedTransform.localRotation = Quaternion.identity;
				missile.SetState(ObjectState.Inactive, PartData.WeaponType.Normal);
			}
		}
	}
	
	/// <summary>
	/// Only stores the flag in the public isLightiningOn field.
	/// </summary>
	public void ChangeLightningOn(bool isTrue)
	{
		isLightiningOn = isTrue;
	}
}
