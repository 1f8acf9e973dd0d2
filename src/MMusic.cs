using UnityEngine;

/// <summary>
/// The global music level that SetAudioVol applies to music.
/// </summary>
public class MMusic : MonoBehaviour {

    public static float volume = 1;
}
