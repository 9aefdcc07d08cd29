/*
 * Applies a sorting layer and an order to a renderer on its first Update, then disables itself, so
 * enabling it again applies any changed values. The order is written only when it differs from
 * prevOder, so an orderInLayer equal to prevOder (both 0 by default) is never written.
 */
using UnityEngine;

public class UISorter : MonoBehaviour
{
    public string sortingLayer;
    public Renderer cachedRenderer;

    private string m_sortingLayerApplied;

    public int orderInLayer;
    public int prevOder;

    void Update()
    {
        if (m_sortingLayerApplied != sortingLayer)
        {
            m_sortingLayerApplied = sortingLayer;
            cachedRenderer.sortingLayerName = sortingLayer;
        }

        if (prevOder != orderInLayer)
        {
            cachedRenderer.sortingOrder = orderInLayer;
            prevOder = orderInLayer;
        }

        enabled = false;
    }
}
