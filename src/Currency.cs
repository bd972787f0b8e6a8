/*
 * Serializable currency kinds, with values running from HEXCOIN (0) to CASH (3).
 */
using System;

[System.Serializable]
public enum Currency
{
    HEXCOIN,
    HEXCRYSTAL,
    LOOT,
    CASH,
}
