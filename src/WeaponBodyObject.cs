/*
 * An ObjectBase that adds only an array of sprite renderers for the weapon's body.
 */
using UnityEngine;

public class WeaponBodyObject : ObjectBase 
{



	public SpriteRenderer[] body;



}
