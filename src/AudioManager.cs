/*
 * Plays three inspector-set clips through the AudioSource on the same object, for callers that
 * reach it by the static instance Awake sets. Awake must have run before any play call, since that
 * is when the source is fetched.
 */
using UnityEngine;

/// <summary>
/// Plays the game's sound effects on the AudioSource beside it.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public static AudioManager instance;

    public AudioClip buttonClick;
    public AudioClip coinAdd;
    public AudioClip coinPay;

    private AudioSource audioSource;

    void Awake()
    {
        instance = this;
        audioSource = GetComponent<AudioSource>();
    }

    public void ButtonClickAudio()
    {
        audioSource.PlayOneShot(buttonClick);
    }

    public void CoinAddAudio()
    {
        audioSource.PlayOneShot(coinAdd);
    }

    public void CoinPayAudio()
    {
        audioSource.PlayOneShot(coinPay);
    }
}
