/*
 * A special block that only runs the base enable behavior.
 */
using UnityEngine;

public class GooeyBlock : SpecialBlock 
{
	public override void OnEnable ()
	{
        base.OnEnable();
    }
}
