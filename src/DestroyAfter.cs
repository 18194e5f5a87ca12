using UnityEngine;

public class DestroyAfter : MonoBehaviour
{

    public float life = 5f;

	// Use this for initialization
	void Start ()
    {
        // Lifetime is read once in Start; later changes to life have no effect.
        Invoke("DestroyMe", life);
	}

    void DestroyMe()
    {
        Destroy(gameObject);
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
