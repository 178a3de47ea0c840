/*
 * Plays the end-of-chapter sequence, then returns to chapter selection. Awake registers the static
 * instance and hides both this object and the player, so ChapterComplete has to be reached through
 * instance. ChapterComplete clears enemies and chains fades through tween callbacks, a coroutine
 * delay and Invoke. StartMovePlayer continues that chain and ChangeScene ends it.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class EndScene : MonoBehaviour
{
    public static EndScene instance;
    [SerializeField] SpriteRenderer gameBG;
    [SerializeField] SpriteRenderer home;
    [SerializeField] PuzzleKnob player;
    [SerializeField] TextMeshPro text;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
        player.gameObject.SetActive(false);
	}

    public void ChapterComplete()
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            Destroy(enemies[i]);
        }
        // Activated before the chain starts because StartCoroutine needs an active object.
        gameObject.SetActive(true);
        player.gameObject.SetActive(true);
        player.GetComponent<Medvedya.SpriteDeformerTools.SpriteDeformerAnimation>().meshRender.sortingLayerName = "EndScene";
        player.GetComponent<Medvedya.SpriteDeformerTools.SpriteDeformerAnimation>().meshRender.sortingOrder = 1;
        // The player starts fully transparent so its later fade-in shows. Timeline: background 1
        // s, wait 0.5 s, home 0.7 s, then 1 s until StartMovePlayer while the player fades in.
        player.Fade(0, 0);
        gameBG.DOFade(1, 1).OnComplete(() =>
        {
            StartCoroutine(Delay(0.5f, () =>
            {
                home.DOFade(1, 0.7f).OnComplete(() =>
                {
                    player.Fade(1, 1);
                    Invoke("StartMovePlayer", 1);
                });
            }));
        });
    }

    void StartMovePlayer()
    {
        text.GetComponent<MeshRenderer>().sortingLayerName = "EndScene";
        text.GetComponent<MeshRenderer>().sortingOrder = 1;
        text.DOFade(1, 1).OnComplete(()=> 
        {
            // Control is taken away before two scripted FakeMove steps 0.8 s apart, and the scene
            // loads 1 s after the second, about 6 s after ChapterComplete.
            player.canControl = false;
            player.FakeMove();
            StartCoroutine(Delay(0.8f, () =>
            {
                player.FakeMove();
                Invoke("ChangeScene", 1);
            }));
        });
    }

    void ChangeScene()
    {
        SceneMaster.instance.LoadScene("SelectChapter");
    }

    IEnumerator Delay(float delay, Action OnComplete)
    {
        yield return new WaitForSeconds(delay);
        OnComplete();
    }
}
