/*
 * Runs a computer-controlled unit's turn from FixedUpdate while isActive is set. After 1.5 seconds
 * it aims at the nearest PlayerControl that is not an enemy. At 3 seconds it shoots through
 * TransControl with a random power between 0.8 and 1 and ends its own turn, and no aiming handle
 * is shown for it.
 */
using UnityEngine;

public class EnemiesControl : PlayerControl
{
    private float timer = 0;
    Transform target = null;
    private float time_limit = 3;

    // Use this for initialization
    void Start()
    {

    }

    void FixedUpdate()
    {
        if (!isActive)
        {
            return;
        }
        timer += Time.fixedDeltaTime;
        // From 1.5 seconds on, the search repeats each step until a target is found; after that
        // the aim is not recalculated.
        if (timer > 1.5f && !target)
        {
            foreach (PlayerControl i in FindObjectsOfType<PlayerControl>())
            {
                if (i is EnemiesControl)
                {
                    continue;
                }
                if (!target)
                {
                    target = i.transform;
                    continue;
                }
                if ((target.position - transform.position).sqrMagnitude > (i.transform.position - transform.position).sqrMagnitude)
                {
                    target = i.transform;
                }
            }
            if (target)
            {
                // The aim vector is the offset to the target with y mirrored, lowered by its
                // squared length over 100. A target 10 units to the right at the same height gives
                // (10,0,0) with squared length 100, so SetAngle receives (10,-1,0).
                Vector3 agl = -transform.position + target.position;
                agl.y = -agl.y;
                GetComponent<TransControl>().SetAngle(agl - Vector3.up * agl.sqrMagnitude / 100);
            }
        }
        if (timer > time_limit)
        {
            // Ending the turn clears the timer and target so the next SetActive starts fresh; the
            // projectile's collision then moves GAMELogic on.
            isActive = false;
            timer = 0;
            target = null;
            GetComponent<TransControl>().Shoot(Random.Range(0.8f, 1f));
        }
    }

    public override void SetActive()
    {
        isActive = true;
        target = null;
        foreach (PlayerControl i in FindObjectsOfType<PlayerControl>())
        {
            if (i.transform.GetInstanceID() != transform.GetInstanceID())
            {
                i.isActive = false;
            }
        }
        // AngryBatton.SetTarget ignores null, so this call leaves the handle as it is.
        AngryBatton.inst.SetTarget(null);
        timer = 0;
    }
}
