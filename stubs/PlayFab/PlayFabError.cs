// Stand-in for the PlayFab client SDK's error object: what a failed call hands to its error callback; not PlayFab's code.
namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
    }
}
