/*
 * Runs a timed quest cycle through a five-state machine driven by Update. After 30 seconds of
 * waiting, the quest popup opens. If ads are still on, it offers an ad (Saw); otherwise the
 * QuestCal coroutine rolls a quest directly (Accepted), and both offers fall back to Waiting after
 * 10 idle seconds. NextState(Questing) sets the goal and on-screen text for the rolled QuestType,
 * then ReportProgress advances questStep until NextState(Reward) shows the reward button. Update
 * calls ReportProgress for Speed and Delivery, and it is public for other callers. The states
 * share currentQuestState, currentQuestType, questStep, questGoal and isQuestPopup, and
 * isQuestPopup must track whether the popup's open or close animation was played last.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;

public class QuestManager : MonoBehaviour {
	/// <summary>
	/// Set in Awake, so whichever instance woke last is the one Instance returns.
	/// </summary>
	private static QuestManager m_instance;
	public GameObject questPopup;
	public bool isQuest;
	public bool isQuestPopup;
	public bool isPopupOpen;

	/// <summary>
	/// Seconds spent in the current Waiting, Saw or Accepted state; callers reset it on each state
	/// change.
	/// </summary>
	float questTimer;
	float questStep;
	/// <summary>
	/// Target count for counting quests; for Speed it is the remaining countdown instead.
	/// </summary>
	float questGoal;
	public TextMesh QuestCaption;
	public TextMesh QuestText;
	public TextMesh QuestTitle;
	public GameObject ButtonSee;
	public GameObject ButtonAds;
	public GameObject ButtonReject;
	public GameObject ButtonAccept;
	public GameObject ButtonReward;
	public SpriteRenderer SpritePopup;
	public GameObject questCompass;
	public GameObject questTarget;
	public Transform questPointer;
	public TextMesh distanceText;
	public Transform distanceMark;
	public QuestType currentQuestType;
	public QuestState currentQuestState;
	float questInterval = 3f;
	/// <summary>
	/// Last distance written to distanceText, kept so the text is only rebuilt when the value
	/// changes.
	/// </summary>
	float prevDist;

	public static QuestManager Instance {
		get { return m_instance; }
	}

	void Awake() {
		m_instance = this;
	}

	// Use this for initialization
	void Start() {
		// Starts with every quest button and the progress text hidden; the popup only shows them
		// after a quest is offered.
		ButtonSee.SetActive(false);
		ButtonAds.SetActive(false);
		ButtonReject.SetActive(false);
		ButtonAccept.SetActive(false);
		ButtonReward.SetActive(false);
		QuestText.gameObject.SetActive(false);
	}

	// Update is called once per frame
	void Update() {
		// Nothing advances while the game is paused or before the tutorial reaches its End step.
		if(GameManager.isGamePause || GameManager.tutorial < (int)TutorialManager.TutorialType.End) {
			return;
		}
		// isQuest is true only in Questing and Reward, so offers are handled in the else branch.
		if(isQuest) {
			//시간체크
			switch(currentQuestState) {
				case QuestState.Questing:
					if(currentQuestType == QuestType.Speed) {

						// Scaled delta time halved: at the 1.5x time scale this is 0.75 per real
						// second, so the 30 countdown lasts about 40 real seconds.
						ReportProgress(QuestType.Speed, Time.deltaTime * 0.5f);
					}
					_UpdateArrow();
					break;
			}
		} else {
			switch(currentQuestState) {
				case QuestState.Waiting:
					questTimer += Time.deltaTime;
					// The interval is rewritten every frame, so the value a state uses is the one
					// assigned here, not the field's initial value.
					questInterval = 30f;
					if(questTimer > questInterval) {
						questTimer = 0;
						if(isQuestPopup == false) {
							questPopup.GetComponent<Animation>().Play("OpenQuestPopup");
							isQuestPopup = true;
						}
						// With ads still on, the player is first offered an ad; with RemoveAds
						// set, a quest is rolled straight away.
						if(PlayerPrefs.GetInt("RemoveAds", 0) == 0) {
							NextState(QuestState.Saw);
							ButtonSee.SetActive(true);
							ButtonAds.SetActive(true);
							QuestCaption.text = I18NTexts.Get("QUEST_AD");
							QuestCaption.GetComponent<TextWrapper>().Set(QuestCaption.text);
						} else {
							StartCoroutine(QuestCal());
						}
					}
					break;
				case QuestState.Saw:
					questTimer += Time.deltaTime;
					questInterval = 10f;
					// An offer left untouched for 10 seconds returns to Waiting, which closes the
					// popup and restarts the 30-second wait.
					if(questTimer > questInterval) {
						NextState(QuestState.Waiting);
					}
					break;
				case QuestState.Accepted:
					SpritePopup.color = Color.white;
					QuestTitle.color = Color.white;
					questTimer += Time.deltaTime;
					questInterval = 10f;
					if(questTimer > questInterval) {
						NextState(QuestState.Waiting);
					}
					break;
				case QuestState.Questing:
					break;
				case QuestState.Reward:
					break;
			}
		}
	}

	/// <summary>
	/// Points the compass at the Delivery target and completes the quest once the player is within
	/// 2 units.
	/// </summary>
	void _UpdateArrow() {
		if(currentQuestType != QuestType.Delivery) {
			return;
		}
		Vector2 dir = questTarget.transform.position - PlayerObject.Instance.cachedTransform.position;
		float dist = Vector2.Distance(PlayerObject.Instance.cachedTransform.position, questTarget.transform.position);

		if(dist >= 2) {
			// Angle of the direction vector in degrees, e.g. a target straight above (0, 5) gives
			// 90.
			float rotation = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
			questPointer.localRotation = Quaternion.Euler(new Vector3(0, 0, rotation));
			distanceMark.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotation));
			float questdist = Vector2.Distance(PlayerObject.Instance.cachedTransform.position, questTarget.transform.position);
			if(prevDist != questdist) {
				prevDist = questdist;
				distanceText.text = string.Format("{0:F1}km", questdist);
			}
			// Distance is truncated before it is reported, so 7.9 shows as 7.
			ReportProgress(QuestType.Delivery, (int)questdist);
		} else if(currentQuestState != QuestState.Reward) {
			questCompass.GetComponent<Animation>().Play("CloseCompass");
			NextState(QuestState.Reward);
		}
	}

	/// <summary>
	/// Switches state and sets the buttons, colours and popup for it; callers rely on it to reset
	/// questTimer where needed.
	/// </summary>
	public void NextState(QuestState state) {
		currentQuestState = state;
		switch(state) {
			case QuestState.Waiting:
				questTimer = 0;
				isQuest = false;
				if(isQuestPopup == true) {
					questPopup.GetComponent<Animation>().Play("CloseQuestPopup");
					isQuestPopup = false;
				}
				ButtonSee.SetActive(false);
				ButtonAds.SetActive(false);
				ButtonReject.SetActive(false);
				ButtonAccept.SetActive(false);
				ButtonReward.SetActive(false);
				QuestText.gameObject.SetActive(false);
				SpritePopup.color = Color.gray;
				QuestTitle.color = Color.gray;
				break;
			case QuestState.Saw:
				SpritePopup.color = Color.white;
				QuestTitle.color = Color.white;
				AudioManager.Instance.PlaySFX(AudioManager.SFXType.QuestAlert);
				break;
			case QuestState.Accepted:
				SpritePopup.color = Color.white;
				QuestTitle.color = Color.white;
				break;
			case QuestState.Questing:
				questTimer = 0;
				isQuest = true;
				ButtonSee.SetActive(false);
				ButtonAds.SetActive(false);
				ButtonReject.SetActive(false);
				ButtonAccept.SetActive(false);
				ButtonReward.SetActive(false);
				QuestText.gameObject.SetActive(true);
				switch(currentQuestType) {
					case QuestType.DestMeteor:
						// These goals match the ones QuestCal used for the caption; at level 3
						// they are 150 meteors, 90 of a type, 15 touches and 7 fuel.
						questGoal = 50 * GameManager.level;
						QuestText.text = "0/" + questGoal;
						break;
					case QuestType.DestMeteorType:
						// The meteor type is the one QuestCal rolled for the offer caption.
						questGoal = 30 * GameManager.level;
						QuestText.text = questStep + "/" + questGoal;
						break;
					case QuestType.Delivery:
						questCompass.GetComponent<Animation>().Play("OpenCompass");
						Vector2 pos = PlayerObject.Instance.spaceship.position;
						// The target lands at a random offset of up to 50 units on each axis from
						// the spaceship.
						float rndmX = pos.x + Util.RandFloat(-50, 50);
						float rndmY = pos.y + Util.RandFloat(-50, 50);
						questTarget.transform.localPosition = new Vector3(rndmX, rndmY, 0);
						QuestText.text = I18NTexts.Get("QUEST_TARGET");
						break;
					case QuestType.TouchShip:
						questGoal = GameManager.level * 5;
						QuestText.text = questStep + "/" + questGoal;
						break;
					case QuestType.GetFuel:
						questGoal = 4 + GameManager.level;
						QuestText.text = questStep + "/" + questGoal;
						break;
					case QuestType.Speed:
						questGoal = 30;
						QuestText.text = I18NTexts.Get(QuestText, "QUEST_SEC", (int)questGoal);
						// Speed quests run the whole game at 1.5x; ReportProgress restores 1x
						// when the countdown ends.
						Time.timeScale = 1.5f;
						break;
				}
				QuestCaption.GetComponent<TextWrapper>().Set(QuestCaption.text);
				SpritePopup.color = Color.white;
				QuestTitle.color = Color.white;
				// Popup toggles, so the popup closes if it was open when the quest started and
				// opens if it was closed.
				Popup();
				break;
			case QuestState.Reward:
				AudioManager.Instance.PlaySFX(AudioManager.SFXType.QuestAlert);
				questTimer = 0;
				isQuest = true;
				ButtonSee.SetActive(false);
				ButtonAds.SetActive(false);
				ButtonReject.SetActive(false);
				ButtonAccept.SetActive(false);
				ButtonReward.SetActive(true);
				QuestText.gameObject.SetActive(false);
				SpritePopup.color = Color.white;
				QuestTitle.color = Color.white;
				if(isQuestPopup == false) {
					questPopup.GetComponent<Animation>().Play("OpenQuestPopup");
					isQuestPopup = true;
				}
				break;
		}
	}

	/// <summary>
	/// When isOpen is true, closes the popup in every state except Waiting, keeping isQuestPopup in
	/// step.
	/// </summary>
	public void CheckQuest(bool isOpen) {
		switch(currentQuestState) {
			case QuestState.Saw:
			case QuestState.Accepted:
			case QuestState.Questing:
			case QuestState.Reward:
				if(isOpen == true) {
					if(isQuestPopup == true) {
						questPopup.GetComponent<Animation>().Play("CloseQuestPopup");
						isQuestPopup = false;
					}
				}
				break;
		}
	}
	/// <summary>
	/// Shows the quest ad only when ads are still on; an ad that is not ready still grants the
	/// quest, but a skipped or failed ad leaves the offer to time out.
	/// </summary>
	public void PlayAds() {
		if(PlayerPrefs.GetInt("RemoveAds", 0) == 0) {
			if(Advertisement.isReady("questAccept")) {
				Advertisement.Show("questAccept", new ShowOptions {
					pause = true,
					resultCallback = result => {
						// The ad was shown with pause set, so the game is unpaused here whatever
						// the result.
						GameManager.isGamePause = false;
						if(result == ShowResult.Finished) {
							StartCoroutine(QuestCal());
						}
					}
				});
			} else {
				StartCoroutine(QuestCal());
			}
		}
	}

	/// <summary>
	/// Rolls a quest and writes its offer caption; with reload set it only rebuilds the caption for
	/// the current type, leaving state, step and rolled values alone.
	/// </summary>
	public IEnumerator QuestCal(bool reload = false) {
		// Waits one frame before touching the popup and state.
		yield return null;
		if(!reload) {
			questTimer = 0;
			if(isQuestPopup == false) {
				questPopup.GetComponent<Animation>().Play("OpenQuestPopup");
				isQuestPopup = true;
			}
			NextState(QuestState.Accepted);
			ButtonSee.SetActive(false);
			ButtonAds.SetActive(false);
			ButtonReject.SetActive(true);
			ButtonAccept.SetActive(true);
			ButtonReward.SetActive(false);
			questStep = 0;

			// Range is exclusive at the top, so with fastgame set to 0 only types 0 to 4 are drawn
			// and Speed is left out.
			if(PlayerPrefs.GetInt("fastgame", 1) == 0) {
				currentQuestType = (QuestType)UnityEngine.Random.Range(0,5);
			} else {
				currentQuestType = (QuestType)UnityEngine.Random.Range(0, 6);
			}
		}
		switch(currentQuestType) {
			case QuestType.DestMeteor:
				questGoal = 50 * GameManager.level;
				QuestCaption.text = I18NTexts.Get(QuestCaption, "QUEST_METEOR", questGoal);
				break;
			case QuestType.DestMeteorType:
				// The upper bound for the meteor-type pick is 1 for levels 1 to 2, 2 for levels 3
				// to 4, 3 for level 5 and 4 above that.
				int Randmax = 1;
				switch(GameManager.level) {
					case 1:
					case 2:
						Randmax = 1;
						break;
					case 3:
					case 4:
						Randmax = 2;
						break;
					case 5:
						Randmax = 3;
						break;
					default:
						Randmax = 4;
						break;
				}
				// Higher levels widen the random pick of meteor types; a reload keeps the type.
				if(!reload) {
					GameManager.missionMeteorType = (MeteorManager.MeteorType)Util.Rand(0, Randmax);
				}
				questGoal = 30 * GameManager.level;
				QuestCaption.text = I18NTexts.Get(QuestCaption, "QUEST_TYPEMETEOR", questGoal, GameManager.missionMeteorType);
				break;
			case QuestType.Delivery:
				QuestCaption.text = I18NTexts.Get("QUEST_DELEIVERY");
				break;
			case QuestType.TouchShip:
				questGoal = GameManager.level * 5;
				QuestCaption.text = I18NTexts.Get(QuestCaption, "QUEST_TOUCH", questGoal);
				break;
			case QuestType.GetFuel:
				questGoal = 4 + GameManager.level;
				QuestCaption.text = I18NTexts.Get(QuestCaption, "QUEST_FUEL", questGoal);
				break;
			case QuestType.Speed:
				// A reload keeps the remaining countdown of a running Speed quest instead of
				// restarting it at 30.
				if(!reload)
					questGoal = 30;
				QuestCaption.text = I18NTexts.Get(QuestCaption, "QEUST_SPEED", (int)questGoal);
				break;
		}
		QuestCaption.GetComponent<TextWrapper>().Set(QuestCaption.text);
	}

	/// <summary>
	/// Ignored unless a quest is running, not yet rewarded, and of the reported type; counting
	/// types add step and switch to Reward once questStep reaches questGoal.
	/// </summary>
	public void ReportProgress(QuestType questType, float step = 1) {
		if(isQuest == false) {
			return;
		}
		if(currentQuestState == QuestState.Reward) {
			return;
		}
		if(questType == currentQuestType) {
			switch(currentQuestType) {
				case QuestType.DestMeteor:
					questStep += step;
					if(questStep >= questGoal) {
						if(currentQuestState != QuestState.Reward) {
							NextState(QuestState.Reward);
						}
					}
					QuestText.text = questStep + "/" + questGoal;
					break;
				case QuestType.DestMeteorType:
					questStep += step;
					if(questStep >= questGoal) {
						if(currentQuestState != QuestState.Reward) {
							NextState(QuestState.Reward);
						}
					}
					QuestText.text = questStep + "/" + questGoal;
					break;
				case QuestType.Delivery:
					// Delivery replaces rather than adds, so the text always shows the latest
					// distance; completion is handled by _UpdateArrow.
					questStep = step;
					QuestText.text = questStep + "km";
					break;
				case QuestType.TouchShip:
					questStep += step;
					if(questStep >= questGoal) {
						if(currentQuestState != QuestState.Reward) {
							NextState(QuestState.Reward);
						}
					}
					QuestText.text = questStep + "/" + questGoal;
					break;
				case QuestType.GetFuel:
					questStep += step;
					if(questStep >= questGoal) {
						if(currentQuestState != QuestState.Reward) {
							NextState(QuestState.Reward);
						}
					}
					QuestText.text = questStep + "/" + questGoal;
					break;
				case QuestType.Speed:
					// questStep stays 0 for Speed, so the quest ends when the countdown reaches 0
					// or below.
					questGoal -= step;
					if(questStep >= questGoal) {
						Time.timeScale = 1f;
						if(currentQuestState != QuestState.Reward) {
							NextState(QuestState.Reward);
						}
					}
					QuestText.text = I18NTexts.Get(QuestText, "QUEST_SEC", (int)questGoal);
					break;
			}
		}
	}

	/// <summary>
	/// Pays out the quest reward without changing state.
	/// </summary>
	public void GetReward() {
		AudioManager.Instance.PlaySFX(AudioManager.SFXType.QuestCoin);
		// Casts from the point 80% across and 20% up the screen, then takes the spot one unit
		// along the ray, flattened to z 0, as the coin origin.
		Ray ray = CameraManager.Instance.GetComponent<Camera>().ScreenPointToRay(new Vector3(Screen.width * 0.8f, Screen.height * 0.2f));
		Vector3 origin = ray.origin + ray.direction;
		origin.z = 0;
		CoinManager.Instance.SetCoin(origin, 50);
		// For level 3 with clearGame 1 this shows 1000 + (3 + 7) * 1000 = 11000.
		IngameUIManager.Instance.DisplayGold(1000 + (GameManager.level + (GameManager.clearGame * 7)) * 1000);
	}

	/// <summary>
	/// Flips isQuestPopup and plays the matching open or close animation.
	/// </summary>
	public void Popup() {
		isQuestPopup = isQuestPopup ? false : true;
		if(isQuestPopup) {
			questPopup.GetComponent<Animation>().Play("OpenQuestPopup");
			isQuestPopup = true;
		} else {
			questPopup.GetComponent<Animation>().Play("CloseQuestPopup");
			isQuestPopup = false;
		}
	}

	/// <summary>
	/// Offer and quest stages in the order a quest normally passes through them.
	/// </summary>
	public enum QuestState {
		Waiting,
		Saw,
		Accepted,
		Questing,
		Reward
	}

	/// <summary>
	/// The order matters, because QuestCal casts random integers 0 to 5 into this enum.
	/// </summary>
	public enum QuestType {
		DestMeteor,
		Delivery,
		DestMeteorType,
		TouchShip,
		GetFuel,
		Speed,
		EndofIndex,
	}
}
