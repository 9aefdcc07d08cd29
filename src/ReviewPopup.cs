using UnityEngine;

public class ReviewPopup : ObjectBase
{
	public int rating;

    public UIButtonForRating[] ratingstar;

	public GameObject YesButton, NoButton, OKButton;

	public TextMesh ReviewText;

	public Sprite offSprite;
	public Sprite onSprite;

	/// <summary>
	/// rate is a zero-based star index: stars 0..rate light up, so rate 2 lights three stars.
	/// </summary>
	public void CalRating(int rate)
	{
		for (int i = 0; i < ratingstar.Length; i++)
		{
			if(i > rate)
				ratingstar[i].sprite.sprite = offSprite;
			else
			{
				ratingstar[i].sprite.sprite = onSprite;
			}
		}
		rating = rate;
	}


}
