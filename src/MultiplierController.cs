using UnityEngine;

/// <summary>
/// Shows the score multiplier, kept in step with TestGameManager.ScoreMultiplayer, which calls it
/// on every change.
/// </summary>
public class MultiplierController : MonoBehaviour {

    int multiplier = 1;

    public void IncreaseMultiplier()
    {
        multiplier++;
        ShowMultiplier();
    }

    public void DecreaseMultiplier()
    {
        multiplier--;
        ShowMultiplier();
    }

    public void ResetMultiplier()
    {
        multiplier = 1;
        ShowMultiplier();
    }

    void ShowMultiplier()
    {
        GUIManager.Instance.MultiplierLabel.text = "x" + multiplier;
    }
}
