/*
 * On each enable, sets the icon's world x to minus half the text's rendered width, minus 0.05,
 * keeping its y.
 */
using UnityEngine;

public class HoldOnIconAlign : ObjectBase
{
    public TextMesh holdOnTextMesh;

    void OnEnable()
    {
        Bounds labelBounds = holdOnTextMesh.GetComponent<Renderer>().bounds;

        Vector2 pos = this.cachedTransform.position;

        pos.x = -(labelBounds.size.x * 0.5f) - 0.05f;

        this.cachedTransform.position = pos;
    }

}
