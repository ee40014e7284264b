/*
 * Fills the ending screen's title, description and portrait from an EndingData, or blanks them
 * when given null. Each UI reference is optional and is skipped when unassigned.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class EndingPresenter : MonoBehaviour
{
    [SerializeField] private TMP_Text titleText;
    [SerializeField] private TMP_Text descriptionText;
    [SerializeField] private Image portraitImage;

    public void Show(EndingData data)
    {
        if (data == null)
        {
            Clear();
            return;
        }

        if (titleText != null)
        {
            titleText.text = data.Title;
        }

        if (descriptionText != null)
        {
            descriptionText.text = data.Description;
        }

        if (portraitImage != null)
        {
            portraitImage.sprite = data.Portrait;
            // Hiding the Image when there is no sprite stops Unity from drawing it as a plain
            // filled rectangle.
            portraitImage.enabled = data.Portrait != null;
        }
    }

    public void Clear()
    {
        if (titleText != null)
        {
            titleText.text = string.Empty;
        }

        if (descriptionText != null)
        {
            descriptionText.text = string.Empty;
        }

        if (portraitImage != null)
        {
            portraitImage.sprite = null;
            portraitImage.enabled = false;
        }
    }
}
