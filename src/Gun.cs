/*
 * Fires one projectile per Shoot call. Shoot stores a power, and the next FixedUpdate spawns the
 * snariad prefab at the gun, launches it and hands it to the camera.
 */
using UnityEngine;

public class Gun : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void FixedUpdate () {
        if (power == 0)
        {
            return;
        }
        // A power below 0.2 is set to 0, but the projectile is still spawned, with no launch
        // speed.
        if (power < 0.2f)
        {
            power = 0;
        }
        Vector3 vect = transform.forward;
        vect.z = 0;
        vect.Normalize();
        Rigidbody new_snariad = Instantiate(snariad,transform.position,transform.rotation) as Rigidbody;
        if (transform.root.collider)
        {
            Physics.IgnoreCollision(new_snariad.collider, transform.root.collider);
        }
        // Launch speed is power times 40 along the gun's forward direction flattened to x–y, so a
        // power of 0.5 gives 20 units per second.
        new_snariad.velocity = vect * power * 40;
        if (FindObjectOfType<CameraFolTarget>())
        {
            FindObjectOfType<CameraFolTarget>().SetTarget(new_snariad.transform);
        }
        power = 0;
	}

    public Rigidbody snariad;
    private float power = 0;
    public void Shoot(float powr)
    {
        power = powr;
    }
}
