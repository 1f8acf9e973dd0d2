/*
 * Scales this AudioSource by a global volume. The volume at Awake is the baseline, multiplied
 * every frame by MMusic.volume or MSound.volume, so 0.8 × 0.5 gives 0.4.
 */
using UnityEngine;

public class SetAudioVol : MonoBehaviour 
{	void Awake () {
        def_vol = audio.volume;
        if (audio)
        {
            audio.volume = def_vol * (isMusic ? MMusic.volume : MSound.volume);
        }
	}
	
    void Update()
    {
        audio.volume = def_vol * (isMusic ? MMusic.volume : MSound.volume);
    }
    private float def_vol = 0;
    public bool  isMusic = true;
}
