/*
 * Asset for one ending: an EndingType plus the title, description and portrait that
 * EndingPresenter displays. EndingManager picks an asset per type through its own fields, not
 * through Type.
 */
using UnityEngine;

[CreateAssetMenu(menuName = "GGJ-Mask/Ending Data", fileName = "EndingData")]
public class EndingData : ScriptableObject
{
    [SerializeField] private EndingType endingType;
    [SerializeField] private string title;

    [TextArea(2, 4)]
    [SerializeField] private string description;

    [SerializeField] private Sprite portrait;

    public EndingType Type => endingType;
    public string Title => title;
    public string Description => description;
    public Sprite Portrait => portrait;
}
