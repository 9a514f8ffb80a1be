/*
 * Keeps a single SoundManager alive across scene loads. Awake keeps the first instance and
 * destroys later duplicates, and Instance falls back to a scene search if none is registered yet.
 * The Play methods forward to AudioSources on soundSFX.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

    [SerializeField]
    public SoundSFX soundSFX;
    private static SoundManager _instance = null;
	// Use this for initialization
	void Start () {
		
	}

    public static SoundManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // Finds an instance even when this Instance is read before any Awake has run.
                _instance = FindObjectOfType(typeof(SoundManager)) as SoundManager;
            }
            return _instance;
        }
    }

    void Awake()
    {

        if (_instance == null)
        {
            _instance = this;
        }
        else if (_instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
    }

    public void PlayExplisionSFX()
    {
        soundSFX.explo_effect.Play();
    }

    public void PlayMissileSFX()
    {

        soundSFX.missile.Play();
    }
    public void PlayResultSFX()
    {

        soundSFX.result.Play();
    }
    public void PlayDeadSFX()
    {
        soundSFX.snd_destroyed.Play();
    }
}
