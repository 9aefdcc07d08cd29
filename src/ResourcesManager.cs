/*
 * Holds the zoom button's two sprites, reached through a static instance set in Awake.
 */
using UnityEngine;

public class ResourcesManager : MonoBehaviour
{
    #region Singleton

    public static ResourcesManager instance;

    void Awake()
    {
        instance = this;
    }

    #endregion Singleton


    public Sprite zoomNonClick;
    public Sprite zoomClick;
}
