/*
 * Sets up one mission log row and plays it. Initialize shows only the cell that matches the log
 * state, sets the icon, the text and a signed value, and stores logValue. RenderLog then shows the
 * row, plays a positive or negative sound chosen by logValue, and runs the tween if there is one.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionLogRenderer : MonoBehaviour
{
    [Header("References")]
    public GameObject[] cells;
    public Image heroIcon;
    public MissionLogState logState;
    public Text logLabel;
    public Text logValueLabel;
    public Tweener tweener;

    public float logValue;

    public void Initialize(MissionLogState _logState, Sprite _heroIcon, string _logText, float _logValue)
    {
        logValue = _logValue;
        logState = _logState;

        // The enum value picks the cell; for example, a state with value 1 activates only
        // cells[1], and null cells are skipped.
        int index = (int)logState;

        for (int i = 0; i < cells.Length; i++)
        {
            if (cells[i] != null)
            {
                if (i == index)
                {
                    cells[i].SetActive(true);
                }
                else
                {
                    cells[i].SetActive(false);
                }
            }
        }

        // A null icon or an empty text leaves the current content in place.
        if (_heroIcon != null)
        {
            heroIcon.sprite = _heroIcon;
        }

        if (_logText != string.Empty)
        {
            logLabel.text = _logText;
        }

        if (logValueLabel != null)
        {
            // Only positive values get a plus sign, so 5 shows "+5", -3 shows "-3" and 0 shows
            // "0".
            if (_logValue > 0)
            {
                logValueLabel.text = string.Format("+{0}", _logValue.ToString());
            }
            else
            {
                logValueLabel.text = string.Format("{0}", _logValue.ToString());
            }
        }

    }

    public void RenderLog()
    {
        gameObject.SetActive(true);

        // A zero value plays the negative sound.
        if (logValue > 0)
        {
            AudioManager.Instance.Play("event:/UI/Positive", 0f, Vector3.zero);
        }
        else
        {
            AudioManager.Instance.Play("event:/UI/Negative", 0f, Vector3.zero);
        }
        if (tweener != null)
        {
            tweener.DoTween();
        }
    }
}
