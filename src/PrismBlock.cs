/*
 * A special block that, on each enable, shows one of four prism shapes at random and enables only
 * the matching collider.
 */
using System;
using UnityEngine;

public class PrismBlock : SpecialBlock
{
    public GameObject[] prismType;
    public PolygonCollider2D[] prismColliderType;

    public override void OnEnable()
    {
        base.OnEnable();
        RandomizePrism();
    }

    private void RandomizePrism()
    {
        // The integer range excludes 4 and yields 0 to 3, so both arrays need at least four
        // entries.
        int randomVal = UnityEngine.Random.Range(0,4);
        for (int i = 0; i < 4; i++)
        {
            if (i == randomVal)
            {
                prismType[i].SetActive(true);
                prismColliderType[i].enabled = true;
            }
            else
            {
                prismType[i].SetActive(false);
                prismColliderType[i].enabled = false;
            }
        }
    }
}
