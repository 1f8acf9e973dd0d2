using UnityEngine;

/// <summary>
/// The global sound level that SetAudioVol applies to sounds.
/// </summary>
public class MSound : MonoBehaviour {

    public static float volume = 1;
}
