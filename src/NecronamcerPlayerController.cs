/*
 * A player controller variant that, when an action resolves, plays a particle matching the struck
 * enemy's colour. Left-side actions target the left enemy queue and all others target the right
 * one. If the front enemy's colour matches the element, the enemy is damaged and removed if it had
 * one life left; otherwise the score multiplier drops. Animation and sound handling are left to
 * the base controller.
 */
using UnityEngine;
using System.Collections.Generic;

public class NecronamcerPlayerController : PlayerController {

    public ParticleSystem redParticle;
    public ParticleSystem greenParticle;
    public ParticleSystem blueParticle;

    public List<AudioSource> possibleAudios;
	
    protected override void AffectEnemiesOnAction (ActionType action)
    {
        EnemyColor enemyColor;

        if(action == ActionType.EarthActionLeft || action == ActionType.FireActionLeft || action == ActionType.LightActionLeft)
        {
            if(EnemyManager.Instance.CheckLeftQueueForGoblins() == true)
            {
                enemyColor = EnemyManager.Instance.PeekEnemyFromLeftQueue().EnemyColor;
            }
            else
            {
                // An empty left queue ends the action with no multiplier penalty.
                return;
            }
            
            // Precedence groups the first pair like the bracketed ones: earth matches green, fire
            // matches red, light matches blue.
            if(action == ActionType.EarthActionLeft && enemyColor == EnemyColor.green || (action == ActionType.FireActionLeft && enemyColor == EnemyColor.red) || (action == ActionType.LightActionLeft && enemyColor == EnemyColor.blue))
            {
                // The colour is already known to match the element here, so every successful hit
                // shows that element's particle, with no random chance.
                if(enemyColor == EnemyColor.red)
                    redParticle.Play();
                else if(enemyColor == EnemyColor.green)
                    greenParticle.Play();
                else
                    blueParticle.Play();

                // Checked before Damage: an enemy at 1 life is hit and then removed, while others
                // remain at the front for further hits.
                if(EnemyManager.Instance.PeekEnemyFromLeftQueue().GetCurrentLife() == 1)
                {
                    EnemyManager.Instance.PeekEnemyFromLeftQueue().Damage();
                    EnemyManager.Instance.DeleteEnemyFromLeftQueue();
                }
                else
                {
                    EnemyManager.Instance.PeekEnemyFromLeftQueue().Damage();
                }
            }
            else
            {
                TestGameManager.Instance.DecreaseMultiplier();
            }
        }
        else
        {
            if(EnemyManager.Instance.CheckRightQueueForGoblins() == true)
            {
                enemyColor = EnemyManager.Instance.PeekEnemyFromRightQueue().EnemyColor;
            }
            else
            {
                return;
            }

            // Same rule as the left side, applied to the right queue for every non-left action.
            if(action == ActionType.EarthActionRight && enemyColor == EnemyColor.green || (action == ActionType.FireActionRight && enemyColor == EnemyColor.red) || (action == ActionType.LightActionRight && enemyColor == EnemyColor.blue))
            {
                if(enemyColor == EnemyColor.red)
                    redParticle.Play();
                else if(enemyColor == EnemyColor.green)
                    greenParticle.Play();
                else
                    blueParticle.Play();

                if(EnemyManager.Instance.PeekEnemyFromRightQueue().GetCurrentLife() == 1)
                {
                    EnemyManager.Instance.PeekEnemyFromRightQueue().Damage();
                    EnemyManager.Instance.DeleteEnemyFromRightQueue();
                }
                else
                {
                    EnemyManager.Instance.PeekEnemyFromRightQueue().Damage();
                }
            }
            else
            {
                TestGameManager.Instance.DecreaseMultiplier();
            }
        }
    }
}
