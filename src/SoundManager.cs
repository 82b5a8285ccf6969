/*
 * Plays one of six clips through the AudioSource on its own object, taken in Awake. PlayOneShot
 * lets a new clip overlap one already playing instead of cutting it off. The clips are public
 * fields set from outside.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour
{
    public AudioClip ClickSound;
    public AudioClip EnterCarSound;
    public AudioClip MissionFinishSound;
    public AudioClip EarnedMoneySound;
    public AudioClip BuyItemSound;
    public AudioClip LevelUpSound;

    AudioSource Source;

    private void Awake()
    {
        Source = GetComponent<AudioSource>();
    }

    public void PlayClick()
    {
        Source.PlayOneShot(ClickSound);
    }

    public void PlayEnterCar()
    {
        Source.PlayOneShot(EnterCarSound);
    }

    public void PlayMissionFinish()
    {
        Source.PlayOneShot(MissionFinishSound);
    }

    public void PlayEarnedMoney()
    {
        Source.PlayOneShot(EarnedMoneySound);
    }

    public void PlayBuyItem()
    {
        Source.PlayOneShot(BuyItemSound);
    }

    public void PlayLevelUp()
    {
        Source.PlayOneShot(LevelUpSound);
    }
}
