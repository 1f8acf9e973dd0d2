using UnityEngine;

/// <summary>
/// One persistent instance across scenes, like AdsManager. pause follows the app's pause.
/// </summary>
public class MApplication : MonoBehaviour {

    public static MApplication instance;
    public bool pause;

	void Awake () {
        if (instance == null)
        {
            DontDestroyOnLoad(gameObject);
            instance = this;
        }
        else
        {
            Destroy(this);
        }
	}

    void OnApplicationPause(bool pauseStatus)
    {
        pause = pauseStatus;
    }
}
