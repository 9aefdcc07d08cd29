using UnityEngine;
using System.Collections;

/// <summary>
/// Hit, blast and pickup effects: SetEffect shows the effect prefab of that type at a point,
/// tinted with the given colour, and removes it after effectTime seconds.
/// </summary>
public class EffectManager : ObjectBase
{
    public enum EffectType
    {
        normal,
        guide,
        splash,
        crash,
        fuel
    }

    private static EffectManager m_instance;
    public static EffectManager Instance
    {
        get { return m_instance; }
    }

    // One prefab per EffectType, in the enum's order.
    public GameObject[] effectGameObjects;
    public float effectTime = 0.5f;

    protected override void Awake()
    {
        base.Awake();
        m_instance = this;
    }

    /// <summary>
    /// pos is in the game world, as the meteors and missiles are placed.
    /// </summary>
    public void SetEffect(EffectType type, Vector3 pos, float r, float g, float b)
    {
        GameObject effect = Instantiate(effectGameObjects[(int)type], pos, Quaternion.identity) as GameObject;
        effect.name = type + "Effect";
        effect.transform.parent = cachedTransform;
        effect.transform.localPosition = new Vector3(pos.x, pos.y, 0);

        Color color = new Color(r, g, b);
        foreach (SpriteRenderer sprite in effect.GetComponentsInChildren<SpriteRenderer>())
        {
            sprite.color = color;
        }
        foreach (ParticleSystem particle in effect.GetComponentsInChildren<ParticleSystem>())
        {
            particle.Play();
        }

        StartCoroutine(RemoveEffect(effect));
    }

    IEnumerator RemoveEffect(GameObject effect)
    {
        yield return new WaitForSeconds(effectTime);
        Destroy(effect);
    }
}
