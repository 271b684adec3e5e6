using UnityEngine;

/// <summary>
/// The default mage and the base of the others. Every spell turns the mage to its side, plays its
/// animation and sound, then applies the hit rules to the front enemy of that side.
/// </summary>
public class PlayerController : MonoBehaviour {

    public Animator mageAnimator;

    public void PerformAction (ActionType action)
    {
        RelocateMageOnAction(action);
        StartAnimationOnAction(action);
        AffectEnemiesOnAction(action);
    }

    protected bool IsLeftAction (ActionType action)
    {
        return action == ActionType.EarthActionLeft || action == ActionType.FireActionLeft || action == ActionType.LightActionLeft;
    }

    /// <summary>
    /// Faces the side of the action by mirroring the mage horizontally.
    /// </summary>
    protected virtual void RelocateMageOnAction (ActionType action)
    {
        float side = IsLeftAction(action) ? -1 : 1;
        transform.localScale = new Vector3(Mathf.Abs(transform.localScale.x) * side, transform.localScale.y, transform.localScale.z);
    }

    /// <summary>
    /// Trigger names must match the Animator's parameters. Any action that is neither light nor
    /// fire is handled as earth.
    /// </summary>
    protected virtual void StartAnimationOnAction (ActionType action)
    {
        if(action == ActionType.LightActionLeft || action == ActionType.LightActionRight)
        {
            mageAnimator.SetTrigger("LightAction");
            AudioManager.Instance.PlayLightSound();
            GUIManager.Instance.BlueAbilityBlink.PlayOne();
        }
        else if(action == ActionType.FireActionLeft || action == ActionType.FireActionRight)
        {
            mageAnimator.SetTrigger("FireAction");
            AudioManager.Instance.PlayFireSound();
        }
        else
        {
            mageAnimator.SetTrigger("EarthAction");
            AudioManager.Instance.PlayEarthSound();
            Camera.main.GetComponent<ShakeCamera>().Shake();
        }
    }

    /// <summary>
    /// Only the front enemy of the side's queue can be hit, and an empty queue ends the action with
    /// no penalty. The matching element damages it, and its last life also takes it off the queue;
    /// a wrong element lowers the multiplier.
    /// </summary>
    protected virtual void AffectEnemiesOnAction (ActionType action)
    {
        bool left = IsLeftAction(action);

        if(!(left ? EnemyManager.Instance.CheckLeftQueueForGoblins() : EnemyManager.Instance.CheckRightQueueForGoblins()))
        {
            return;
        }

        Enemy enemy = left ? EnemyManager.Instance.PeekEnemyFromLeftQueue() : EnemyManager.Instance.PeekEnemyFromRightQueue();

        if((action == ActionType.EarthActionLeft || action == ActionType.EarthActionRight) && enemy.EnemyColor == EnemyColor.green
            || (action == ActionType.FireActionLeft || action == ActionType.FireActionRight) && enemy.EnemyColor == EnemyColor.red
            || (action == ActionType.LightActionLeft || action == ActionType.LightActionRight) && enemy.EnemyColor == EnemyColor.blue)
        {
            if(enemy.GetCurrentLife() == 1)
            {
                enemy.Damage();
                if(left)
                    EnemyManager.Instance.DeleteEnemyFromLeftQueue();
                else
                    EnemyManager.Instance.DeleteEnemyFromRightQueue();
            }
            else
            {
                enemy.Damage();
            }
        }
        else
        {
            TestGameManager.Instance.DecreaseMultiplier();
        }
    }

    protected virtual void Start () {
    }

    protected virtual void Update () {
    }
}
