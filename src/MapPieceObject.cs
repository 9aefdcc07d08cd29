/*
 * Set moves the piece to grid cell (x, y), spaced by MapManager's margins, and sets level to the
 * ring it sits on around the centre cell, which is max(|x|, |y|).
 */
using UnityEngine;

public class MapPieceObject : ObjectBase
{
    public int level = 0;
    public int currentX = 0;
    public int currentY = 0;

    public SpriteRenderer[] mapPiece;

    public void Set(int x, int y)
    {
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                int mapIndex = Util.Rand(0, MapManager.Instance.mapPiece.Length - 1);

            }
        }
        //set position
        currentX = x;
        currentY = y;
        transform.localPosition = new Vector2(MapManager.Instance.marginX * x, MapManager.Instance.marginY * y);
        int absX = Mathf.Abs(currentX);
        int absY = Mathf.Abs(currentY);

        // Ties go to absY, which then equals absX; for example (-2, 1) gives level 2 and (1, -1)
        // gives level 1.
        if (absX > absY)
        {
            if (absX != level)
            {
                level = absX;
            }
        }
        else
        {
            if (absY != level)
                level = absY;
        }
    }
}
