/*
 * When a shifty block is destroyed, this action reports the event, rolls a random coin reward and
 * shrinks it as the character's turn count rises, unless the HACK status doubles it instead. It
 * then shows a pooled coin effect at the character's center, credits the coins to the dominance
 * manager and despawns itself.
 */
using BoardUtilities;
using Dominance;
using PathologicalGames;
using UnityEngine;

public class ShiftyBlockAction : CharacterAction
{
    #region Overrides

    public override void InitializeAction(CombatCharacter data, int? overrideTargetIndex = 0, ActionTarget? targetOverride = ActionTarget.DEFAULT, bool? isSureHit = false)
    {
        PlayerActionTracker.Instance.ReportAction(PlayerAction.OnHealthBlockDestroyed);
        // Always passes false for isSureHit, whatever the caller supplied.
        base.InitializeAction(data, overrideTargetIndex, targetOverride, false);

        tag = "Player";
        var coin = Random.Range(GameSettings.minShiftyCoinsAmount, GameSettings.maxShiftyBlockRewardAmount);
        if (data.HasStatusEffect(StatusEffect.HACK))
            coin = coin * 2;
        else
        {
            // Turns 0 and 1 keep the full roll, and each later turn cuts another tenth. For
            // example, a roll of 20 on turn 4 becomes 14, and turn 10 or later keeps ten percent.
            switch (data.turnCount)
            {
                case 0:
                case 1:
                    coin = Mathf.RoundToInt(coin * 1f);
                    break;

                case 2:
                    coin = Mathf.RoundToInt(coin * 0.9f);
                    break;

                case 3:
                    coin = Mathf.RoundToInt(coin * 0.8f);
                    break;

                case 4:
                    coin = Mathf.RoundToInt(coin * 0.7f);
                    break;

                case 5:
                    coin = Mathf.RoundToInt(coin * 0.6f);
                    break;

                case 6:
                    coin = Mathf.RoundToInt(coin * 0.5f);
                    break;
                case 7:
                    coin = Mathf.RoundToInt(coin * 0.4f);
                    break;

                case 8:
                    coin = Mathf.RoundToInt(coin * 0.3f);
                    break;

                case 9:
                    coin = Mathf.RoundToInt(coin * 0.2f);
                    break;

                default:
                    coin = Mathf.RoundToInt(coin * 0.1f);
                    break;
            }
        }

        var coinEffect = PoolManager.Pools["Effects"].Spawn("CoinEffect");
        coinEffect.position = data.center.position;
        coinEffect.GetComponent<CoinRenderer>().SetupCoinRenderer(coin);
        // Credits the same scaled amount that the effect displays.
        DominanceManager.Instance.UpdateShiftyCoins(coin);
        Despawn();
    }

    #endregion Overrides
}
