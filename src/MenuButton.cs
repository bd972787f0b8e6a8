using UnityEngine;

/// <summary>
/// A button that opens a menu: its click is wired to ShowMenu with the menu's name.
/// </summary>
public class MenuButton : MonoBehaviour
{
    public void ShowMenu (string menuName)
    {
        MenuEventManager.Instance.ShowMenu (menuName);
    }
}
