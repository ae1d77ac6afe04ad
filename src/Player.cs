using UnityEngine;

/// <summary>
/// The player's body, tagged Player. Enemy sends RaiseMyScore when the player has knocked it into
/// the water.
/// </summary>
public class Player : MonoBehaviour
{
    public int score;

    void RaiseMyScore()
    {
        score += 1;
    }
}
