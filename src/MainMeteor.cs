/*
 * Awake clones the meteorObject template ten times, parks each clone at (999, 999, 999) under this
 * object, names them meteor1 to meteor10 and keeps their MeteorObject components in a private
 * list; Update does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class MainMeteor : ObjectBase
{
    public GameObject meteorObject;

    private float spawnTime = 0;

    private List<MeteorObject> meteor = new List<MeteorObject>();

    protected override void Awake()
    {
        base.Awake();
        for (int i = 0; i < 10; i++)
        {
            GameObject meteorGo = GameObject.Instantiate(meteorObject, new Vector3(999, 999, 999), Quaternion.identity) as GameObject;
            meteorGo.transform.parent = cachedTransform;
            meteorGo.name = "meteor" + (i + 1);

            meteor.Add(meteorGo.GetComponent<MeteorObject>());
        }
    }
    void Update()
    {
        
    }
}
