using UnityEngine;

public class Water : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Deals 10000 damage to any unit touching it, far above a shell's 50.
    /// </summary>
    void OnCollisionEnter (Collision c)
    {
        if (c.collider.GetComponent<TransControl>())
        {
            c.collider.GetComponent<TransControl>().Damage(10000);
        }
    }
}
