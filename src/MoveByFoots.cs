/*
 * Moves a body by its feet. A foot that touches ground on two steps in a row counts as planted,
 * and the body is shifted opposite to that foot's motion so the foot does not slide. foots must be
 * assigned before Start, which sizes the state arrays from it.
 */
using UnityEngine;

public class MoveByFoots : MonoBehaviour {

	// Use this for initialization
	void Start () {
        on_ground = new bool[foots.Length];
        prev_on_ground = new bool[foots.Length];
        prev_pos = new Vector3[foots.Length];
        for (int i = 0; i < foots.Length; i++)
        {
            prev_pos[i] = foots[i].position;
        }
        for (int i = 0; i < foots.Length; i++)
        {
            on_ground[i] = false;
        }
	}
	public Transform[] foots;
	
    private bool[] on_ground;
    private bool[] prev_on_ground;
    private Vector3[] prev_pos;
    private float contact_dist = 0.08f;
	void FixedUpdate () {
        for (int i = 0; i < foots.Length; i++)
        {
            // A foot counts as grounded when a 0.08-unit ray along the body's down direction hits
            // any collider.
            if (Physics.Raycast(foots[i].position, -transform.up, contact_dist))
            {
                on_ground[i] = true;
            }
            else
            {
                on_ground[i] = false;
            }
        }
	    Vector3 speed = Vector3.zero;
        for (int i = 0; i < foots.Length;i++ )
        {
            // Only the largest planted-foot displacement is applied. If foot 0 moved 0.02 and foot
            // 1 moved 0.05, the body moves back 0.05 against foot 1's motion.
            if (on_ground[i] && prev_on_ground[i])
            {
                if ((foots[i].position - prev_pos[i]).sqrMagnitude > speed.sqrMagnitude)
                {
                    speed = foots[i].position - prev_pos[i];
                }
            }
        }
        transform.position -= speed;
        // Positions and grounding are sampled again after the body has moved, so the next step
        // measures only new foot motion.
        for (int i = 0; i < foots.Length; i++)
        {
            prev_pos[i] = foots[i].position;
        }

        for (int i = 0; i < foots.Length; i++)
        {
            if (Physics.Raycast(foots[i].position, -transform.up, contact_dist))
            {
                prev_on_ground[i] = true;
            }
            else
            {
                prev_on_ground[i] = false;
            }
        }
	}
}
