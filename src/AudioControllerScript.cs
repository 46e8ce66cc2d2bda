/*
 * Plays the game's sound effects through one controller that other scripts reach via the static
 * Instance property. Short effects go through the AudioSource on this GameObject with PlayOneShot,
 * each at its own fixed volume scale, so several effects can overlap. The heartbeat uses the
 * separate source2, so it can be paused, resumed and stopped on its own. MuteSource silences both
 * sources together. The one-shot methods need Start to have run first, because that is where the
 * AudioSource is fetched.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AudioControllerScript : MonoBehaviour
{

    /// <summary>
    /// Assigned in Awake, which runs before any Start, so other scripts can use Instance from their
    /// own Start methods; with several instances, the last one to wake wins.
    /// </summary>
    private static AudioControllerScript _instance;

    public AudioClip smallApplauz;
    public AudioClip bigApplauz;
    public AudioClip wrongAnswer;
    public AudioClip[] removing;
    public AudioClip hintSound;
    public AudioClip lockLetter;
    public AudioClip[] rockMoving;
    public AudioClip[] rockFalling;
    public AudioClip heartBeat;
    public AudioClip endGameParticle;
    public AudioClip rocksFallDown;
    public AudioClip particleExplosion;
    public AudioClip gameOver;
    public AudioClip starSound;
    public AudioClip starMoving;
    public AudioClip nextSound;
    public AudioClip hintMoving;
    public AudioClip useHint1;
    public AudioClip useHint2;
    public AudioClip useHint3;
    public AudioClip menuPositive;
    public AudioClip levelUnlocked;
    public AudioClip levelLocked;
    public AudioSource source2; //heart sound
    /// <summary>
    /// Fetched in Start from this GameObject and null until then.
    /// </summary>
    private AudioSource source;

    public static AudioControllerScript Instance { get { return _instance; } }

    private void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {
        source = GetComponent<AudioSource>();
    }

    public void PlayHintMoving()
    {
        source.PlayOneShot(hintMoving, 0.5f);
    }

    public void PlayStarMoving()
    {
        source.PlayOneShot(starMoving, 0.3f);
    }

    public void PlayNextButton()
    {
        source.PlayOneShot(nextSound, 0.5f);
    }

    public void PlayStarSound()
    {
        source.PlayOneShot(starSound, 0.3f);
    }

    public void PlayGameOver()
    {
        StartCoroutine(PlayGameOverCoroutine());
    }

    /// <summary>
    /// The 0.8 second wait uses scaled time, and the clip never plays if this GameObject is
    /// deactivated or destroyed during the wait.
    /// </summary>
    IEnumerator PlayGameOverCoroutine()
    {
        yield return new WaitForSeconds(0.8f);
        source.PlayOneShot(gameOver, 1.0f);
    }

    public void PlayParticleSound()
    {
        source.PlayOneShot(particleExplosion, 0.6f);
    }

    public void PlaySmallApplauz()
    {
        source.PlayOneShot(smallApplauz, 0.3f);
    }

    public void PlayBigApplauz()
    {
        source.PlayOneShot(bigApplauz, 0.5f);
    }

    public void PlayLockedSound()
    {
        source.PlayOneShot(lockLetter, 0.7f);
    }

    public void PlayWrongAnswer()
    {
        source.PlayOneShot(wrongAnswer, 0.7f);
    }

    public void PlayRemoving()
    {
        // Random.Range with integer bounds excludes the upper bound, so the index is 0, 1 or 2:
        // the array needs at least three clips, and clips after the third are never chosen.
        source.PlayOneShot(removing[Random.Range(0, 3)], 0.6f);
    }

    public void PlayHint()
    {
        source.PlayOneShot(hintSound, 0.7f);
    }

    public void PlayRock()
    {
        // Same index range as PlayRemoving, so rockMoving needs at least three clips.
        source.PlayOneShot(rockMoving[Random.Range(0, 3)], 0.6f);
    }

    public void PlayRockFall()
    {
        // Same index range as PlayRemoving, so rockFalling needs at least three clips.
        source.PlayOneShot(rockFalling[Random.Range(0, 3)], 0.6f);
    }

    public void PlayHeart()
    {
        // Calling Play on source2 starts the clip from the beginning, so a repeated call restarts
        // the heartbeat.
        source2.clip = heartBeat;
        source2.Play();
    }

    public void PauseHeart()
    {
        source2.Pause();
    }

    public void UnpauseHeart()
    {
        source2.UnPause();
    }

    public void StopHeart()
    {
        source2.Stop();
    }

    public void PlayEndParticle()
    {
        source.PlayOneShot(endGameParticle, 0.5f);
    }

    public void PlayRocksFallDown()
    {
        source.PlayOneShot(rocksFallDown, 0.7f);
    }

    public void PlayUseHint1Sound()
    {
        source.PlayOneShot(useHint1, 0.5f);
    }

    public void PlayUseHint2Sound()
    {
        source.PlayOneShot(useHint2, 0.5f);
    }

    public void PlayUseHint3Sound()
    {
        source.PlayOneShot(useHint3, 0.5f);
    }

    public void MuteSource(bool mute)
    {
        // Muting leaves both sources playing silently, so the heartbeat keeps its position and is
        // heard again when unmuted.
        source.mute = mute;
        source2.mute = mute;
    }

    public void PlayMenuPositive()
    {
        source.PlayOneShot(menuPositive, 0.7f);
    }

    public void PlayLevelLocked()
    {
        source.PlayOneShot(levelLocked, 0.7f);
    }

    public void PlayLevelUnlocked()
    {
        source.PlayOneShot(levelUnlocked, 0.6f);
    }
}
