/*
 * Lets the player drag a mask sprite with the mouse and drop it on a face. Mouse down records a
 * grab offset, drag moves the mask, and mouse up looks for a FaceReceiver within a small circle. A
 * found face gets AttachMask; otherwise the mask snaps back to where it was at Awake. Every mouse
 * handler does nothing while InputBlocker.IsBlocked is set, and events report drag start, drop on
 * a face and drag end.
 */
using System;
using UnityEngine;

public class MaskItem : MonoBehaviour
{
    [Header("Data")]
    [SerializeField] private MaskData maskData;
    [SerializeField] private SpriteRenderer maskRenderer;
    /// <summary>
    /// World-space radius of the overlap circle used to find a face at drop time.
    /// </summary>
    [SerializeField] private float dropCheckRadius = 0.2f;

    private Camera mainCamera;
    private Vector3 dragOffset;
    /// <summary>
    /// Home position and parent are captured once in Awake, so ReturnToHome always restores the
    /// starting placement.
    /// </summary>
    private Vector3 homePosition;
    private Transform homeParent;
    private bool isDragging;

    public FaceReceiver CurrentFace { get; private set; }
    public MaskData Data => maskData;

    public event Action<MaskItem> DragStarted;
    public event Action<MaskItem> DragEnded;
    public event Action<MaskItem, FaceReceiver> DroppedOnFace;

    private void Awake()
    {
        mainCamera = Camera.main;
        homePosition = transform.position;
        homeParent = transform.parent;

        if (maskRenderer == null)
        {
            maskRenderer = GetComponent<SpriteRenderer>();
        }
    }

    private void OnMouseDown()
    {
        // Check if menu is blocking input
        if (InputBlocker.IsBlocked)
        {
            return;
        }

        // Try to get camera if it wasn't found in Awake
        if (mainCamera == null)
        {
            mainCamera = Camera.main;
            if (mainCamera == null)
            {
                return;
            }
        }

        // Keeps the point that was grabbed under the cursor instead of jumping the mask's centre
        // to it.
        dragOffset = transform.position - GetMouseWorldPosition();
        isDragging = true;
        DragStarted?.Invoke(this);
    }

    private void OnMouseDrag()
    {
        // Block dragging if input is blocked
        if (InputBlocker.IsBlocked)
        {
            return;
        }

        if (!isDragging || mainCamera == null)
        {
            return;
        }

        transform.position = GetMouseWorldPosition() + dragOffset;
    }

    private void OnMouseUp()
    {
        // Block drop if input is blocked
        if (InputBlocker.IsBlocked)
        {
            return;
        }

        // A mouse up with no drag started, for example because the click began while input was
        // blocked, is ignored.
        if (!isDragging)
        {
            return;
        }

        isDragging = false;
        FaceReceiver targetFace = FindFaceUnderMask();

        if (targetFace != null)
        {
            targetFace.AttachMask(this);
            DroppedOnFace?.Invoke(this, targetFace);
        }
        else
        {
            ReturnToHome();
        }

        // Raised after both a successful drop and a return home.
        DragEnded?.Invoke(this);
    }

    private Vector3 GetMouseWorldPosition()
    {
        Vector3 screenPos = Input.mousePosition;
        // Depth is the camera-to-mask z distance, so the cursor maps onto the mask's plane; with
        // the camera at z -10 and the mask at 0, the depth is 10.
        screenPos.z = Mathf.Abs(mainCamera.transform.position.z - transform.position.z);
        return mainCamera.ScreenToWorldPoint(screenPos);
    }

    /// <summary>
    /// Tracks which face this mask is currently attached to (if any).
    /// </summary>
    public void SetCurrentFace(FaceReceiver face)
    {
        CurrentFace = face;
    }

    public void ReturnToHome()
    {
        if (CurrentFace != null)
        {
            // The old face is cleared first, without sending this mask home from there; that is
            // done below.
            CurrentFace.ClearMask(returnToHome: false);
        }

        CurrentFace = null;
        SetVisible(true);
        transform.SetParent(homeParent);
        transform.position = homePosition;
    }

    public void SetVisible(bool visible)
    {
        if (maskRenderer != null)
        {
            maskRenderer.enabled = visible;
        }
    }

    protected virtual FaceReceiver FindFaceUnderMask()
    {
        // The first collider in the hit array that carries a FaceReceiver wins; colliders without
        // one are skipped.
        var hits = Physics2D.OverlapCircleAll(transform.position, dropCheckRadius);
        foreach (var hit in hits)
        {
            var face = hit.GetComponent<FaceReceiver>();
            if (face != null)
            {
                return face;
            }
        }
        return null;
    }
}
