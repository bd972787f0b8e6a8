/*
 * Spins an eight-segment reward wheel and reports which segment it stops on. InitializeWheel
 * resets the wheel and binds each renderer to the reward at the same index of a RewardPacket.
 * SpinWheel then runs SpinRoutine, which slows the wheel each frame under a decaying drag and
 * calls CheckTicks to play a tick at each segment boundary. When the force reaches zero,
 * SpinRoutine hands over to GetResults, which maps the resting angle to a segment index, glows
 * that renderer, fades the background and raises OnEndedSpin with the index. curTickIndex is reset
 * by InitializeWheel and counted down by CheckTicks.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

public class FortuneWheel : MonoBehaviour
{
    [Header("References")]
    public List<FortuneWheelItemRenderer> itemRenderers;

    [Header("Effects")]
    public Animator hostAnim;
    public Image bg;
    public Transform frame;

    private Coroutine spinRoutine;

    [Header("Physics Settings")][SerializeField]
    private float minSpinForce = 10;
    [SerializeField]
    private float maxSpinForce = 100;
    [SerializeField]
    private float maxDrag = 100;
    [SerializeField]
    private float minDrag = 1;
    [SerializeField]
    private float dragLossRate = 10;
    /// <summary>
    /// Only its value modulo 8 is used: it picks the segment the next tick waits for, so starting
    /// at 8000 makes the first target (7999 % 8) segment 7.
    /// </summary>
    private int curTickIndex = 8000;

    /// <summary>
    /// Each row is the [start, end) range in degrees of the wheel's z angle for one item index, 45
    /// degrees wide and centred on index * 45. Row 0 wraps past 360 (337.5 to 22.5), so it alone is
    /// tested with OR.
    /// </summary>
    private readonly float[,] itemRanges = new float[,] {{337.5f, 22.5f}, { 22.5f, 67.5f },
                                                       { 67.5f, 112.5f }, { 112.5f, 157.5f},
                                                       { 157.5f, 202.5f}, {202.5f, 247.5f},
                                                       { 247.5f, 292.5f }, { 292.5f, 337.5f}};

    /// <summary>
    /// Static, so subscribers hear the result of any FortuneWheel instance.
    /// </summary>
    public static event Action<int> OnEndedSpin;

    public void InitializeWheel(RewardPacket packet)
    {
        hostAnim.Play("Idle");

        curTickIndex = 8000;

        frame.rotation = Quaternion.identity;

        // Renderer i takes packet.rewards[i], so the packet needs at least as many rewards as
        // there are renderers, and index i here is the same index GetResults reports.
        for (int i = 0; i < itemRenderers.Count; i++)
        {
            itemRenderers[i].InitializeItem(packet.rewards[i]);
        }
    }

    public void SpinWheel()
    {
        // The handle is kept so SpinRoutine can stop itself once the force runs out.
        spinRoutine = StartCoroutine(SpinRoutine());
    }

    IEnumerator SpinRoutine()
    {
        hostAnim.Play("HostSpinning");
        bg.color = new Color(0, 0, 0, 1);
        // The wheel's own transform starts every spin from zero, so the resting angle depends only
        // on how far this spin turns it.
        transform.rotation = Quaternion.identity;

        float spinForce = UnityEngine.Random.Range(minSpinForce, maxSpinForce);
        float drag = maxDrag;

        AudioManager.Instance.Play("event:/UI/WheelSpin", 2, Vector3.zero);

        while (true)
        {
            // Quaternion.Euler(0, 0, 1080) is three full turns, the same orientation as identity,
            // so this eases the separate frame transform toward its rest rotation while the wheel
            // spins.
            frame.rotation = Quaternion.Lerp(frame.rotation, Quaternion.Euler(0, 0, 1080), RealTime.deltaTime * 30);

            // Drag falls linearly from maxDrag to minDrag. With the defaults (100 down to 1 at 10
            // per second) it bottoms out after 9.9 seconds, so the wheel slows hard at first and
            // more gently later.
            if (drag > minDrag)
            {
				drag -= dragLossRate * RealTime.deltaTime;
            }
            else
            {
                drag = minDrag;
            }

			// Example with the defaults: a force of 100 meets drag falling from 100, so it reaches
			// zero when 100t - 5t² = 100, about 1.06 s, after turning the wheel roughly 52
			// degrees.
			spinForce -= drag * RealTime.deltaTime;

            // A negative angle turns the wheel clockwise, so eulerAngles.z runs 0, 359, 358 and so
            // on. It enters segment 7 first, then 6, matching the order in which CheckTicks counts
            // down.
            transform.Rotate(Vector3.forward, (-spinForce * RealTime.deltaTime));

            CheckTicks();

            // The result coroutine is started before this routine stops itself. StopCoroutine on
            // the running routine takes effect at its next yield, so the loop runs no further
            // frames.
            if (spinForce <= 0)
            {
                spinForce = 0;
                StartCoroutine(GetResults());

                StopCoroutine(spinRoutine);
            }

            yield return null;
        }
    }

    IEnumerator GetResults()
    {
        hostAnim.Play("Idle");
        // The Euler z read back lies in [0, 360). For example, 350 matches row 0 through the wrap
        // test, and 100 matches row 2 (67.5 to 112.5).
        float restPoint = transform.rotation.eulerAngles.z;
        int index=0;
        
        if(restPoint >= itemRanges[0, 0] || restPoint < itemRanges[0, 1])
        {
            index= 0;
        }
        else if (restPoint >= itemRanges[1, 0] && restPoint < itemRanges[1, 1])
        {
            index = 1;
        }
        else if (restPoint >= itemRanges[2, 0] && restPoint < itemRanges[2, 1])
        {
            index = 2;
        }
        else if (restPoint >= itemRanges[3, 0] && restPoint < itemRanges[3, 1])
        {
            index = 3;
        }
        else if (restPoint >= itemRanges[4, 0] && restPoint < itemRanges[4, 1])
        {
            index = 4;
        }
        else if (restPoint >= itemRanges[5, 0] && restPoint < itemRanges[5, 1])
        {
            index = 5;
        }
        else if (restPoint >= itemRanges[6, 0] && restPoint < itemRanges[6, 1])
        {
            index = 6;
        }
        else if (restPoint >= itemRanges[7, 0] && restPoint < itemRanges[7, 1])
        {
            index = 7;
        }

        Debug.Log("Getting Results: " + transform.rotation.eulerAngles.z);
        
        itemRenderers[index].GlowItem();

        while (true)
        {
            // Unity's Color equality is approximate, so the loop ends once the lerp is close
            // enough to white, fading back from the black set at spin start.
            if (bg.color != Color.white)
            {
                bg.color = Color.Lerp(bg.color, Color.white, RealTime.deltaTime * 8);
            }
            else
                break;

            yield return null;
        }
        
        // A short pause after the fade before listeners get the index.
        yield return new WaitForSeconds(0.4f);

        if (OnEndedSpin != null)
        {
            OnEndedSpin(index);
        }

        // Ends this coroutine and any other still running on this component.
        StopAllCoroutines();
    }

    private void CheckTicks()
    {
        float currAngle = base.transform.rotation.eulerAngles.z;
        // Example: curTickIndex 8000 gives 7999 % 8 = 7, so the tick waits for 292.5 to 337.5;
        // after PlayAudioTick it is 7999, giving 6. Abs keeps the index in 0..7 if the count ever
        // goes negative.
        int currIndex = Math.Abs((curTickIndex - 1) % 8);
        if (currIndex == 0)
        {
            if (currAngle >= itemRanges[currIndex, 0] || currAngle < itemRanges[currIndex, 1])
            {
                PlayAudioTick();
            }
        }
        else
        {
            if (currAngle >= itemRanges[currIndex, 0] && currAngle < itemRanges[currIndex, 1])
            {
                PlayAudioTick();
            }
        }
        Debug.Log(currAngle +"  "+ curTickIndex);
    }

    private void PlayAudioTick()
    {
        AudioManager.Instance.Play("event:/UI/WheelTick");
        // The decrement moves CheckTicks on to the next segment clockwise, so each boundary ticks
        // once rather than on every frame spent inside a segment.
        curTickIndex--;
    }
}
