using UnityEngine;

/// <summary>
/// Stats read by CarSelection, whose bars treat 60, 2500 and 5 as full.
/// </summary>
public class CarInfo : MonoBehaviour
{
    public string carName;
    public bool locked = true;

    public float speed = 50;
    public float accelaration = 1500;
    public float handling = 3;

	// Use this for initialization
	void Start ()
    {

    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
