/*
 * Moves the camera after a target in the x–y plane, keeping its starting z, and leads a moving
 * target by a third of its rigidbody velocity. When the target is gone, such as a destroyed
 * projectile, it calls GAMELogic.NextTrans on every fixed step. NextTrans ignores repeat calls
 * while a turn change is pending.
 */
using UnityEngine;

public class CameraFolTarget : MonoBehaviour {

    private Transform target;
    private float def_z;

	// Use this for initialization
	void Start () {
        def_z = transform.position.z;
	}
	
	void FixedUpdate () {
	    if (target == null)
        {
            GAMELogic.inst.NextTrans();
            return;
        }
        
        Vector3 l = target.position;
        if (target.rigidbody)
        {
            l += target.rigidbody.velocity / 3;
        }

        // Inside a 1-unit dead zone the camera holds still. Otherwise it closes 2·fixedDeltaTime
        // of the gap per step, which is 4% at a 0.02-second step.
        if ((transform.position - new Vector3(l.x, l.y, def_z)).magnitude < 1) 
        {
            return;
        }

        transform.position += (l - transform.position) * Time.fixedDeltaTime * 2;
        transform.position = new Vector3(transform.position.x, transform.position.y, def_z);
        // The camera's y never goes below 5.
        if (transform.position.y<5)
        {
            transform.position = new Vector3(transform.position.x, 5, transform.position.z);
        }
	}

    public void SetTarget(Transform t)
    {
        // If the unit has a TransCamTarget child, the camera follows that child instead of the
        // root.
        if (t.GetComponentInChildren<TransCamTarget>())
        {
            target = t.GetComponentInChildren<TransCamTarget>().transform;
        }
        else
        {
            target = t;
        }
    }
}
