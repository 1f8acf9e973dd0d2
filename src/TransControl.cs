/*
 * Drives a unit that keeps a screen-space health bar above itself, aims a child BodyControl from a
 * direction, and fires a child Gun. Shoot only stores power and sets a flag, so the next
 * FixedUpdate fires once and then clears it. Damage lowers life, and at zero or below it spawns
 * trup if set, then destroys the bar and the object.
 */
using UnityEngine;
using UnityEngine.UI;


public class TransControl : MonoBehaviour {
	
	private Quaternion def_ang;
	public Transform trup;
	public float life=100;
	private float max_life = 100;
	private bool shoot;
	private float power;
	private Vector3 target_pos;
	private Image l_img;
	
	// Use this for initialization
	void Start () {
		max_life = life;
		Canvas c = FindObjectOfType<Canvas>();
		GameObject go = new GameObject();
		go.transform.SetParent(c.transform);
		l_img = go.AddComponent<Image>();
		l_img.color = new Color(0,1,0,0.5f);
		l_img.rectTransform.localScale = new Vector3(1,0.1f,1);
		
		shoot = false;
		def_ang = transform.rotation;
	}
	void FixedUpdate ()
	{
		GetComponent<Animator>().speed = Mathf.Abs(rigidbody.velocity.x/2);
		if (shoot)
		{
			transform.GetComponentInChildren<Gun>().Shoot(power);
			shoot = false;
		}
	}
	// Update is called once per frame
	void Update () {
		target_pos = Camera.main.WorldToScreenPoint(transform.position+Vector3.up*4);
		target_pos.z = 0;
		l_img.rectTransform.position = target_pos;
		// The bar width follows the life fraction, so 50 of 100 life gives half width.
		l_img.rectTransform.localScale = new Vector3(life/max_life,0.1f,1);
	}
	public void SetAngle(float vol)
	{
		transform.GetComponentInChildren<BodyControl>().volue = vol;
	}
	public void SetAngle(Vector3 vol)
	{
		vol.Normalize();
		print(vol);
		float ang = 0;
		if (vol.x<0)
		{
			transform.rotation = def_ang;
			
		}
		else
		{
			transform.rotation = def_ang*Quaternion.AngleAxis(180,Vector3.up);
		}
		// Offsetting the angle from up by 90 maps straight up to 90, sideways to 0 and straight
		// down to -90.
		ang = -Vector3.Angle(vol,Vector3.up)+90;
		
		SetAngle(ang);
	}
	public void Shoot(float power_)
	{
		shoot = true;
		power = power_;
	}
	public float Damage(float vol)
	{
		life = life - vol;
		if (life<=0)//Dead !
		{
			if (trup)
			{
				Instantiate(trup,transform.position,transform.rotation);
			}
			// The bar is parented to the Canvas, not to this object, so destroying the object
			// alone would leave it behind.
			Destroy(l_img.gameObject);
			Destroy(gameObject);
			
		}
		return life;
	}
}
