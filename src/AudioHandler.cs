/*
 * Keeps one set of AudioSources alive across scene loads and picks sounds each frame from the
 * loaded scene's name. The main menu gets the background music. Any scene whose name contains
 * "Game" stops that music, starts the battle and ambient sounds once, then plays a random battle
 * sound on a repeating timer. PlayUnitSelectSound is called from outside when a card is selected.
 */
using System.Collections.Generic;
using UnityEngine;

public class AudioHandler : MonoBehaviour
{
    public static AudioHandler instance;

    [Header("globalaudio")]
    public AudioSource ButtonSound;
    public AudioSource BackgroundSound;

    [Header("Game Audio")]

    public AudioSource BattleStartSound;
    public AudioSource BaseAmbientSound;
    public List<AudioSource> RandomBattleSounds;
    public List<AudioSource> AudioUnitBattleSounds;

    public List<AudioSource> AudioResultUnitsSpecial;
    public List<AudioSource> AudioResultFinal;

    

    public bool StartGameSound;
    public bool playRandomSounds;

    public float TimerRandomAmbientAudio;
    /// <summary>
    /// Holds the Inspector value of TimerRandomAmbientAudio, taken in Awake before any countdown,
    /// so each cycle restarts at the full length.
    /// </summary>
    float initialTimer;

    public List<AudioSource> AudioUnitSelected;
    public AudioSource StartBattleSound;
    public AudioSource OpponentSelectedAudio;

    void Awake()
    {
        initialTimer = TimerRandomAmbientAudio;
        // A later copy that finds another instance already set destroys its own GameObject, so
        // only the first one keeps playing.
        DontDestroyOnLoad(this.gameObject);

        if (instance == null)
            instance = this;
        else if (instance != this)
            Destroy(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
        if (Application.loadedLevelName == "MainMenu")
        {
            BattleStartSound.Stop();
            StopGameSound();
            if (!instance.BackgroundSound.isPlaying)
            {
                BackgroundSound.Play();
            }
        }
        else if (Application.loadedLevelName.Contains("Game"))
        {
            BackgroundSound.Stop();
            // StartGameSound latches so the start and ambient clips begin once rather than every
            // frame; the block runs again only after StartGameSound is set back to false.
            if (!StartGameSound)
            {
                BattleStartSound.Play();
                BaseAmbientSound.Play();
                StartGameSound = true;
                playRandomSounds = true;

            }
            if (playRandomSounds)
            {
                PlayGameSoundOnLoop();
            }


        }

    }



    private void PlayGameSoundOnLoop()
    {
        // Counts down by frame time. With initialTimer at 10, about 600 frames at 60 fps bring it
        // to zero or below, the timer resets to 10 and one random battle sound plays.
        TimerRandomAmbientAudio -= Time.deltaTime;
        if (TimerRandomAmbientAudio <= 0f)
        {
            TimerRandomAmbientAudio = initialTimer;          
            // The int overload of Random.Range excludes its upper bound, so any index from 0 to
            // Count-1 can be picked; an empty list throws here.
            RandomBattleSounds[Random.Range(0, RandomBattleSounds.Count)].Play();
        }     
    }

    private void StopGameSound()
    {
        BaseAmbientSound.Stop();

    }

    public void PlayUnitSelectSound(CardV2 c)
    {
        if (c.PlayerOwner == GameHandlerV2.Instance.CurrentTurn)
        {
            if (GameHandlerV2.Instance.TypeGame == TypeOfGame.PvE)
            {
                int i;
                if (c.UnitRank == UnitRankInnumbers.MINER)
                {
                    // Random.Range(1, 5) yields 1 to 4, so a miner plays its own clip at index 1
                    // one time in four and the generic clip at index 0 otherwise; spy and marshal
                    // use indexes 2 and 3 the same way.
                    i = Random.Range(1, 5);
                    if (i == 1)
                    {
                        AudioUnitSelected[1].Play();
                    }
                    else
                    {
                        AudioUnitSelected[0].Play();
                    }
                }
                else if(c.UnitRank == UnitRankInnumbers.SPY){
                    i = Random.Range(1, 5);
                    if (i == 1)
                    {
                        AudioUnitSelected[2].Play();
                    }
                    else
                    {
                        AudioUnitSelected[0].Play();
                    }

                }
                else if(c.UnitRank == UnitRankInnumbers.MARSHAL){
                    i = Random.Range(1, 5);
                    if (i == 1)
                    {
                        AudioUnitSelected[3].Play();
                    }
                    else
                    {
                        AudioUnitSelected[0].Play();
                    }

                }
                else
                {
                    AudioUnitSelected[0].Play();
                }

            }
            else
            {
                AudioUnitSelected[0].Play();
            }

        }
        else
        {
            OpponentSelectedAudio.Play();
        }
    }

}
