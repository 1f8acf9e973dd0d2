/*
 * A projectile that, on its first collision, spawns the vzriv explosion, deals 50 damage to any
 * TransControl it hit, removes itself and asks GAMELogic for the next turn.
 */
using UnityEngine;

public class Snariad : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // If it hits nothing, it is destroyed after 5 seconds. That leaves the camera without a
        // target, which also advances the turn.
        Destroy(this.gameObject, 5);
	}
	
	// Update is called once per frame
	void Update () {
	}

    void OnCollisionEnter(Collision c)
    {
        Instantiate(vzriv, transform.position, transform.rotation);
        if (c.collider.GetComponent<TransControl>())
        {
            c.collider.GetComponent<TransControl>().Damage(50);
        }
        Destroy(this.gameObject);
        if (GAMELogic.inst)
        {
            GAMELogic.inst.NextTrans();
        }
    }

    public Transform parent;
    public Transform vzriv;
}
