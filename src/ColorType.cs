/*
 * Serializable colour choices where None is 0, so a default-initialised value holds no colour.
 */
using UnityEngine;

[System.Serializable]
public enum ColorType
{
    None,
    Red,
    Green,
    Blue,
    Yellow,
    Purple
}
