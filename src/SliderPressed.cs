/*
 * Forwards pointer press and release on a slider to callbacks set through the setters, each of
 * which replaces any earlier callback; null callbacks are skipped.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SliderPressed : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
{
    Slider slider;
    OnKnobPressed OnKnobPressed;
    OnKnobReleased OnKnobReleased;

    void Start()
    {
        slider = GetComponent<Slider>();
    }

    public void OnPointerDown(PointerEventData data)
    {
        if(OnKnobPressed != null)
            OnKnobPressed();
    }

    public void OnPointerUp(PointerEventData data)
    {
        // Every release springs the slider back to 0 over 0.1 s.
        slider.DOValue(0, 0.1f);
        if (OnKnobReleased != null)
            OnKnobReleased();
    }

    public void SetOnKnobPressed(OnKnobPressed _fun)
    {
        OnKnobPressed = _fun;
    }

    public void SetOnKnobReleased(OnKnobReleased _fun)
    {
        OnKnobReleased = _fun;
    }
}
