/*
 * Asset for one mask: a display name, an icon and the face portrait that FaceReceiver shows while
 * the mask is worn.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GGJ-Mask/Mask Data", fileName = "MaskData")]
public class MaskData : ScriptableObject
{
    [Header("Identity")]
    [SerializeField] private string displayName = "Mask";
    [SerializeField] private Sprite icon;
    [SerializeField] private Sprite facePortrait;

    public string DisplayName => displayName;
    public Sprite Icon => icon;
    public Sprite FacePortrait => facePortrait;
}
