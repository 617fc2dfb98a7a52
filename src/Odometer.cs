using UnityEngine;

#pragma warning disable 168, 219
public class Odometer : MonoBehaviour
{
    [SerializeField]
    private OdometerDigit[] digits;

    public float Distance { get; set; }

    private void Awake()
    {
        Initialize();
    }

    private void Initialize()
    {
        Distance = 0.0f;
        for (int i = 0; i < digits.Length; ++i)
        {
            digits[i].Initialize(i);
        }
    }

    private void Update()
    {
        // Integer part padded to five digits, e.g. 123.4 gives "00123"; the tenths go to
        // lastDigit, here 4. Past 99999 it rolls over, as the five digits do.
        string distance = ((int) Distance % 100000).ToString("D5");
        int lastDigit = (int) ((Distance % 1) * 10);
        // Walks from the rightmost digit so each digit receives the number of the one to its
        // right.
        for (int i = distance.Length - 1; i >= 0; i--)
        {
            digits[i].ManualUpdate(distance, lastDigit);
            lastDigit = digits[i].Number;
        }
    }
}
