/*
 * Starts a scene transition by index or by name and asks the audio manager to stop background
 * music.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadSceneButton : ButtonBehaviour 
{
    public void LoadScene(int sceneId)
    {
        TransitionManager.Instance.TransitionOut(sceneId);
        AudioManager.Instance.StopBGM(true);
    }

    public void LoadScene(string sceneId)
    {
        TransitionManager.Instance.TransitionOut(sceneId);
        AudioManager.Instance.StopBGM(true);
    }
}
