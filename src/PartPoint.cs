/*
 * Turns a base grid cell and a rotation into the two neighbouring cells a part occupies, one and
 * two steps out along its facing direction.
 */
using UnityEngine;

[System.Serializable]
public class PartPoint   {

    public int firstX;
    public int firstY;
    public int secondX;
    public int secondY;

    public int currentRot;
    
    public void Set(int rot, int addrot, int baseX, int baseY)
    {
        currentRot = (rot + addrot) % 360;

        // Folds angles into the ±180 range: 370 becomes 10, and 270 becomes -90.
        if (Mathf.Abs(currentRot) > 180)
        {
            currentRot = -(currentRot % 180);
        }

        firstX = baseX;
        firstY = baseY;

        secondX = firstX;
        secondY = firstY;

        // Angles other than 0, ±90 and ±180 leave both cells at the base.
        switch (currentRot)
        {
            case 0:
                firstX += 1;
                secondX += 2;                
                break;
            case 90:
                firstY += 1;
                secondY += 2;              
                break;
            case -90:
                firstY -= 1;
                secondY -= 2;                
                break;
            case 180: 
            case -180:
                firstX -= 1;
                secondX -= 2;     
                break;
        }
    }
}
