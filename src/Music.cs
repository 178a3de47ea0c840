/*
 * Plays background music on two looping AudioSources and crossfades between them. Start plays a
 * random clip on player1 at highVolume and schedules ChangeMusic every 60 s. Each change starts a
 * new clip on the idle source at lowVolume and fades it up, while the playing source fades down
 * over 15 s and then stops.
 */
using DG.Tweening;
using UnityEngine;

public class Music : MonoBehaviour
{
    public static Music instance;
    [SerializeField] AudioClip[] musicClips;
    [SerializeField] float lowVolume;
    [SerializeField] float highVolume;
    AudioSource player1;
    AudioSource player2;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        InitPlayers();
        Play();
        Invoke("ChangeMusic", 60);
    }

    void InitPlayers()
    {
        player1 = gameObject.AddComponent<AudioSource>();
        player2 = gameObject.AddComponent<AudioSource>();
        player1.loop = true;
        player2.loop = true;
    }

    void Play()
    {
        player1.volume = highVolume;
        player1.clip = RandomClip();
        player1.Play();
    }

    /// <summary>
    /// If neither source is playing, no crossfade happens, but the next change is still scheduled.
    /// </summary>
    void ChangeMusic()
    {
        if (player1.isPlaying)
        {
            player2.clip = RandomClip();
            player2.volume = lowVolume;
            player2.Play();
            player1.DOFade(lowVolume, 15).OnComplete(() =>
            {
                player1.Stop();
            });
            player2.DOFade(highVolume, 15);
        }
        else if (player2.isPlaying)
        {
            player1.clip = RandomClip();
            player1.volume = lowVolume;
            player1.Play();
            player2.DOFade(lowVolume, 15).OnComplete(() =>
            {
                player2.Stop();
            });
            player1.DOFade(highVolume, 15);
        }
        Invoke("ChangeMusic", 60);
    }

    /// <summary>
    /// Rerolls while the pick matches a clip that is currently playing, so a change never restarts
    /// the same track.
    /// </summary>
    AudioClip RandomClip()
    {
        AudioClip c1 = musicClips[Random.Range(0, musicClips.Length)];
        while (true)
        {
            if (c1 == player1.clip && player1.isPlaying || c1 == player2.clip && player2.isPlaying)
            {
                c1 = musicClips[Random.Range(0, musicClips.Length)];
            }
            else
            {
                break;
            }
        }
        return c1;
    }

    void SetVolume()
    {
        // Snaps a volume within 0.01 of 0.1 to exactly 0.1.
        if (player1.volume > 0.09f && player1.volume < 0.11f)
        {
            player1.volume = 0.1f;
        }
        if (player2.volume > 0.09f && player2.volume < 0.11f)
        {
            player2.volume = 0.1f;
        }
    }
}
