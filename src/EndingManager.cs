/*
 * On start, reads the ending that was recorded before this scene loaded, maps it to one of three
 * assigned EndingData assets and hands that asset to the presenter. An unknown type or an
 * unassigned asset gives null, which the presenter treats as a request to clear the screen.
 */
using UnityEngine;

public class EndingManager : MonoBehaviour
{
    [SerializeField] private EndingPresenter presenter;
    [SerializeField] private EndingData stressEnding;
    [SerializeField] private EndingData socialEnding;
    [SerializeField] private EndingData allEventsEnding;

    private void Start()
    {
        ShowEnding(EndingContext.CurrentEndingType);
    }

    public void ShowEnding(EndingType type)
    {
        var data = GetData(type);
        presenter?.Show(data);
    }

    private EndingData GetData(EndingType type)
    {
        switch (type)
        {
            case EndingType.Stress:
                return stressEnding;
            case EndingType.Social:
                return socialEnding;
            case EndingType.AllEvents:
                return allEventsEnding;
            default:
                return null;
        }
    }
}
