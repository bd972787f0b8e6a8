using UnityEngine;

/// <summary>
/// Holds the paradigm (bonus colour and race) that is in force.
/// </summary>
public class GameParadigmManager : MonoBehaviour
{
    private static GameParadigmManager _instance = null;
    public static GameParadigmManager Instance { get { return _instance; } }

    [SerializeField] private Paradigm paradigm;

    void Awake()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy(gameObject);
    }

    public void SetParadigm(Paradigm newParadigm)
    {
        paradigm = newParadigm;
    }
}
