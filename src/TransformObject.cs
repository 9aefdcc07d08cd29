/*
 * Declares a subclass of ObjectBase that adds no members of its own.
 */
using UnityEngine;

public class TransformObject : ObjectBase
{

}
