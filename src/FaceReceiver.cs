/*
 * Acts as the drop target on a face. Attaching a mask swaps the face sprite for the mask's face
 * portrait, hides the mask object and raises MaskAttached. Only one mask is held, and attaching a
 * different one sends the old one home first. ClearMask restores the sprite saved in Awake and
 * then either sends the mask home or makes it visible where it is.
 */
using System;
using UnityEngine;

public class FaceReceiver : MonoBehaviour
{
    [SerializeField] private Transform attachPoint;
    [SerializeField] private bool snapMask = true;
    [SerializeField] private SpriteRenderer faceRenderer;

    public Transform AttachPoint => attachPoint != null ? attachPoint : transform;
    public MaskItem CurrentMask { get; private set; }

    private Sprite defaultFaceSprite;

    private void Awake()
    {
        if (faceRenderer == null)
        {
            faceRenderer = GetComponent<SpriteRenderer>();
        }

        if (faceRenderer != null)
        {
            // Saved before any mask is attached; RestoreFaceSprite puts this sprite back.
            defaultFaceSprite = faceRenderer.sprite;
        }
    }

    public event Action<MaskItem> MaskAttached;

    protected virtual void OnMaskAttached(MaskItem mask)
    {
        MaskAttached?.Invoke(mask);
    }

    public virtual void AttachMask(MaskItem mask)
    {
        if (mask == null)
        {
            return;
        }

        // Attaching the same mask again skips ReturnToHome, so dropping it twice does not send it
        // away.
        if (CurrentMask != null && CurrentMask != mask)
        {
            CurrentMask.ReturnToHome();
        }

        if (snapMask)
        {
            mask.transform.position = AttachPoint.position;
        }

        mask.SetCurrentFace(this);
        CurrentMask = mask;
        ApplyFaceSprite(mask);

        mask.SetVisible(false);
        OnMaskAttached(mask);
    }

    public void ClearMask(bool returnToHome = true)
    {
        if (CurrentMask == null)
        {
            return;
        }

        var mask = CurrentMask;
        CurrentMask = null;
        RestoreFaceSprite();

        if (returnToHome)
        {
            mask.ReturnToHome();
        }
        else
        {
            mask.SetVisible(true);
        }
    }

    private void ApplyFaceSprite(MaskItem mask)
    {
        if (faceRenderer == null)
        {
            return;
        }

        // A mask with no face portrait data leaves the current face sprite unchanged.
        if (mask != null && mask.Data != null && mask.Data.FacePortrait != null)
        {
            faceRenderer.sprite = mask.Data.FacePortrait;
        }
    }

    private void RestoreFaceSprite()
    {
        if (faceRenderer == null)
        {
            return;
        }

        faceRenderer.sprite = defaultFaceSprite;
    }
}
