/*
 * Switches the Chapter03 puzzle view when this object is clicked, and plays a pulse on its first
 * child's sprite as feedback.
 */
using DG.Tweening;
using UnityEngine;

public class ButtonSwitcher : MonoBehaviour
{
    private bool canClick;

    void Awake()
    {
        canClick = true;
    }

    private void OnMouseDown()
    {
        // canClick stays false for the 0.5 second pulse, so clicks during it neither switch the
        // view again nor restart the tween.
        if (canClick)
        {
            canClick = false;
            Chapter03.GameManager.instance.SwitchView();
            Vector3 originalScale = transform.GetChild(0).localScale;
            transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = true;
            transform.GetChild(0).DOScale(originalScale * 1.5f, 0.5f);
            transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(0, 0.5f).OnComplete(() =>
            {
                transform.GetChild(0).GetComponent<SpriteRenderer>().DOFade(1, 0);
                transform.GetChild(0).localScale = originalScale;
                transform.GetChild(0).GetComponent<SpriteRenderer>().enabled = false;
                canClick = true;
            });
        }
    }
}
