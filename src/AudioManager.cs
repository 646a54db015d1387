/*
 * Plays looping background music on one AudioSource and short sound effects on a second one,
 * picked by an integer cast to SoundType. The object is kept across scene loads.
 */
using UnityEngine;

public enum SoundType
{
    background,
    landing,
    powerUpCollide,
    obstacleCollide,
    move
}
public class AudioManager : MonoBehaviour
{
    [Header("Audio Source")]
    [SerializeField] AudioSource musicSource;
    [SerializeField] AudioSource SFXSource;

    [Header("Audio Clip")]
    public AudioClip background;
    public AudioClip landing;
    public AudioClip powerUpCollide;
    public AudioClip obstacleCollide;
    public AudioClip move;

    public float u;




    private void Start()
    {
        DontDestroyOnLoad(this);
        musicSource.clip = background;
        musicSource.Play();
    }

    /// <summary>
    /// Callers cast a SoundType to int; a value outside 0 to 4 matches no case and plays nothing.
    /// </summary>
    public void PlaySFX(int type)
    {
        switch ((SoundType)type)
        {
            case SoundType.background: SFXSource.PlayOneShot(background); break;
            case SoundType.landing: SFXSource.PlayOneShot(landing); break;
            case SoundType.powerUpCollide: SFXSource.PlayOneShot(powerUpCollide); break;
            case SoundType.obstacleCollide: SFXSource.PlayOneShot(obstacleCollide); break;
            case SoundType.move: SFXSource.PlayOneShot(move); break;
            default: break;
        }
    }
}
