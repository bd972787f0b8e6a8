/*
 * Serializable gameplay modes: Random, Cascade and two endless variants, numbered 0 to 3.
 */
using UnityEngine;

[System.Serializable]
public enum GamePlayType
{
    Random,
    Cascade,
    DominationEndless,
    MobBossEndless
}
