/*
 * Pools meteor objects and spawns, finds and damages them. Start fills a pool of 100 inactive
 * clones one frame after Awake, and later spawns reuse the first inactive entry instead of
 * instantiating. Once the delay has passed, Update spawns at most one meteor per frame, but not
 * while paused or during the tutorial. RandomSection places it on the edge of a square around the
 * player or toward the destination. The search and damage methods all scan the same pool and skip
 * inactive meteors, so parked clones never count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class MeteorManager : ObjectBase {

	public enum MeteorType
	{ 
		Small = 0,		
		Normal,			
		Big,			
		Fast,
		Division,
	}
	private static MeteorManager m_instance;
	public List<MeteorObject> meteorObjects = new List<MeteorObject>();
	public Sprite[] meteorSprite;
	public GameObject meteorGameObject;

	/// <summary>
	/// Delay before the next spawn, measured from startGameTime: 0.3 seconds before the first spawn
	/// and 0.1 after each one.
	/// </summary>
	float nextSpawnTime = 0.3f;
	float startGameTime;

	public static MeteorManager Instance
	{
		get { return m_instance; }
	}
		
	protected override void Awake()
	{	 
		base.Awake ();
		// Records the single instance; a second manager's Awake would overwrite it.
		m_instance = this;

		startGameTime = Time.time;
	}

	IEnumerator Start()
	{
		yield return null;

		// Each clone reads inactivePos anew, so the 100 parked meteors get separate x positions
		// (10009, 10019, ...) instead of stacking on one spot.
		for (int i = 1; i <= 100; i++)
		{			
			GameObject clone = Instantiate(meteorGameObject, inactivePos, Quaternion.identity) as GameObject;
			clone.name = "Meteor" + i;
			clone.transform.parent = cachedTransform;
			meteorObjects.Add(clone.GetComponent<MeteorObject>());
			clone.SetActive(false);
		}

		yield return null;
	}

	void Update()
	{
		_UpdateCreateMeteor();		
	}   
			
	public void CreateDivision(Vector2 pos)
	{		
		// The count is whatever Util.Rand returns for (2, 5). Each fragment takes the first
		// inactive meteor, so if the pool runs out, fewer fragments appear and no error is raised.
		int count = Util.Rand (2, 5); 

		for(int i = 0; i < count; i++) {
			for(int j = 0;  j < meteorObjects.Count;j++) {
				MeteorObject obj = meteorObjects[j];

				if(obj.currentState == ObjectBase.ObjectState.Inactive) {
					Vector2 rPos = new Vector2(pos.x, pos.y);

					if( Util.Rand(0, 1) == 0 ) {
						obj.meteorType = MeteorType.Small;
					} else {
						obj.meteorType = MeteorType.Normal;
					}
					obj.cachedTransform.localPosition = rPos;
					// Fragments are activated with isTarget false, unlike regular spawns.
					obj.SetState(ObjectBase.ObjectState.Active, false);
					break;
				}
			}
		}
	}

	void _UpdateCreateMeteor()
	{		
		// Returns early while paused, while GameManager.tutorial is below 8, or until
		// nextSpawnTime seconds have passed since the last spawn.
		if(Time.time - startGameTime < nextSpawnTime || GameManager.isGamePause || GameManager.tutorial < 8)
			return;

		for(int i = 0;  i < meteorObjects.Count; i++) {
			MeteorObject obj = meteorObjects[i];

			if(obj.currentState == ObjectBase.ObjectState.Inactive) {	
				
				Vector2 pPos = PlayerObject.Instance.cachedTransform.localPosition;
					
				Vector2 rPos = RandomSection(pPos);

				int rType = 0;
				int maxLevel = 1;

				// Higher levels raise the upper bound passed to Util.Rand, whose result is cast
				// straight to MeteorType by numeric value (Small = 0 through Division = 4).
				switch(GameManager.level) {
					case 1:
					case 2:
						maxLevel = 1;
						break;
					case 3: 
					case 4:
						maxLevel = 2;
						break;
					case 5:
						maxLevel = 3;
						break;
					case 6:
					case 7:
					case 8:
					default:
						maxLevel = 4;
						break;					
				}	
				float temp = Util.RandFloat (0, 1); 
				rType = Util.Rand(0, maxLevel);
				obj.meteorType = (MeteorType)rType;
				obj.cachedTransform.localPosition = rPos;
	
				obj.SetState(ObjectBase.ObjectState.Active, true);
				// Restarting the timer here ties the 0.1 second interval to the last actual spawn,
				// and the break limits spawning to one meteor per call.
				startGameTime = Time.time;
				nextSpawnTime = 0.1f;

				break;
			}
		}
	}
    		
	public Vector2 RandomSection(Vector2 pos)
	{
		float nX, nY;

		// Half-size of the square around pos; for example, expendApply 2 gives 10 + 5 = 15.
		float val = 10.0f + IngameUIManager.Instance.expendApply * 2.5f;
		 
		if(DestinationManager.Instance != null) {
			
			// When Util.RandFloat returns above 0.7, the point goes about 15 units from pos along
			// the destination's world position normalized, which is its direction from the world
			// origin. Each axis then gets up to 3 units of jitter.
			if( Util.RandFloat(0.0f, 1.0f) > 0.7f ) {
				
				Vector2 dir = DestinationManager.Instance.destinationObject.cachedTransform.position;
				nX = (pos.x + dir.normalized.x * 15);
				nY = (pos.y + dir.normalized.y * 15);

				nX = nX + Util.RandFloat(-3.0f, 3.0f);
				nY = nY + Util.RandFloat(-3.0f, 3.0f);
			} else {
				// Otherwise one axis is pinned near an edge of the square at pos ± val, and the
				// other spreads across the full width. With pos (0,0) and val 15, the right edge
				// gives x between 14 and 15 and y between -15 and 15.
				if( Util.Rand(0, 1) == 0 ) // x
				{
					if( Util.Rand(0, 1) == 0) {
						nX = Util.RandFloat(pos.x - val, pos.x - val -1.0f);
					} else {
						nX = Util.RandFloat(pos.x + val - 1.0f, pos.x + val);
					}
				
					nY = Util.RandFloat(pos.y - val, pos.y + val);
				} else {
				
					if( Util.Rand(0, 1) == 0) {
						nY = Util.RandFloat(pos.y - val, pos.y - val -1.0f);
					} else {
						nY = Util.RandFloat(pos.y + val - 1.0f, pos.y + val);
					}
				
					nX = Util.RandFloat(pos.x - val, pos.x + val);
				}
			}

		} else {			
			// The same edge placement as above, used when there is no DestinationManager.
			if( Util.Rand(0, 1) == 0 ) // x
			{
				if( Util.Rand(0, 1) == 0) {
					nX = Util.RandFloat(pos.x - val, pos.x - val - 1.0f);
				} else {
					nX = Util.RandFloat(pos.x + val - 1.0f, pos.x + val);
				}
				
				nY = Util.RandFloat(pos.y - val, pos.y + val);
			} else {
				
				if( Util.Rand(0, 1) == 0) {
					nY = Util.RandFloat(pos.y - val, pos.y - val - 1.0f);
				} else {
					nY = Util.RandFloat(pos.y + val - 1.0f, pos.y + val);
				}
				
				nX = Util.RandFloat(pos.x - val, pos.x + val);
			}
		}
             
        return new Vector2(nX, nY);
    }
		
	/// <summary>
	/// Looks only at Active meteors that are not in ignoreList, using world positions. Because
	/// tempDist is reset to 50 for every meteor, the result is the last qualifying meteor in list
	/// order within range, not necessarily the nearest. It returns null if none qualifies.
	/// </summary>
	public MeteorObject getMeteoriteInRange(Vector2 startPosition, float range, List<MeteorObject> ignoreList = null)
	{
		MeteorObject meteorite = null;

		foreach( MeteorObject meteor in meteorObjects ) {

			if(meteor.currentState != ObjectBase.ObjectState.Active)			
				continue;
			if(ignoreList != null) {
				bool isIgnored = false;
				for( int i = 0; i < ignoreList.Count; i++) {
					if(ignoreList[i] == meteor) {
						isIgnored = true;
						break;
					}
				}
				if(isIgnored)
					continue;
			}

			float tempDist = 50.0f;
			float length = Vector2.Distance(startPosition, meteor.cachedTransform.position);
			if (length < tempDist) {
				tempDist = length;

				if (length <= range) {
					meteorite = meteor;
				}
			}
		}

		return meteorite;
    }
		
	/// <summary>
	/// Returns the meteor nearest to pos by local position among all that are not Inactive, or null
	/// when every meteor is parked.
	/// </summary>
	public MeteorObject getMeteor(Vector2 pos)
	{
		MeteorObject tempMeteor = null;
		float dist = float.MaxValue;

		foreach(MeteorObject meteor in meteorObjects)
		{
			if(meteor.currentState == ObjectBase.ObjectState.Inactive)
				continue;

			float length = Vector2.Distance(meteor.cachedTransform.localPosition, pos);
			
			if(dist > length) {
				dist = length;
				tempMeteor = meteor;
			}
		}
		return tempMeteor;
    }
			
	/// <summary>
	/// ResumeGame is called exactly once. It receives true only if some live meteor is within 4
	/// units of the player and isUniqueStore is false.
	/// </summary>
	public void SearchNearMeteor()
	{
		bool isStore = false;
		var playerPos = (Vector2)PlayerObject.Instance.cachedTransform.localPosition;

		foreach(MeteorObject meteorObject in meteorObjects)
		{
			if (meteorObject.currentState == ObjectBase.ObjectState.Inactive)
				continue;
         
			var dv = (Vector2)meteorObject.cachedTransform.localPosition - playerPos;

			if (dv.magnitude < 4f)
			{
				if (!IngameUIManager.Instance.isUniqueStore)
					isStore = true;

				break;
			}
		}
		IngameUIManager.Instance.ResumeGame(isStore);
	}

	/// <summary>
	/// For every live meteor within 4 units of the player, currentEnergy is set to zero before
	/// decreaseHP(0, isGiveup) is called.
	/// </summary>
	public void DestroyNearMeteor(bool isGiveup)
	{
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.ShockWave, true);

		var playerPos = (Vector2)PlayerObject.Instance.cachedTransform.localPosition;

		foreach(MeteorObject meteorObject in meteorObjects)
		{
			if (meteorObject.currentState == ObjectBase.ObjectState.Inactive)
				continue;
         
            var dv = (Vector2)meteorObject.cachedTransform.localPosition - playerPos;

            if (dv.magnitude < 4f)
            {
				meteorObject.currentEnergy = 0;
				meteorObject.decreaseHP(0, isGiveup);
            }
        }
	}

	/// <summary>
	/// Plays the splash sound and effect at pos, then applies power through decreaseHP to every
	/// live meteor within 2 units of pos.
	/// </summary>
	public void SplashNearMeteor(Vector2 pos, float power)
	{
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.SE_SplashBulletBomb, true);

		EffectManager.Instance.SetEffect(EffectManager.EffectType.splash, pos, 1.0f, 1.0f, 1.0f);

		foreach (MeteorObject meteorObject in meteorObjects)
		{
			if (meteorObject.currentState == ObjectBase.ObjectState.Inactive)
				continue;

			var dv = (Vector2)meteorObject.cachedTransform.localPosition - pos;
			if (dv.magnitude < 2f)
			{					
			    meteorObject.decreaseHP(power, false);
            }
        }
    }
}
