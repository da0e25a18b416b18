using UnityEngine;

public class SoundController : MonoBehaviour
{
    public enum SingleType { MENU_CLICK, GAMEOVER }

    public static SoundController instance;
    public AudioSource source;
    public AudioClip menu_click;
    public AudioClip gameover;

    void Awake()
    {
        instance = this;
    }

    public static SoundController GetInstance()
    {
        return instance;
    }

    public void PlaySingle(SingleType _type)
    {
        // Any type but MENU_CLICK plays the gameover clip.
        source.PlayOneShot(_type == SingleType.MENU_CLICK ? menu_click : gameover);
    }
}
