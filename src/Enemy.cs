using UnityEngine;

/// <summary>
/// Walks from its side toward the tower at the centre. Each hit costs one life and scores; with
/// no life left it is gone. The first enemy to reach the tower ends the match.
/// </summary>
public class Enemy : MonoBehaviour {

    public EnemyColor EnemyColor;
    public int Life = 1;
    public float Speed = 1;
    // Distance from the centre at which an enemy stands at the tower
    public float TowerDistance = 1.5f;

    public int GetCurrentLife()
    {
        return Life;
    }

    public void Damage()
    {
        Life--;
        TestGameManager.Instance.IncreaseScore();

        if (Life <= 0)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (TestGameManager.Instance.GameState != GameState.Play)
            return;

        float direction = transform.position.x < 0 ? 1 : -1;
        transform.position += new Vector3(direction * Speed * Time.deltaTime, 0, 0);

        if (Mathf.Abs(transform.position.x) <= TowerDistance)
        {
            TestGameManager.Instance.FinishLevel();
        }
    }
}
