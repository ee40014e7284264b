/*
 * Shows an event's title, description and character portrait, and fades each in or out with
 * coroutines. Awake saves each element's starting colour, and every fade rebuilds the colour from
 * that saved RGB with only alpha changing. Each element owns one coroutine slot, and a new fade
 * stops the one in its slot, so a fade-out started during a fade-in takes over instead of both
 * running. FadePortraitOut dims everything and can report when the portrait fade ends.
 */
using System;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EventPresenter : MonoBehaviour
{
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text descriptionText;
    [SerializeField] private Image portraitImage;
    [SerializeField] private float portraitFadeDuration = 0.45f;
    [SerializeField] private float textFadeDuration = 0.45f;

    public float PortraitFadeDuration => portraitFadeDuration;
    public float TextFadeDuration => textFadeDuration;

    /// <summary>
    /// One stored coroutine per element, so a new fade can stop the previous one instead of two
    /// coroutines writing the same colour.
    /// </summary>
    private Coroutine portraitRoutine;
    private Coroutine titleRoutine;
    private Coroutine descriptionRoutine;
    private Color portraitColor = Color.white;
    private Color titleColor = Color.white;
    private Color descriptionColor = Color.white;

    private void Awake()
    {
        if (portraitImage != null)
        {
            portraitColor = portraitImage.color;
        }

        if (titleText != null)
        {
            titleColor = titleText.color;
        }

        if (descriptionText != null)
        {
            descriptionColor = descriptionText.color;
        }
    }

    public void Show(EventData data)
    {
        if (data == null)
        {
            Clear();
            return;
        }

        if (titleText != null)
        {
            titleText.text = data.Title;
            FadeText(titleText, titleColor, 0f, 1f, textFadeDuration, ref titleRoutine);
        }

        if (descriptionText != null)
        {
            descriptionText.text = data.Description;
            FadeText(descriptionText, descriptionColor, 0f, 1f, textFadeDuration, ref descriptionRoutine);
        }

        // StartCoroutine runs a coroutine up to its first yield at once, so the text alpha is
        // already 0 when FadePortraitIn reads it and restarts the same 0-to-1 text fades.
        SetPortrait(data.Character);
        FadePortraitIn(portraitFadeDuration);
    }

    public void Clear()
    {
        if (titleText != null)
        {
            FadeText(titleText, titleColor, titleText.color.a, 0f, textFadeDuration, ref titleRoutine);
            titleText.text = string.Empty;
        }

        if (descriptionText != null)
        {
            FadeText(descriptionText, descriptionColor, descriptionText.color.a, 0f, textFadeDuration, ref descriptionRoutine);
            descriptionText.text = string.Empty;
        }

        if (portraitImage != null)
        {
            portraitImage.sprite = null;
            portraitImage.enabled = false;
        }
    }

    public void FadePortraitOut(float duration, Action onComplete = null)
    {
        // Without an image the callback still runs at once, so callers waiting on it carry on;
        // otherwise it runs when the portrait fade ends. Text fades use their own slots and are
        // not waited for.
        if (portraitImage == null)
        {
            onComplete?.Invoke();
            return;
        }

        portraitImage.enabled = portraitImage.sprite != null;
        StartPortraitFade(portraitImage.color.a, 0f, duration, onComplete);

        FadeText(titleText, titleColor, titleText != null ? titleText.color.a : 0f, 0f, textFadeDuration, ref titleRoutine);
        FadeText(descriptionText, descriptionColor, descriptionText != null ? descriptionText.color.a : 0f, 0f, textFadeDuration, ref descriptionRoutine);
    }

    private void FadePortraitIn(float duration)
    {
        if (portraitImage == null)
        {
            return;
        }

        portraitImage.enabled = portraitImage.sprite != null;
        // Each fade-in starts from alpha 0; with no sprite the target is also 0, so nothing
        // appears, but the coroutine still finishes and sets enabled.
        portraitImage.color = new Color(portraitColor.r, portraitColor.g, portraitColor.b, 0f);
        StartPortraitFade(0f, portraitImage.sprite != null ? 1f : 0f, duration);

        FadeText(titleText, titleColor, titleText != null ? titleText.color.a : 0f, 1f, textFadeDuration, ref titleRoutine);
        FadeText(descriptionText, descriptionColor, descriptionText != null ? descriptionText.color.a : 0f, 1f, textFadeDuration, ref descriptionRoutine);
    }

    private void SetPortrait(CharacterData character)
    {
        Sprite sprite = character != null ? character.Portrait : null;

        if (portraitImage != null)
        {
            portraitImage.sprite = sprite;
            portraitImage.enabled = sprite != null;
        }
    }

    private void StartPortraitFade(float from, float to, float duration, Action onComplete = null)
    {
        if (portraitRoutine != null)
        {
            StopCoroutine(portraitRoutine);
        }

        portraitRoutine = StartCoroutine(PortraitFadeCoroutine(from, to, duration, onComplete));
    }

    private IEnumerator PortraitFadeCoroutine(float from, float to, float duration, Action onComplete)
    {
        float timer = 0f;

        // A duration of 0 or less skips the loop, so the colour goes straight to the target below.
        while (timer < duration)
        {
            timer += Time.deltaTime;
            float t = Mathf.Clamp01(duration > 0f ? timer / duration : 1f);
            // Example: fading 0 to 1 over 0.45 s with 0.15 s frames gives t of about 0.33, 0.67
            // and 1 across three frames.
            float alpha = Mathf.Lerp(from, to, t);

            if (portraitImage != null)
            {
                portraitImage.color = new Color(portraitColor.r, portraitColor.g, portraitColor.b, alpha);
            }

            yield return null;
        }

        if (portraitImage != null)
        {
            portraitImage.color = new Color(portraitColor.r, portraitColor.g, portraitColor.b, to);
            // Ending at alpha 0 also disables the Image, so a faded-out portrait stops rendering
            // and no longer receives raycasts.
            portraitImage.enabled = to > 0f && portraitImage.sprite != null;
        }

        // The slot is cleared before the callback, so a callback that starts a new portrait fade
        // keeps its stored routine.
        portraitRoutine = null;
        onComplete?.Invoke();
    }

    private void FadeText(TMP_Text target, Color baseColor, float from, float to, float duration, ref Coroutine routine)
    {
        if (target == null)
        {
            return;
        }

        if (routine != null)
        {
            StopCoroutine(routine);
        }

        // ref lets one method serve both text slots by storing the new coroutine in whichever
        // field the caller passed.
        routine = StartCoroutine(TextFadeCoroutine(target, baseColor, from, to, duration));
    }

    private IEnumerator TextFadeCoroutine(TMP_Text target, Color baseColor, float from, float to, float duration)
    {
        target.color = new Color(baseColor.r, baseColor.g, baseColor.b, from);
        float timer = 0f;

        while (timer < duration)
        {
            timer += Time.deltaTime;
            float t = Mathf.Clamp01(duration > 0f ? timer / duration : 1f);
            float alpha = Mathf.Lerp(from, to, t);
            target.color = new Color(baseColor.r, baseColor.g, baseColor.b, alpha);
            yield return null;
        }

        // When the loop ran, t was clamped to 1 on its last pass, so this matters for durations of
        // 0 or less.
        target.color = new Color(baseColor.r, baseColor.g, baseColor.b, to);
    }
}
