/*
 * Asset pairing a character's display name with a portrait, which EventPresenter shows for each
 * event.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GGJ-Mask/Character Data", fileName = "CharacterData")]
public class CharacterData : ScriptableObject
{
    [SerializeField] private string displayName;
    [SerializeField] private Sprite portrait;

    public string DisplayName => displayName;
    public Sprite Portrait => portrait;
}
