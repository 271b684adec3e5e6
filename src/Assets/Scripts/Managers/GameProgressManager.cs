using UnityEngine;

namespace Assets.Scripts.Managers
{
    /// <summary>
    /// Shows the high score and the tower level as progress toward their goals.
    /// </summary>
    public class GameProgressManager : MonoBehaviour
    {
        public static GameProgressManager instance;

        public UnityEngine.UI.Text ScoreProgressLabel;
        public UnityEngine.UI.Text TowerProgressLabel;

        void Awake()
        {
            instance = this;
        }

        public void SetUpScoreProgress(int highScore, int goal)
        {
            ScoreProgressLabel.text = highScore + " / " + goal;
        }

        public void SetUpTowerProgress(int level, int topLevel)
        {
            TowerProgressLabel.text = level + " / " + topLevel;
        }
    }
}
