/*
 * Holds the scene's AudioSources. Start publishes the instance as me, so SoundSFX.me stays null
 * until this Start runs; PlayerMove's EMP sound uses it.
 */
using UnityEngine;

public class SoundSFX : MonoBehaviour {

    [SerializeField]
    public AudioSource snd_bgm_1;
    public AudioSource snd_bgm_2;
    public AudioSource snd_boom;

    public AudioSource title;
    public AudioSource stage;
    public AudioSource explo_effect;
    public AudioSource missile;
    public AudioSource result;
    public AudioSource title_start;
    public AudioSource snd_destroyed;
    public AudioSource snd_emp;

    public static SoundSFX me;
    // Use this for initialization
    public void Start ()
    {
        me = this;
	}
	

}
