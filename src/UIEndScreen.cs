using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the ending and credits sequences; isCrediShow makes other buttons ignore input while they
/// run.
/// </summary>
public class UIEndScreen : ObjectBase
{
    private static UIEndScreen m_Instance;

    public Animation block;
    public Transform credits;
    public Transform thanks;
    public Transform skipButton;
    public Transform dummyButton;
    public bool isCrediShow;

    private bool m_isSkip;
    private bool _isEnding;
    private bool _isCredit;
    private GameManager.GameMode m_mode;
    private Vector3 m_creditsStart;

    public static UIEndScreen Instance
    {
        get
        {
            return m_Instance;
        }
    }

    protected override void Awake()
    {
        base.Awake();
        m_Instance = this;
    }

    void Start()
    {
        // Where the credits stand in the scene, below the screen: Show starts them there again.
        m_creditsStart = credits.localPosition;
    }

    /// <summary>
    /// Started by name so StopAllCoroutines in CreditShowSkip can cancel it.
    /// </summary>
    public void Set()
    {
        StartCoroutine("Ending");
    }

    public void SkipActive(bool active)
    {
        if (active)
        {
            skipButton.gameObject.SetActive(true);
            dummyButton.gameObject.SetActive(true);
        }
        else
        {
            skipButton.gameObject.SetActive(false);
            dummyButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Jumps to the thank-you card, then returns to the main scene after 5 seconds, as the full
    /// ending does.
    /// </summary>
    private IEnumerator EndingSkip()
    {
        isCrediShow = false;
        m_isSkip = true;
        _isEnding = false;

        SkipActive(false);

        credits.localPosition = new Vector3(999, 999, 999);
        block.Play("BlackAlphaOff1.0");
        yield return new WaitForSeconds(1f);

        thanks.localPosition = Vector3.zero;
        // Child 3 is the overlay that Ending and Show switch on.
        transform.GetChild(3).gameObject.SetActive(false);

        yield return new WaitForSeconds(5f);

        m_isSkip = false;

        IngameUIManager.Instance.currentType = IngameUIManager.UIType.Main;
        GameManager.gameMode = GameManager.GameMode.Main;
        Application.LoadLevel(1);
    }

    /// <summary>
    /// Skipping credits restores the mode saved by Show and turns the game sensor back on, leaving
    /// the current scene loaded.
    /// </summary>
    private IEnumerator CreditSkip()
    {
        isCrediShow = false;
        m_isSkip = true;
        _isCredit = false;

        SkipActive(false);

        credits.localPosition = new Vector3(999, 999, 999);
        block.Play("BlackAlphaOff1.0");
        yield return new WaitForSeconds(1f);
        m_isSkip = false;
        transform.GetChild(3).gameObject.SetActive(false);
        GameManager.gameMode = m_mode;
        IngameUIManager.Instance.gameSensor.enabled = true;
    }

    private IEnumerator Ending()
    {
        isCrediShow = true;
        m_isSkip = false;
        _isEnding = true;

        SkipActive(true);

        // Block mode stops gameplay input and makes Update scroll the credits.
        GameManager.gameMode = GameManager.GameMode.Block;

        transform.GetChild(3).gameObject.SetActive(true);
        block.Play("BlackAlphaOn1.0");
        // 16.5 seconds in all: the fade plus the credit scroll.
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(15f);

        block.Play("BlackAlphaOff1.0");

        yield return new WaitForSeconds(1f);

        SkipActive(false);

        credits.localPosition = new Vector2(999, 999);
        thanks.localPosition = Vector3.zero;
        transform.GetChild(3).gameObject.SetActive(false);

        yield return new WaitForSeconds(5f);

        m_isSkip = false;

        IngameUIManager.Instance.currentType = IngameUIManager.UIType.Main;
        GameManager.gameMode = GameManager.GameMode.Main;
        Application.LoadLevel(1);

        // Level loading takes effect later, so these flags are still cleared in this frame.
        _isEnding = false;
        isCrediShow = false;
    }

    /// <summary>
    /// Public coroutine; the caller starts it, so CreditShowSkip's StopAllCoroutines only stops it
    /// if started on this object.
    /// </summary>
    public IEnumerator Show()
    {
        // The current mode is saved so it can be restored after the credits or a skip.
        m_mode = GameManager.gameMode;

        isCrediShow = true;
        m_isSkip = false;
        _isCredit = true;

        SkipActive(true);

        GameManager.gameMode = GameManager.GameMode.Block;

        transform.GetChild(3).gameObject.SetActive(true);
        credits.localPosition = m_creditsStart;
        block.Play("BlackAlphaOn1.0");
        yield return new WaitForSeconds(1.5f);
        yield return new WaitForSeconds(15f);

        SkipActive(false);
        block.Play("BlackAlphaOff1.0");
        yield return new WaitForSeconds(1f);
        transform.GetChild(3).gameObject.SetActive(false);
        credits.localPosition = new Vector3(999, 999, 999);

        GameManager.gameMode = m_mode;
        _isCredit = false;
        isCrediShow = false;
    }

    /// <summary>
    /// The flags show which sequence was running before the stop; a skip with neither running only
    /// stops coroutines.
    /// </summary>
    public void CreditShowSkip()
    {
        StopAllCoroutines();

        if (_isEnding)
        {
            StartCoroutine("EndingSkip");
        }

        if (_isCredit)
        {
            StartCoroutine("CreditSkip");
        }

    }

    /// <summary>
    /// Credits rise one unit per second while in Block mode and no skip is running.
    /// </summary>
    private void Update()
    {
        if (m_isSkip) return;

        if (GameManager.gameMode == GameManager.GameMode.Block)
        {
            credits.localPosition = new Vector3(credits.localPosition.x, credits.localPosition.y + Time.deltaTime);
        }
    }
}
