/*
 * Runs the reward sequences for a completed mission, a cleared game, an update reward and a push
 * reward, and grants the parts, artifacts or gold they hand out. Each sequence is a coroutine with
 * the same pattern. It disables the game sensor, moves the background and banner to the origin,
 * fills rewardExplain with rich text, and plays a part animation and the boom particles. After a
 * wait it hides everything again by moving it away. Unique parts go into the shared inventory
 * through AddReward, and ordinary parts go through ObjectManager. PartUpgradeAttribute is a
 * separate holder of base and change values, filled by one of three constructors.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class RewardManager : ObjectBase {
	/// <summary>
	/// Set in Awake to the most recently awakened instance, so Instance returns null until an Awake
	/// has run.
	/// </summary>
	private static RewardManager	m_instance;

	#region 인스펙터
	public Transform				bg;
	public ParticleSystem			boom;
	/// <summary>
	/// Reward part displays; the index chosen by a roll also selects the matching entry of bodies.
	/// In endingreward and pushReward, index 0 is the body and 1 to 5 are the laser, guided,
	/// splash, lightning and spike weapons.
	/// </summary>
	public Transform[]				parts;
	/// <summary>
	/// One display per artifact, indices 0 to 7, each paired in endingreward with its own
	/// PlayerPrefs ownership key.
	/// </summary>
	public Transform[]				artifact;
	/// <summary>
	/// Sprite renderers whose sprite is swapped to the granted part's image before the matching
	/// parts entry is animated.
	/// </summary>
	public SpriteRenderer[]			bodies;
	public UIEndScreen				endScreen;
	public Transform				missionComplete;
	public Transform				updateReward;
	public TextMesh					missionCompleteText;
	public TextMesh					rewardExplain;
	public ParticleSystem			smoke;
	/// <summary>
	/// Guards GetEndingReward so the clear sequence starts only once; nothing in this class sets it
	/// back to false.
	/// </summary>
	public bool						isReward		= false;
	#endregion

	public static RewardManager Instance {
		get { return m_instance; }
	}

	protected override void Awake() {
		base.Awake();
		m_instance = this;
	}

	//================================================================================
	// 보상
	//================================================================================
	public void GetReward() {
		// The coroutine is started by its method name as a string, so renaming reward breaks this
		// call at run time without a compile error.
		StartCoroutine("reward");
	}

	public void GetEndingReward() {
		if (!isReward) {
			isReward	= true;
			AudioManager.Instance.PlaySFX(AudioManager.SFXType.Ending, true);
			// The in-memory clear counter always rises here; the stored count below is kept
			// separately from it.
			GameManager.clearGame	+= 1;
			AnalyzeManager.retention(AnalyzeManager.CategoryType.GamePlay, AnalyzeManager.ActionType.ending);
			// PlayerPrefs.GetInt returns 0 for a missing key, so with no stored count the
			// in-memory counter is written. Otherwise the stored value is read and raised by one,
			// so a stored 2 becomes 3.
			if (PlayerPrefs.GetInt("GameClearCount") == 0) {
				PlayerPrefs.SetInt("GameClearCount", GameManager.clearGame);
			} else {
				int	clearCount = PlayerPrefs.GetInt("GameClearCount");
				clearCount		  += 1;
				PlayerPrefs.SetInt("GameClearCount", clearCount);
			}
			// Play is paused and the background and banner are placed at the origin here, before
			// endingreward starts, because endingreward itself does not move them.
			GameManager.isGamePause = true;
			bg.localPosition 					= Vector2.zero;
			missionComplete.localPosition 		= Vector2.zero;
			missionCompleteText.text			= I18NTexts.Get("UI_COMPLETE");
			StartCoroutine("endingreward");
		}
	}

	/// <summary>
	/// Mission reward coroutine. It pauses play and advances the level and mission, then rolls
	/// between an ordinary weapon at the current level and a unique part. It saves the result,
	/// shows it for about six seconds, then restores play and points to the next destination.
	/// </summary>
	IEnumerator reward() {
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.Ending, true);
		if (!GameManager.isGamePause)
			GameManager.isGamePause											= true;
		// The sensor and onUIObject are switched here and switched back only after the display is
		// hidden.
		IngameUIManager.Instance.gameSensor.enabled							= false;
		IngameUIManager.onUIObject											= true;
		// GameManager.level is read below only after SetNextLevel and SetMission have run, so the
		// weapon level shown and created is whatever those calls leave.
		GameManager.Instance.SetNextLevel();
		GameManager.Instance.SetMission();
		// Any roll above 0 gives an ordinary weapon; only a roll of 0 reaches the unique branch.
		int uniqueRand														= Util.Rand(0, 10);
		bg.localPosition 													= Vector2.zero;
		missionComplete.localPosition 										= Vector2.zero;
		missionCompleteText.text											= I18NTexts.Get("UI_COMPLETE");
		// rand is declared outside the branches because the cleanup after the waits hides
		// parts[rand], the same display shown here.
		int rand															= 0;
		if (uniqueRand > 0) {
			// The color and size tags opened here are closed by the text each case appends, so
			// every case must append the closing tags.
			rewardExplain.text												= "<color=#D9E5FF><size=45>";
			rand															= Util.Rand(0, 2);
			parts[rand].localPosition										= Vector2.zero;
			parts[rand].GetComponent<Animation>().Play("RewardPart");
			switch (rand) {
				case 0:
					// Sprite arrays are indexed from zero, so level 1 uses index 0.
					// GameManager.level must be at least 1 and no larger than the sprite array's
					// length.
					bodies[rand].sprite										= UpgradeManager.Instance.normalSprite[GameManager.level - 1];
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Laser, IngameUIManager.Instance.transform.position, GameManager.level);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_LASER") + "</size></color> <color=yellow><size=30>lv." + GameManager.level + "\n</size></color>\n<size=39>" + I18NTexts.Get("LASER_INFO_DISCRIPTION") + "</size>";
					break;
				case 1:
					bodies[rand].sprite										= UpgradeManager.Instance.guidedSprite[GameManager.level - 1];
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Guided, IngameUIManager.Instance.transform.position, GameManager.level);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_GUIDED") + "</size></color> <color=yellow><size=30>lv." + GameManager.level + "\n</size></color>\n<size=39>" + I18NTexts.Get("MISSILE_INFO_DISCRIPTION") + "</size>";
					break;
				case 2:
					bodies[rand].sprite										= UpgradeManager.Instance.splashSprite[GameManager.level - 1];
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Splash, IngameUIManager.Instance.transform.position, GameManager.level);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_SPLASH") + "</size></color> <color=yellow><size=30>lv." + GameManager.level + "\n</size></color>\n<size=39>" + I18NTexts.Get("SPLASH_INFO_DISCRIPTION") + "</size>";
					break;
			}
		}
		else {
			// Unique rewards always show sprite index 7 and go through AddReward instead of
			// ObjectManager.
			rewardExplain.text												= "<color=#009BFE><size=45>" + I18NTexts.Get("UNIQUE_UNIQUE") + " ";
			rand															= Util.Rand(0, 5);
			parts[rand].localPosition										= Vector2.zero;
			parts[rand].GetComponent<Animation>().Play("RewardPart");
			switch (rand) {
				case 0:
					bodies[rand].sprite										= UpgradeManager.Instance.bodySprite[7];
					AddReward(PartData.PartType.Body, PartData.WeaponType.Laser);
					rewardExplain.text										+= I18NTexts.Get("BODY") + "\n</size></color>\n<size=39>" + I18NTexts.Get("BODY_UNIQUE_DISCRIPTION") + "</size>";
					break;
				case 1:
					bodies[rand].sprite										= UpgradeManager.Instance.normalSprite[7];
					AddReward(PartData.PartType.Weapon, PartData.WeaponType.Laser);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_LASER") + "\n</size></color>\n<size=39>" + I18NTexts.Get("LASER_INFO_DISCRIPTION") + "</size>";
					break;
				case 2:
					bodies[rand].sprite										= UpgradeManager.Instance.guidedSprite[7];
					AddReward(PartData.PartType.Weapon, PartData.WeaponType.Guided);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_GUIDED") + "\n</size></color>\n<size=39>" + I18NTexts.Get("MISSILE_INFO_DISCRIPTION") + "</size>";
					break;
				case 3:
					bodies[rand].sprite										= UpgradeManager.Instance.splashSprite[7];
					AddReward(PartData.PartType.Weapon, PartData.WeaponType.Splash);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_SPLASH") + "\n</size></color>\n<size=39>" + I18NTexts.Get("SPLASH_INFO_DISCRIPTION") + "</size>";
					break;
				case 4:
					bodies[rand].sprite										= UpgradeManager.Instance.lightningSprite[7];
					AddReward(PartData.PartType.Weapon, PartData.WeaponType.Lightning);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_CHAINBOMB") + "\n</size></color>\n<size=39>" + I18NTexts.Get("LIGHTNING_INFO_DISCRIPTION") + "</size>";
					break;
				case 5:
					bodies[rand].sprite										= UpgradeManager.Instance.spikeSprite[7];
					AddReward(PartData.PartType.Weapon, PartData.WeaponType.Spike);
					rewardExplain.text										+= I18NTexts.Get("WEAPON_SPIKE") + "\n</size></color>\n<size=39>" + I18NTexts.Get("SPIKE_INFO_DISCRIPTION") + "</size>";
					break;
			}
		}
		// Saved before any wait, so the granted part is stored while the display is still running.
		PartManager.Instance.SaveSpaceShip();
		ObjectManager.Instance.SendInventory();
		// The short delay lets the part animation start before the boom particles play.
		yield return new WaitForSeconds(0.3f);
		boom.Play();
		yield return new WaitForSeconds(6f);
		rewardExplain.text													= string.Empty;
		boom.Stop();
		// Hidden by moving to (999, 999, 999), away from the origin where they are shown.
		bg.localPosition 													= new Vector3(999, 999, 999);
		missionComplete.localPosition 										= new Vector3(999, 999, 999);
		parts[rand].localPosition											= inactivePos;
		// Play resumes only after the display is hidden, and the destination is set half a second
		// after the smoke starts.
		if (GameManager.isGamePause)
				GameManager.isGamePause										= false;
		IngameUIManager.Instance.gameSensor.enabled							= true;
		IngameUIManager.onUIObject											= false;
		DestinationManager.Instance.destinationObject.cachedAnimation.Play("Destination");
		smoke.Play();
		yield return new WaitForSeconds(0.5f);
		DestinationManager.Instance.SetDestination();
		DestinationManager.Instance.SetArrowForPoint(true);
	}

	/// <summary>
	/// Ending reward, rolled once per cleared game. A roll of 0–50 grants a unique part; anything
	/// higher grants an artifact. An artifact the player already owns starts a fresh run of this
	/// coroutine, which rolls both stages again, and ends this one. Each artifact is therefore
	/// granted at most once, because its PlayerPrefs flag is set to 1 when it is first given.
	/// </summary>
	IEnumerator endingreward() {
		// Only onUIObject is set here; the pause and the placement of the background come from
		// GetEndingReward before this coroutine starts.
		int rewardRnd														= Util.Rand(0, 100);
		IngameUIManager.onUIObject											= true;
		if (rewardRnd <= 50) {
			// pt and wt start as body and laser; AddReward reads wt only for weapons, so the body
			// case leaves it unchanged.
			PartData.PartType pt											= PartData.PartType.Body;
			PartData.WeaponType wt											= PartData.WeaponType.Laser;
			// This second roll picks the unique part: 0–22 body, 23–44 laser, 45–66 guided, 67–88
			// splash, 89–94 lightning, anything higher spike. For example, 70 falls in 67–88 and
			// grants a splash weapon.
			int rnd															= Util.Rand(0, 100);
			rewardExplain.text												= "<color=#009BFE><size=45>" + I18NTexts.Get("UNIQUE_UNIQUE") + " ";
			if (rnd >= 0 && rnd <= 22) {
				pt																= PartData.PartType.Body;
				bodies[0].sprite												= UpgradeManager.Instance.bodySprite[7];
				parts[0].localPosition											= Vector2.zero;
				parts[0].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("BODY") +  "\n</size></color>\n<size=39>" + I18NTexts.Get("BODY_UNIQUE_DISCRIPTION") + "</size>";
			}
			else if (rnd > 22 && rnd <= 44) {
				pt																= PartData.PartType.Weapon;
				wt																= PartData.WeaponType.Laser;
				bodies[1].sprite												= UpgradeManager.Instance.normalSprite[7];
				parts[1].localPosition											= Vector2.zero;
				parts[1].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("WEAPON_LASER") + "\n</size></color>\n<size=39>" + I18NTexts.Get("LASER_INFO_DISCRIPTION") + "</size>";
			}
			else if (rnd > 44 && rnd <= 66) {
				pt																= PartData.PartType.Weapon;
				wt																= PartData.WeaponType.Guided;
				bodies[2].sprite												= UpgradeManager.Instance.guidedSprite[7];
				parts[2].localPosition											= Vector2.zero;
				parts[2].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("WEAPON_GUIDED") + "\n</size></color>\n<size=39>" + I18NTexts.Get("MISSILE_INFO_DISCRIPTION") + "</size>";
			}
			else if (rnd > 66 && rnd <= 88) {
				pt																= PartData.PartType.Weapon;
				wt																= PartData.WeaponType.Splash;
				bodies[3].sprite												= UpgradeManager.Instance.splashSprite[7];
				parts[3].localPosition											= Vector2.zero;
				parts[3].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("WEAPON_SPLASH") + "\n</size></color>\n<size=39>" + I18NTexts.Get("SPLASH_INFO_DISCRIPTION") + "</size>";
			}
			else if (rnd > 88 && rnd <= 94) {
				pt																= PartData.PartType.Weapon;
				wt																= PartData.WeaponType.Lightning;
				bodies[4].sprite												= UpgradeManager.Instance.lightningSprite[7];
				parts[4].localPosition											= Vector2.zero;
				parts[4].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("WEAPON_CHAINBOMB") + "\n</size></color>\n<size=39>" + I18NTexts.Get("LIGHTNING_INFO_DISCRIPTION") + "</size>";
			}
			else {
				pt																= PartData.PartType.Weapon;
				wt																= PartData.WeaponType.Spike;
				bodies[5].sprite												= UpgradeManager.Instance.spikeSprite[7];
				parts[5].localPosition											= Vector2.zero;
				parts[5].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text												+= I18NTexts.Get("WEAPON_SPIKE") + "\n</size></color>\n<size=39>" + I18NTexts.Get("SPIKE_INFO_DISCRIPTION") + "</size>";
			}
			yield return new WaitForSeconds(0.3f);
			boom.Play();
			// The part is granted after the boom starts, and the inventory is saved right after so
			// the unique part persists.
			AddReward(pt, wt);
			InventoryManager.Instance.SaveInventory();
		}
		else {
			// This third roll picks the artifact. 0–15, 16–30, 31–45, 46–60, 61–75 and 76–90 map
			// to artifacts 0 to 5, 91–95 maps to artifact 6, and anything higher to artifact 7.
			// For example, 40 selects artifact 2 and its ArtifactMoveSpeedUp key.
			int rnd															= Util.Rand(0, 100);
			rewardExplain.text												= "<color=#00D8FF><size=45>" + I18NTexts.Get("ARTIFACT_TITLE") +"</size></color> : <color=#CC3D3D><size=45>";
			if (rnd >= 0 && rnd <= 15) {
				// PlayerPrefs.GetInt returns 0 for a missing key, so an artifact never stored
				// counts as not owned. A restarted run executes at once up to its first yield and
				// rewrites rewardExplain from the start, so the text begun above is replaced.
				if (PlayerPrefs.GetInt("ArtifactChargeFuel") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					// The flag is written before the display starts, so the artifact counts as
					// owned from this point on.
					PlayerPrefs.SetInt("ArtifactChargeFuel", 1);
					artifact[0].localPosition											= Vector2.zero;
					artifact[0].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_1") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_1") + "</size>";
				}
			}
			else if (rnd >15 && rnd <= 30) {
				if (PlayerPrefs.GetInt("ArtifactShockWave") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("ArtifactShockWave", 1);
					artifact[1].localPosition											= Vector2.zero;
					artifact[1].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_2") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_2") + "</size>";
				}
			}
			else if (rnd >30 && rnd <= 45) {
				if (PlayerPrefs.GetInt("ArtifactMoveSpeedUp") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("ArtifactMoveSpeedUp", 1);
					artifact[2].localPosition											= Vector2.zero;
					artifact[2].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_3") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_3") + "</size>";
				}
			}
			else if (rnd >45 && rnd <= 60) {
				if (PlayerPrefs.GetInt("ArtifactAssistanceFuel") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("ArtifactAssistanceFuel", 1);
					artifact[3].localPosition											= Vector2.zero;
					artifact[3].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_4") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_4") + "</size>";
				}
			}
			else if (rnd >60 && rnd <= 75) {
				if (PlayerPrefs.GetInt("ArtifactDiscountUpgrade") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("ArtifactDiscountUpgrade", 1);
					artifact[4].localPosition											= Vector2.zero;
					artifact[4].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_5") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_5") + "</size>";
				}
			}
			else if (rnd >75 && rnd <= 90) {
				if (PlayerPrefs.GetInt("ArtifactFortuneCookie") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("ArtifactFortuneCookie", 1);
					artifact[5].localPosition											= Vector2.zero;
					artifact[5].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_6") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_6") + "</size>";
				}
			}
			else if (rnd >90 && rnd <= 95) {
				if (PlayerPrefs.GetInt("FullThrottle") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("FullThrottle", 1);
					artifact[6].localPosition											= Vector2.zero;
					artifact[6].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_7") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_7") + "</size>";
				}
			} else {
				if (PlayerPrefs.GetInt("GalaxyStrike") == 1) {
					StartCoroutine("endingreward");
					yield break;
				} else {
					PlayerPrefs.SetInt("GalaxyStrike", 1);
					artifact[7].localPosition											= Vector2.zero;
					artifact[7].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text												+= I18NTexts.Get("ARTIFACT_TITLE_8") + "\n</size></color>\n<size=39>" + I18NTexts.Get("ARTIFACT_DISCRIPTION_8") + "</size>";
				}
			}
			// Unlike the unique branch, the artifact branch plays the boom at once, with no 0.3
			// second delay.
			boom.Play();
		}
		// Leaderboard and achievements are reported and the stored level is reset to 1 whichever
		// branch ran, before the six-second wait.
		NS_GameCenterManager.Instance.ReportLeaderBoard();
		NS_GameCenterManager.Instance.SaveAchievement();
		PlayerPrefs.SetInt("level", 1);
		yield return new WaitForSeconds(6f);
		IngameUIManager.onUIObject											= false;
		rewardExplain.text													= string.Empty;
		// onUIObject is released and the text cleared before the end screen is set.
		endScreen.Set();
	}

	/// <summary>
	/// Grants one unique part, which is always level 8. Weapons stack only with an owned level-8
	/// part of the same weapon type. Bodies stack with any owned level-8 body. Otherwise a new item
	/// is written to the first index after the occupied ones, if the inventory has room.
	/// </summary>
	void AddReward(PartData.PartType pt, PartData.WeaponType wt) {
		// slot counts the non-null items and is then used as the index for a new item. It equals
		// the first free index only while occupied items are packed from index 0. For example, 5
		// items in indices 0 to 4 of a 20-entry array give slot 5.
		int slot																	= 0;
		for (int i = 0; i < InventoryManager.Instance.inventoryData.items.Length; i++) {
			if (InventoryManager.Instance.inventoryData.items[i] != null)
				slot																++;
		}
		bool isNew																= true;
		for (int i = 0; i < InventoryManager.Instance.inventoryData.items.Length; i++) {
			InventoryItem item														= InventoryManager.Instance.inventoryData.items[i];
			if (item != null) {
				// Only level-8 items are candidates, so a lower-level part of the same kind never
				// absorbs the reward.
				if (item.objectType == pt && item.level == 8) {
					switch (pt) {
					case PartData.PartType.Body:
						// The break here leaves only the switch; the isNew check below stops the
						// loop, so at most one matching item has its count raised.
						item.count++;
						isNew			= false;
						break;
					case PartData.PartType.Weapon:
						if (item.weaponType == wt) {
							item.count++;
							isNew		= false;
						}
						break;
					}
				}
				if (!isNew)
					break;
			}
		}
		// When no match was found and slot equals the array length, every index counts as occupied
		// and nothing is added.
		if (isNew && slot < InventoryManager.Instance.inventoryData.items.Length) {
			InventoryItem uniqueItem												= new InventoryItem();
			// The new item's number is set to the index it is stored at.
			uniqueItem.number														= slot;
			uniqueItem.objectType													= pt;
			switch (pt) {
			case PartData.PartType.Body:
				uniqueItem.level													= 8;
				break;
			case PartData.PartType.Weapon:
				uniqueItem.weaponType												= wt;
				uniqueItem.level													= 8;
				break;
			}
			uniqueItem.count														= 1;
			InventoryManager.Instance.inventoryData.items[slot]						= uniqueItem;
		}
	}

	/// <summary>
	/// Update reward: gold equals 100000 per stored clear and is passed to DisplayGold. A stored
	/// GameClearCount of 3 gives 300000G, and a missing key gives 0. Above 21474 clears the product
	/// exceeds the int range and wraps.
	/// </summary>
	IEnumerator endingUpdateReward() {
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.Ending, true);
		if (!GameManager.isGamePause)
			GameManager.isGamePause													= true;
		IngameUIManager.Instance.gameSensor.enabled									= false;
		bg.localPosition 															= Vector2.zero;
		missionComplete.localPosition 												= Vector2.zero;
		missionCompleteText.text													= I18NTexts.Get("UPDATE_REWARD");
		int rewardGold																= PlayerPrefs.GetInt("GameClearCount") * 100000;
		rewardExplain.text															= rewardGold + "G";
		updateReward.localPosition 													= Vector2.zero;
		updateReward.GetComponent<Animation>().Play("RewardPart");
		yield return new WaitForSeconds(0.3f);
		boom.Play();
		IngameUIManager.Instance.DisplayGold(rewardGold);
		yield return new WaitForSeconds(5f);
		boom.Stop();
		bg.localPosition 															= new Vector3(999, 999, 999);
		missionComplete.localPosition 												= new Vector3(999, 999, 999);
		IngameUIManager.Instance.gameSensor.enabled									= true;
		smoke.Play();
		updateReward.localPosition													= inactivePos;
		yield return new WaitForSeconds(0.5f);
	}

	/// <summary>
	/// The reward string is either a whole number of gold or a part description of the form
	/// Type|Subtype|Level. For example, "500" shows 500G, while "Weapon|Guided|3" creates a level-3
	/// guided weapon and shows guidedSprite[2].
	/// </summary>
	IEnumerator pushReward(string reward) {
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.Ending, true);
		if (!GameManager.isGamePause)
			GameManager.isGamePause													= true;
		IngameUIManager.Instance.gameSensor.enabled									= false;
		bg.localPosition 															= Vector2.zero;
		missionComplete.localPosition 												= Vector2.zero;
		missionCompleteText.text													= I18NTexts.Get("PUSH_REWARD");

		int resultCoin = 0;
		// TryParse sets resultCoin to 0 when parsing fails, so the part branch runs with
		// resultCoin at 0.
		if (int.TryParse(reward, out resultCoin) == true) {
			updateReward.localPosition 													= Vector2.zero;
			updateReward.GetComponent<Animation>().Play("RewardPart");
			rewardExplain.text															= resultCoin + "G";
			yield return new WaitForSeconds(0.3f);
			boom.Play();
			// 골드 보상 지급
			if(resultCoin != 0)
				IngameUIManager.Instance.DisplayGold(resultCoin);
			yield return new WaitForSeconds(5f);
			boom.Stop();
			
		} else {
			string[] rewardData = reward.Split('|');
			// The split must yield at least three fields and the third must be an integer, or
			// indexing or int.Parse throws. The level must be at least 1 for the sprite index
			// below.
			int partLevel = int.Parse(rewardData[2]);

			// Any first field other than "Weapon" is treated as a body, and any weapon subtype not
			// matched below becomes a spike.
			if (rewardData[0].Equals("Weapon")) {
				if (rewardData[1].Equals("Laser")) {
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Laser, partLevel);

					bodies[1].sprite = UpgradeManager.Instance.normalSprite[partLevel-1];
					parts[1].localPosition = Vector2.zero;
					parts[1].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_LAZER");
				}
				else if (rewardData[1].Equals("Guided")) {
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Guided, partLevel);
					bodies[2].sprite = UpgradeManager.Instance.guidedSprite[partLevel-1];
					parts[2].localPosition = Vector2.zero;
					parts[2].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_GUIDE");
				}
				else if (rewardData[1].Equals("Splash")) {
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Splash, partLevel);
					bodies[3].sprite = UpgradeManager.Instance.splashSprite[partLevel-1];
					parts[3].localPosition = Vector2.zero;
					parts[3].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_SPLASH");
				}
				else if (rewardData[1].Equals("Lightning")) {
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Lightning, partLevel);
					bodies[4].sprite = UpgradeManager.Instance.lightningSprite[partLevel-1];
					parts[4].localPosition = Vector2.zero;
					parts[4].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_LIGHTING");
				}
				else {
					ObjectManager.Instance.CreateWeapon(PartData.WeaponType.Spike, partLevel);
					bodies[5].sprite = UpgradeManager.Instance.spikeSprite[partLevel-1];
					parts[5].localPosition = Vector2.zero;
					parts[5].GetComponent<Animation>().Play("RewardPart");
					rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_SPIKE");
				}
			} else {
				ObjectManager.Instance.CreateBody(PartData.BodyType.None, partLevel);

				// The body sprite comes from the level alone; the subtype field is not read in
				// this branch.
				bodies[0].sprite = UpgradeManager.Instance.bodySprite[partLevel-1];
				parts[0].localPosition											= Vector2.zero;
				parts[0].GetComponent<Animation>().Play("RewardPart");
				rewardExplain.text = I18NTexts.Get("PARTS_EXPLAN_BODY");
			}

			// 푸시 부품 지급
			ObjectManager.Instance.SendInventory();
			yield return new WaitForSeconds(0.3f);
			boom.Play();
			// 골드 보상 지급
			if(resultCoin != 0)
				IngameUIManager.Instance.DisplayGold(resultCoin);
			yield return new WaitForSeconds(5f);
			boom.Stop();
			
			// Every part display is hidden, not just one, because the index chosen by the branch
			// is not kept in a variable.
			for(int i=0; i<parts.Length; i++){
				parts[i].localPosition								= inactivePos;	
			}
		}

		// Cleanup shared by both branches; updateReward is reset even in the part branch, where it
		// was not shown.
		bg.localPosition 															= new Vector3(999, 999, 999);
		missionComplete.localPosition 												= new Vector3(999, 999, 999);
		IngameUIManager.Instance.gameSensor.enabled									= true;
		smoke.Play();
		updateReward.localPosition													= inactivePos;
		yield return new WaitForSeconds(0.5f);
	}
}

/// <summary>
/// Holds base and change values for a part's power, distance, delay, speed, chain count, price and
/// health. Each constructor sets only its own subset, and the rest keep their field initializer
/// values. For example, the third constructor leaves baseDistance at 0.3 and baseChainCount at 2.
/// baseSpeed is set by none of them and stays 0.1.
/// </summary>
public class PartUpgradeAttribute {
	public float						basePower					= 0.4f;
	public float						changePower					= 0.3f;
	public float						baseDistance				= 0.3f;
	public float						changeDistance				= 0.05f;
	public float						baseDelay					= 0.8f;
	public float						changeDelay					= 0.04f;
	public float						baseSpeed					= 0.1f;
	public int							baseChainCount				= 2;
	public int							changeChainCount			= 1;
	public int							basePrice					= 350;
	public int							changePrice					= 400;
	public float						baseMinusHealth				= 7f;
	public float						changeMinusHealth			= 1f;
	//-------------------------------------------------------------------------
	public PartUpgradeAttribute(float bPower, float cPower, float bDistance,
							    float cDistance, float bDelay, float cDelay,
							    int bPrice, int cPrice) {
		basePower													= bPower;
		changePower													= cPower;
		baseDistance												= bDistance;
		changeDistance												= cDistance;
		baseDelay													= bDelay;
		changeDelay													= cDelay;
		basePrice													= bPrice;
		changePrice													= cPrice;
	}

	/// <summary>
	/// Same as the first constructor, plus the chain count values; health values keep their
	/// defaults.
	/// </summary>
	public PartUpgradeAttribute(float bPower, float cPower, int bChainCount, int cChainCount,
								float bDistance, float cDistance, float bDelay, float cDelay,
								int bPrice, int cPrice) {
		basePower													= bPower;
		changePower													= cPower;
		baseDistance												= bDistance;
		changeDistance												= cDistance;
		baseChainCount												= bChainCount;
		changeChainCount											= cChainCount;
		baseDelay													= bDelay;
		changeDelay													= cDelay;
		basePrice													= bPrice;
		changePrice													= cPrice;
	}

	/// <summary>
	/// Sets no distance, delay or chain values, so those keep their defaults.
	/// </summary>
	public PartUpgradeAttribute(float bPower, float cPower, float bMinusHealth,
								float cMinusHealth, int bPrice, int cPrice) {
		basePower													= bPower;
		changePower													= cPower;
		baseMinusHealth												= bMinusHealth;
		changeMinusHealth											= cMinusHealth;
		basePrice													= bPrice;
		changePrice													= cPrice;
	}
}
