/*
 * Resets the time scale to 1 and plays this object's audio. Once a second has passed, it fires the
 * child Gun a single time at full power.
 */
using UnityEngine;

public class MenuCatScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
        Time.timeScale = 1;
        timer = 0;
        print("MENU   " + Random.value);
        fired = false;
        audio.Play();
	}
	
    private bool fired;
    private float timer;
	void FixedUpdate () {
        timer += Time.fixedDeltaTime;
        if (!fired && (timer > 1))
        {
            fired = true;
            GetComponentInChildren<Gun>().Shoot(1);
        }
	}
}
