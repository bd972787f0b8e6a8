using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The "+delta" badge the artifact inspector pulses when the next level is affordable.
/// </summary>
public class LevelUpDeltaRenderer : MonoBehaviour
{
    public Text deltaLabel;
    public Image skrim;

    public void Initialize(float delta)
    {
        deltaLabel.text = string.Format("+{0}", delta);
    }

    public void UpdateRender(Color labelColor, Color skrimColor)
    {
        deltaLabel.color = labelColor;
        skrim.color = skrimColor;
    }
}
