/*
 * Rating star button that, when a sprite is set, passes its star index to the review popup on
 * every press or release.
 */
using UnityEngine;

public class UIButtonForRating : UIButton
{
    public ReviewPopup review;
    public int StarIdx;
    public SpriteRenderer sprite;

    public override void OnPress(bool press, Vector2 startPos)
    {
        if (sprite == null)
        {
            return;
        }
        base.OnPress(press, startPos);

        review.CalRating(StarIdx);
    }
}
