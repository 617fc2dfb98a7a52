/*
 * Toggles between two placements of a pair of elements, saves the choice as a boolean preference
 * and publishes it in PlayerFlags.SwappedControls. Awake records the default positions before
 * Start restores the saved choice, and each press flips it and returns the new state.
 */
using UnityEngine;

public class SwapButton : Button
{
    [SerializeField]
    private Transform firstElement;

    [SerializeField]
    private Transform secondElement;

    private Vector3 defaultFirstElementPosition;
    private Vector3 defaultSecondElementPosition;

    [SerializeField]
    private PlayerPreference preference;

    private bool swapped;

    private void Awake()
    {
        defaultFirstElementPosition = firstElement.localPosition;
        defaultSecondElementPosition = secondElement.localPosition;
    }

    public override bool OnManualMouseDown()
    {
        swapped = !swapped;
        preference.SetBool(swapped);
        UpdateElements();
        return swapped;
    }

    private void Start()
    {
        swapped = preference.GetBool();
        UpdateElements();
    }

    private void UpdateElements()
    {
        // When swapped is true each element takes its own recorded position; when it is false they
        // trade places.
        if (swapped)
        {
            firstElement.localPosition = defaultFirstElementPosition;
            secondElement.localPosition = defaultSecondElementPosition;
        }
        else
        {
            firstElement.localPosition = defaultSecondElementPosition;
            secondElement.localPosition = defaultFirstElementPosition;
        }

        PlayerFlags.SwappedControls = swapped;
    }
}
