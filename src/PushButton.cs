/*
 * Animates a button sinking when a Player- or Egg-tagged body collides, then invokes the pressed
 * event with this button's GameObject. PressButton lerps the local position down over
 * secondsToPress seconds, sets buttonPressed and notifies listeners; the public ResetButton
 * overload starts the coroutine that lerps back up and clears the flag.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class PushButton : MonoBehaviour
{
    private Vector3 upPosition;
    private Vector3 downPosition;

    private float secondsToPress;

    private bool buttonPressed = false;

    [System.Serializable]
    public class ButtonPressedEvent : UnityEvent<GameObject> {}

    public ButtonPressedEvent pressed;

    public void AddListener(UnityAction<GameObject> method)
    {
        pressed.AddListener(method);
    }

    public void RemoveListener(UnityAction<GameObject> method)
    {
        pressed.RemoveListener(method);
    }

    public void Pressed(GameObject gameObject)
    {
        pressed.Invoke(gameObject);
    }

    /// <summary>
    /// The argument is unused; the GameObject parameter matches UnityAction&lt;GameObject&gt;, so
    /// this can be added as a listener.
    /// </summary>
    public void ResetButton(GameObject gameObject)
    {
        StartCoroutine(ResetButton());
    }

    private void OnPressed()
    {
        Pressed(gameObject);
    }

    void Awake()
    {
        upPosition = transform.localPosition;
        // An absolute local position, not an offset from upPosition.
        downPosition = new Vector3(0f, -0.15f, 0f);
        secondsToPress = 0.125f;
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        string tag = collision.gameObject.tag;
        if (tag == "Player" || tag == "Egg")
        {
            if (!buttonPressed)
                StartCoroutine(PressButton());
        }
    }

    IEnumerator PressButton()
    {
        float t = 0f;
        while (t < 1f)
        {
            yield return null;
            // With secondsToPress at 0.125, a 1/60 second frame adds about 0.133, so the press
            // takes about eight frames.
            t += Time.deltaTime / secondsToPress;
            transform.localPosition = Vector3.Lerp(upPosition, downPosition, t);
        }
        transform.localPosition = downPosition;
        buttonPressed = true;
        OnPressed();
    }

    IEnumerator ResetButton()
    {
        float t = 0f;
        while (t < 1f)
        {
            yield return null;
            t += Time.deltaTime / secondsToPress;
            transform.localPosition = Vector3.Lerp(downPosition, upPosition, t);
        }
        transform.localPosition = upPosition;
        buttonPressed = false;
    }
}
