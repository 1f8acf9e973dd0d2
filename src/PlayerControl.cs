/*
 * Base class for units that take turns. SetActive makes this unit the only active PlayerControl
 * and places the AngryBatton aiming handle over it; EnemiesControl overrides this.
 */
using UnityEngine;

public class PlayerControl : MonoBehaviour {

    public bool isActive;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public virtual void SetActive()
    {
        isActive = true;
        foreach (PlayerControl i in FindObjectsOfType<PlayerControl>())
        {
            if (i.transform.GetInstanceID() != transform.GetInstanceID())
            {
                i.isActive = false;
            }
        }
        AngryBatton.inst.SetTarget(transform);
    }
}
