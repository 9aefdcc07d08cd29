/*
 * Holds a TextMesh and some private fields, while both Awake and Update are empty.
 */
using UnityEngine;

public class MainScreenManager : MonoBehaviour
{
    public TextMesh spaceship;
    private bool isColor =false;
    private int color = 1;
    private float m_deltaTime;
    private float changeSpeed = 1;

	void Awake()
	{

	}

	void Update()
	{
       
    }
}
