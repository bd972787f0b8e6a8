using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the live horcrux blocks and the barrier they guard (the beneficiary). While any
/// horcrux lives, a hooked barrier takes 1 damage a hit; when the barrier goes, its horcruxes go.
/// </summary>
public class HorcruxManager : MonoBehaviour
{
    private static HorcruxManager _instance = null;
    public static HorcruxManager Instance { get { return _instance; } }

    public Transform beneficiary;
    private List<HorcruxBlock> horcruxes = new List<HorcruxBlock>();

    public bool HasHorcruxes { get { return horcruxes.Count > 0; } }

    void Awake () { if (_instance == null) _instance = this; if (_instance != this) Destroy (gameObject); }

    public void SetBeneficiary (Transform _beneficiary)
    {
        beneficiary = _beneficiary;
    }

    public void AddHorcrux (HorcruxBlock horcrux)
    {
        horcruxes.Add (horcrux);
    }

    public void RemoveHorcrux (HorcruxBlock horcrux)
    {
        horcruxes.Remove (horcrux);
    }

    public void UnhookHorcruxes ()
    {
        beneficiary = null;
        foreach (HorcruxBlock horcrux in horcruxes.ToArray ())
            horcrux.UnhookHorcrux ();
    }
}
