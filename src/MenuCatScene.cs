using UnityEngine;

public class MenuCatScene : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Restores normal time so FixedUpdate and the timer run.
        Time.timeScale = 1;
        timer = 0;
        print("MENU   " + Random.value);
        vist = false;
        audio.Play();
	}
	
    private bool vist;
    private float timer;
	void FixedUpdate () {
        timer += Time.fixedDeltaTime;
        // Fires a single full-power shot one second after the scene starts.
        if (!vist && (timer > 1))
        {
            vist = true;
            GetComponentInChildren<Gun>().Shoot(1);
        }
	}
}
