using UnityEngine;

/// <summary>
/// The level's state, on the object tagged GameController. Enemies lower Objectives as they fall
/// into the water and then ask for a check.
/// </summary>
public class LevelManager : MonoBehaviour
{
    // Enemies still to knock into the water, set per level.
    public int Objectives;
    public GameObject levelCompletePanel;

    public void OnLevelCheck()
    {
        if (Objectives == 0)
        {
            levelCompletePanel.SetActive(true);
            GameManager.Instance.CurrentLevel += 1;
        }
    }
}
