/*
 * A player controller variant that adds sound, effects and a vertical bob to the base controller.
 * On each action it plays an element sound, with a blink or a camera shake for some elements. It
 * then resolves the hit against the front enemy of the left or right queue. A colour match damages
 * that enemy, may remove it and sometimes plays a random particle, while a mismatch lowers the
 * score multiplier. Start records the resting height that Update oscillates around.
 */
using UnityEngine;
using System.Collections.Generic;

public class DogePlayerController : PlayerController {

    public List<ParticleSystem> particles;
    /// <summary>
    /// Index of the last particle played; it starts at 0, so index 0 cannot play until another one
    /// has.
    /// </summary>
    int previousParticle;

    float startingPositionY;

    /// <summary>
    /// Earth, and any action not listed under light or fire, takes the last branch.
    /// </summary>
    protected override void StartAnimationOnAction (ActionType action)
    {
        if(action == ActionType.LightActionLeft || action == ActionType.LightActionRight)
        {
            AudioManager.Instance.PlayLightSound();
            GUIManager.Instance.BlueAbilityBlink.PlayOne();
        }
        else if(action == ActionType.FireActionLeft || action == ActionType.FireActionRight)
        {
            AudioManager.Instance.PlayFireSound();
        }
        else
        {
            AudioManager.Instance.PlayEarthSound();
            Camera.main.GetComponent<ShakeCamera>().Shake();
        }
    }

    protected override void AffectEnemiesOnAction (ActionType action)
    {
        EnemyColor enemyColor;

        // Left-side actions use the left queue; every other action, including the right-side ones,
        // goes to the right queue.
        if(action == ActionType.EarthActionLeft || action == ActionType.FireActionLeft || action == ActionType.LightActionLeft)
        {
            if(EnemyManager.Instance.CheckLeftQueueForGoblins() == true)
            {
                enemyColor = EnemyManager.Instance.PeekEnemyFromLeftQueue().EnemyColor;
            }
            else
            {
                // An empty queue ends the action with no penalty to the multiplier.
                return;
            }
            
            // && binds tighter than ||, so the unbracketed first pair is grouped like the others:
            // earth hits green, fire hits red, light hits blue.
            if(action == ActionType.EarthActionLeft && enemyColor == EnemyColor.green || (action == ActionType.FireActionLeft && enemyColor == EnemyColor.red) || (action == ActionType.LightActionLeft && enemyColor == EnemyColor.blue))
            {
                ShowParticle();

                // Life is read before Damage, so an enemy at 1 life is damaged and then removed
                // from the queue, while enemies with more life stay at the front.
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
                // A wrong element on a present enemy costs multiplier and leaves the enemy
                // untouched.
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

            if(action == ActionType.EarthActionRight && enemyColor == EnemyColor.green || (action == ActionType.FireActionRight && enemyColor == EnemyColor.red) || (action == ActionType.LightActionRight && enemyColor == EnemyColor.blue))
            {
                ShowParticle();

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

    void ShowParticle()
    {
        // Integer Random.Range excludes the upper bound, so this picks 0 to Count-1 and the roll
        // below gives 0 to 99.
        int particleIndex = UnityEngine.Random.Range(0, particles.Count);
        int particleChance = 20;

        int randomNumber = UnityEngine.Random.Range (0, 100);
        // Plays with 20 in 100 odds and never repeats the same system twice in a row; a roll that
        // lands on the previous index plays nothing.
        if(randomNumber < particleChance && previousParticle != particleIndex)
        {
            previousParticle = particleIndex;
            particles[particleIndex].Play();
        }
    }	

	protected override  void Start () {
        base.Start();

        // Taken after base.Start, so the bob is centred on the height the object holds when it
        // starts.
        startingPositionY = gameObject.transform.position.y;
	}
	
	protected override void Update () {
        base.Update();

        // The sine (-1 to 1) divided by 4 swings the object 0.25 units above and below the start;
        // at speed 2 one full cycle takes about 3.14 seconds. X and Z are kept from the current
        // position.
        gameObject.transform.position = new Vector3(gameObject.transform.position.x, startingPositionY + Mathf.Sin(Time.time * DOGE_BOUNCE_SPEED) / DOGE_BOUNCE_RANGE, gameObject.transform.position.z);
	}

    const float DOGE_BOUNCE_RANGE = 4f;
    const float DOGE_BOUNCE_SPEED = 2f;
}
