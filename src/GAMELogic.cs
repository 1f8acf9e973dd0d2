/*
 * Runs the turn order over every TransControl unit found at start. NextTrans, called by
 * projectiles and the camera, waits three seconds before NextTransFoInv runs. That method checks
 * for a loss or win through GameMenu, points the camera at the next surviving unit in list order
 * and activates it if it has a PlayerControl. Destroyed units stay in the list and are skipped.
 */
using UnityEngine;
using System.Collections.Generic;

public class GAMELogic : MonoBehaviour {

    public static GAMELogic inst;
    private bool wait_next = false;
    private int trans_index = 0;
    /// <summary>
    /// Filled once in Start, so units created later never get a turn.
    /// </summary>
    private List<Transform> my_transes = new List<Transform>();

	// Use this for initialization
	void Start () {
        inst = this;
        foreach (TransControl i in FindObjectsOfType<TransControl>())
        {
            my_transes.Add(i.transform);
        }
        NextTrans();
	}
	
    public void NextTrans()
    {
        // Calls made during the 3-second wait are dropped, so several NextTrans calls produce one
        // turn change.
        if (wait_next)
        {
            return;
        }
        wait_next = true;
        Invoke("NextTransFoInv", 3);
    }

    void NextTransFoInv()
    {
        wait_next = false;
        int counter = 0;
        int enemies_count = 0;
        int teammate_count = 0;
        foreach (Transform i in my_transes)
        {
            // A destroyed Unity object tests false, so dead units are not counted.
            if (i)
            {
                if (i.GetComponent<EnemiesControl>())
                {
                    enemies_count++;
                }
                else
                {
                    if (i.GetComponent<PlayerControl>())
                    {
                        teammate_count++;
                    }
                }
            }
        }

        if (teammate_count==0)
        {
            GameMenu.Instance.OnEnd(false);
        }
        if (enemies_count == 0)
        {
            // The score is 1000 per surviving teammate; two survivors give 2000.
            GameMenu.Instance.OnEnd(teammate_count * 1000, teammate_count);
			GameObject.Find("Success 1").GetComponent<AudioSource>().Play();
		}

        // Skips destroyed entries round-robin and gives up after more than Count tries. With 3
        // units, index 1 destroyed and trans_index 1, it moves to 2, activates that unit, then
        // wraps trans_index to 0.
        while (!my_transes[trans_index])
        {
            counter++;
            trans_index++;
            if (trans_index>=my_transes.Count)
            {
                trans_index = 0;
            }
            if (counter>my_transes.Count)
            {
                return;
            }
        }
        FindObjectOfType<CameraFolTarget>().SetTarget(my_transes[trans_index]);
        if (my_transes[trans_index].GetComponent<PlayerControl>())
        {
            my_transes[trans_index].GetComponent<PlayerControl>().SetActive();
        }
        print("id="+ trans_index);
        trans_index++;
        if (trans_index>=my_transes.Count)
        {
            trans_index = 0;
        }
    }
}
