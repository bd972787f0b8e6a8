// Stand-in for the KTPlay community SDK's KTPlay class: a deep link is logged and opens nothing; not KTPlay's code.
using UnityEngine;

public static class KTPlay
{
    public static void OpenDeepLink (string link) { Debug.Log ("KTPlay deep link: " + link); }
}
