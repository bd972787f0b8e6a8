// Stand-in for the game's sound device (an FMOD event player): logs each event path and plays nothing; not its makers' code.
using UnityEngine;

public class AudioManager : MonoBehaviour
{
    private static AudioManager _instance = null;
    public static AudioManager Instance { get { if (_instance == null) { _instance = new GameObject ("AudioManager").AddComponent<AudioManager> (); DontDestroyOnLoad (_instance.gameObject); } return _instance; } }

    public void Play (string path, float param = 0f, Vector3 position = default (Vector3)) { Debug.Log ("Audio: " + path); }

    public void StopBGM (bool fade = false) { Debug.Log ("Audio: stop BGM"); }
}
