/*
 * Shows the frame rate in a TextMeshPro UI label every frame, computed as one over the last
 * frame's duration: a 0.02 s frame gives "50 FPS".
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class FPS : MonoBehaviour
{
    TextMeshProUGUI text;
    void Start()
    {
        text = GetComponent<TextMeshProUGUI>();
    }

    void Update()
    {
        text.text = (1f / Time.deltaTime).ToString("#") + " FPS";
    }
}
