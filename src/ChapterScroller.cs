/*
 * Scrolls a vertical stack of chapter panels by drag and snaps one panel to the centre with
 * DOTween. Each child of this object is wrapped in a ListItem that remembers its y at press time.
 * Update tracks press, drag and release; Scroll moves items relative to their remembered
 * positions; TweenSnap moves currentChapter forward or back on release. While a snap runs,
 * isSnapping blocks all input until the centred panel's tween completes. SelectChapter lays out
 * the items instantly around a chosen index.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Pairs a panel with the y it had at the last snapshot; Scroll offsets from that value, so the
/// snapshot must be refreshed at each press.
/// </summary>
class ListItem
{
    public RectTransform rectTransform;
    public float initialRectPosition;

    public ListItem(RectTransform _rectTransform)
    {
        rectTransform = _rectTransform;
        initialRectPosition = rectTransform.localPosition.y;
    }

    public string name
    {
        get
        {
            return rectTransform.name;
        }
    }

    public int index
    {
        get
        {
            // int.Parse throws if the object's name is not a whole number.
            return int.Parse(name);
        }
    }

    public void SetInitialPosition()
    {
        initialRectPosition = rectTransform.localPosition.y;
    }
}
public class ChapterScroller : MonoBehaviour
{
    List<ListItem> chapters = new List<ListItem>();

    /// <summary>
    /// Horizontal local position captured in Awake; Scroll writes it as every item's x, so only y
    /// changes during a drag.
    /// </summary>
    float x;

    int currentChapter;

    [Header("Scroll Parameters")]
    bool isSnapping;
    bool isPressed;

    float initialMousePosition;
    float mousueDisplacement;

    void Awake()
    {
        x = transform.localPosition.x;

        for (int i = 0; i < this.transform.childCount; i++)
        {
            chapters.Add(new ListItem(transform.GetChild(i).GetComponent<RectTransform>()));
        }
    }

    void Update()
    {
        if (isSnapping)
        {
            return;
        }

        // && binds tighter than ||, so this reads as a first-touch begin or a left mouse press.
        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began || Input.GetMouseButtonDown(0))
        {
            isPressed = true;

            initialMousePosition = Input.mousePosition.y;

            // Snapshots every item's y so the drag offsets from where the items stand now, not
            // from an earlier layout.
            for (int i = 0; i < chapters.Count; i++)
            {
                chapters[i].SetInitialPosition();
            }
        }

        if (!isPressed)
        {
            return;
        }

        if (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetMouseButtonUp(0))
        {
            isPressed = false;

            // The sign of the final displacement picks the snap direction; zero leaves the items
            // where the drag put them.
            mousueDisplacement = Input.mousePosition.y - initialMousePosition;
            TweenSnap();
        }

        if (isPressed)
        {
            Scroll();
        }
    }

    void Scroll()
    {
        mousueDisplacement = Input.mousePosition.y - initialMousePosition;

        // Stops following a downward drag once the first item is at or below centre, and an upward
        // drag once the last item is at or above it.
        if (mousueDisplacement < 0 && chapters[0].rectTransform.localPosition.y <= 0)
        {
            return;
        }

        if (mousueDisplacement > 0 && chapters[chapters.Count - 1].rectTransform.localPosition.y >= 0)
        {
            return;
        }



        // Items move at different rates: dragging up 100 units moves the current panel 50 and the
        // rest 100, and dragging down 100 moves the previous panel 100 and the rest 200.
        if (mousueDisplacement > 0)
        {
            for (int i = 0; i < chapters.Count; i++)
            {
                if (i == currentChapter)
                {
                    chapters[i].rectTransform.localPosition = new Vector2(x, chapters[i].initialRectPosition + mousueDisplacement / 2f);
                }
                else
                {
                    chapters[i].rectTransform.localPosition = new Vector2(x, chapters[i].initialRectPosition + mousueDisplacement);
                }
            }
        }
        else if (mousueDisplacement < 0)
        {
            for (int i = 0; i < chapters.Count; i++)
            {
                if (i == currentChapter - 1)
                {
                    chapters[i].rectTransform.localPosition = new Vector2(x, chapters[i].initialRectPosition + mousueDisplacement);
                }
                else
                {
                    chapters[i].rectTransform.localPosition = new Vector2(x, chapters[i].initialRectPosition + mousueDisplacement * 2f);
                }
            }
        }
    }

    /// <summary>
    /// The new current panel goes to 0, the one before it to half the reference height, and all
    /// others shift one full reference height from their press-time y. Only the centred panel's
    /// tween clears isSnapping, so input stays blocked for the 0.5 second move. At either end of
    /// the list the method returns before setting the flag.
    /// </summary>
    void TweenSnap()
    {
        if (mousueDisplacement > 0)
        {
            if (currentChapter + 1 >= chapters.Count)
            {
                return;
            }

            isSnapping = true;

            currentChapter++;

            for (int i = 0; i < chapters.Count; i++)
            {
                if (i == currentChapter)
                {
                    chapters[i].rectTransform.DOLocalMoveY(0, 0.5f).OnComplete(() => { isSnapping = false; });
                    continue;
                }
                else if (i == currentChapter - 1)
                {
                    chapters[i].rectTransform.DOLocalMoveY(Utils.screenRefHeight / 2, 0.5f);
                    continue;
                }
                else if (i < currentChapter - 1 || i > currentChapter)
                {
                    chapters[i].rectTransform.DOLocalMoveY(chapters[i].initialRectPosition + Utils.screenRefHeight, 0.5f);
                    continue;
                }
            }
        }
        else if (mousueDisplacement < 0)
        {
            // Mirror of the upward case, with the remaining panels shifted down by a full height.
            if (currentChapter - 1 < 0)
            {
                return;
            }

            isSnapping = true;
            currentChapter--;

            for (int i = 0; i < chapters.Count; i++)
            {
                if (i == currentChapter)
                {
                    chapters[i].rectTransform.DOLocalMoveY(0, 0.5f).OnComplete(() => { isSnapping = false; });
                    continue;
                }
                else if (i == currentChapter - 1)
                {
                    chapters[i].rectTransform.DOLocalMoveY(Utils.screenRefHeight / 2, 0.5f);
                    continue;
                }
                else if (i < currentChapter - 1 || i > currentChapter)
                {
                    chapters[i].rectTransform.DOLocalMoveY(chapters[i].initialRectPosition - Utils.screenRefHeight, 0.5f);
                    continue;
                }

            }
        }
    }

    /// <summary>
    /// Places items instantly, with H as the reference height: the current item at 0, the previous
    /// one at H/2, items before that at (current - i) * H - H/2, and items after the current one at
    /// (current - i) * H. With current 2: item 0 at 1.5H, item 1 at 0.5H, item 3 at -H, item 4 at
    /// -2H.
    /// </summary>
    public void SelectChapter(int chapter)
    {
        currentChapter = chapter;

        for (int i = 0; i < chapters.Count; i++)
        {
            chapters[i].SetInitialPosition();
        }

        Debug.Log(chapters.Count);
        for (int i = 0; i < chapters.Count; i++)
        {
            if (i == currentChapter)
            {
                // Vector2.zero also resets x, unlike the other branches, which keep each item's x.
                chapters[i].rectTransform.localPosition = Vector2.zero;
                continue;
            }
            else if (i == currentChapter - 1)
            {
                chapters[i].rectTransform.localPosition = new Vector2(chapters[i].rectTransform.localPosition.x, Utils.screenRefHeight / 2);
                continue;

            }
            else if (i < currentChapter - 1 || i > currentChapter)
            {
                chapters[i].rectTransform.localPosition = new Vector2(chapters[i].rectTransform.localPosition.x, (currentChapter - i) * Utils.screenRefHeight - (i < currentChapter ? Utils.screenRefHeight / 2 : 0));
                continue;

            }

        }
    }
}
