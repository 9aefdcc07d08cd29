using UnityEngine;

public class MapManager : MonoBehaviour
{
    private static MapManager m_instance;
    public MapPieceObject[] mapObjects;
    public Sprite[] mapPiece;
    public Color[] levelColor;
    public float marginX = 51.2f;
    public float marginY = 51.2f;

    public static MapManager Instance
    {
        get
        {
            return m_instance;
        }
    }

    void Awake()
    {
        m_instance = this;

        // Lays out a 3x3 grid from -1 to 1 on each axis. Index i*3+j maps to x=j-1, y=i-1: element
        // 0 is (-1,-1) and element 4 is (0,0). At least 9 mapObjects are needed.
        for (int i = 0; i < 3; i++)
        {
            for (int j = 0; j < 3; j++)
            {
                mapObjects[i * 3 + j].Set(j - 1, i - 1); //set origin position
            }
        }
    }

    public void CheckMap(int currentX, int currentY, int prevX, int prevY)
    {
        for (int i = 0; i < mapObjects.Length; i++)
        {
            int nX = mapObjects[i].currentX;
            int nY = mapObjects[i].currentY;
            bool isFront = false;

            if (Mathf.Abs(currentX - nX) >= 2)  //x distance between player and object is greater than or equal to two
                isFront = true;
            else if (Mathf.Abs(currentY - nY) >= 2) //y distance is greater than or equal to two
                isFront = true;

            if (isFront)
            {
                // Mirrors the piece through the previous cell, then shifts it by the move. For
                // x=-1, prev 0, current 1: 0 - (-1) + 1 = 2, which places it ahead of the player.
                int resultX = prevX - (nX - prevX) + (currentX - prevX); //map position x
                int resultY = prevY - (nY - prevY) + (currentY - prevY); //map position y

                mapObjects[i].Set(resultX, resultY);

            }
        }
    }
}
