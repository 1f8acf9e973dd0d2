/*
 * Rotates this object by volue degrees about axis each frame, measured from the local rotation
 * captured in Start, so angles never accumulate.
 */
using UnityEngine;

public class BodyControl : MonoBehaviour {
	
	public Vector3 axis = new Vector3(1f,0f,0f);
	private Quaternion def;
	private Transform root_;
	public float volue = 0.0f;
	

	void Start () {
		print(transform.up);
		def=transform.localRotation;
		
		
		root_ = transform.root;
	 }
	
	// Update is called once per frame
	void Update () {
		transform.localRotation = def*Quaternion.AngleAxis(volue,axis);
		
	
	
	}
	
	
}
