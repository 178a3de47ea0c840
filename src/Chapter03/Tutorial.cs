/*
 * Blinks this chapter's hint texts on the first puzzle only and removes them on the first click or
 * touch; at any other stored index the object destroys itself in Awake.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Chapter03
{
    public class Tutorial : MonoBehaviour
    {
        [SerializeField] private TextMeshPro[] textMesh;

        void Awake()
        {
            if (PlayerPrefs.GetInt(K.PuzzleIndex, 0) > 0)
            {
                Destroy(gameObject);
            }
        }

        // Start is called before the first frame update
        void Start()
        {
            Invoke("StartBlinking", 1f);
        }

        // Update is called once per frame
        void Update()
        {
            if (Input.GetMouseButtonDown(0) || Input.touchCount > 0)
            {
                Destroy(gameObject);
            }
        }

        /// <summary>
        /// Cycle: fade out over 0.4 seconds, fade in over 1 second starting 0.5 seconds later, then
        /// hold until StartBlinking runs again 2 seconds after that.
        /// </summary>
        private void StartBlinking()
        {
            for (int i = 0; i < textMesh.Length; i++)
            {
                textMesh[i].DOFade(0f, 0.4f);
            }
            Invoke("FadeOut", 0.5f);
        }

        private void FadeOut()
        {
            for (int i = 0; i < textMesh.Length; i++)
            {
                textMesh[i].DOFade(1f, 1f);
            }
            Invoke("StartBlinking", 2f);
        }
    }
}
