/*
 * An asset holding a reward list; FortuneWheel.InitializeWheel maps it onto its slots by index.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu]
public class RewardPacket : ScriptableObject
{
    public List<Reward> rewards;
}
