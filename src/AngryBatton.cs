/*
 * Drives an on-screen aiming handle for the active unit. The handle sits over the target's screen
 * position, is dragged within a circle while pressed, and on release tells the target's
 * TransControl to shoot. PlayerControl.SetActive hands it a target, and OnBtnDown updates the aim
 * on each call. OnBtnUp fires and clears the target, after which Update hides the object.
 */
using UnityEngine;

public class AngryBatton : MonoBehaviour {

    public static AngryBatton inst;
    private Transform target;
    private Vector3 target_pos;
    public Vector3 volue;
    private bool pressed=false;
    /// <summary>
    /// Start replaces this with half the screen height, for example 540 pixels on a screen 1080
    /// pixels high.
    /// </summary>
    private float radius = 300f;

	// Use this for initialization
	void Start () {
        inst = this;
        radius = Screen.height / 2;
        // Hidden until SetTarget activates it. Because inst is assigned first, other scripts can
        // still reach the inactive object.
        this.gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
        if (target == null)
        {
            pressed = false;
            this.gameObject.SetActive(false);
            return;
        }
        target_pos = Camera.main.WorldToScreenPoint(target.position);
        target_pos.z = 0;

        // While pressed, the handle stays where the pointer put it instead of tracking the target.
        if (pressed)
        {
            return;
        }
        target_pos = Camera.main.WorldToScreenPoint(target.position);
        target_pos.z = 0;
        GetComponent<RectTransform>().position = target_pos;
	}

    public void SetTarget(Transform t)
    {
        // A null target returns early and leaves the current target and visibility unchanged.
        if (!t)
        {
            return;
        }
        this.gameObject.SetActive(true);
        target = t;
        target_pos = Camera.main.WorldToScreenPoint(target.position);
        target_pos.z = 0;
        GetComponent<RectTransform>().position = target_pos;
    }

    public void OnBtnDown()
    {
        Vector3 mouse_pos = Input.mousePosition;
        float l = (mouse_pos - target_pos).magnitude;
        // Clamps the pointer to the circle. With radius 540, a pointer 1080 pixels right of the
        // target is pulled back to 540 pixels and volue becomes (1,0,0); a pointer 270 pixels
        // right gives (0.5,0,0).
        if (l>radius)
        {
            mouse_pos = target_pos + (mouse_pos - target_pos).normalized * radius;
        }
        GetComponent<RectTransform>().position = mouse_pos;

        volue = (mouse_pos - target_pos) / radius;

        target.GetComponent<TransControl>().SetAngle(volue);
        pressed = true;
    }

    public void OnBtnUp()
    {
        // Shot power is the drag length as a fraction of the radius, from 0 to 1.
        target.GetComponent<TransControl>().Shoot(volue.magnitude);
        GetComponent<RectTransform>().position = target_pos;
        volue = Vector3.zero;
        pressed = false;
        target = null;
    }
}
