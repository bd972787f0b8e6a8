using UnityEngine;

/// <summary>
/// Shows and hides the scene's menus by their GameObject name. A menu is any object under this
/// manager.
/// </summary>
public class MenuEventManager : MonoBehaviour
{
    private static MenuEventManager _instance = null;
    public static MenuEventManager Instance { get { return _instance; } }

    void Awake ()
    {
        if (_instance == null) _instance = this;
        if (_instance != this) Destroy (gameObject);
    }

    public void ShowMenu (string menuName)
    {
        GameObject menu = FindChild (transform, menuName);
        if (menu == null) {
            Debug.LogWarning ("No menu named " + menuName);
            return;
        }
        menu.SetActive (true);
        menu.transform.SetAsLastSibling ();
        AudioManager.Instance.Play ("event:/UI/MenuOpen");
    }

    /// <summary>
    /// playSound false closes the menu silently (e.g. when a prompt replaces it).
    /// </summary>
    public void HideMenu (string menuName, bool playSound = true)
    {
        GameObject menu = FindChild (transform, menuName);
        if (menu == null) {
            Debug.LogWarning ("No menu named " + menuName);
            return;
        }
        menu.SetActive (false);
        if (playSound) AudioManager.Instance.Play ("event:/UI/MenuClose");
    }

    static GameObject FindChild (Transform parent, string childName)
    {
        for (int i = 0; i < parent.childCount; i++) {
            Transform child = parent.GetChild (i);
            if (child.name == childName) return child.gameObject;
            GameObject found = FindChild (child, childName);
            if (found != null) return found;
        }
        return null;
    }
}
