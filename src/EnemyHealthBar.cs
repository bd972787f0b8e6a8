/*
 * Shows a pooled health bar that follows a target transform every frame at a vertical offset and
 * copies its scale. Setup sizes and fills the bar and hides it until the owner makes it visible;
 * updates set the text and the fill ratio.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyHealthBar : MonoBehaviour 
{
    public Text healthText;
    public Image healthMeter;
    public RectTransform rect;
    public CanvasGroup canvasGroup;

    private Transform target;
    private float offset;
    private Vector3 targetPosition = new Vector3();

    public void SetupEnemyHealthBar(Transform _target, float _offset, float _width, int maxHp)
    {
        target = _target;
        offset = _offset;

        // Size, position and fill are reset only while the rect is active; the text is always set.
        if (rect.gameObject.activeSelf)
        {
            rect.sizeDelta = new Vector2(_width, rect.rect.height);
            transform.position = GetTargetPosition();
            healthMeter.fillAmount = 1f;
        }
        healthText.text = maxHp.ToString();
        ToggleVisibility(false);
    }

    public void ToggleVisibility(bool isVisible)
    {
        if (isVisible)
        {
            canvasGroup.alpha = 1;
        }
        else
        {
            canvasGroup.alpha = 0;
        }
    }

    public void UpdateHealthBar(int hp, int maxHp)
    {
        healthText.text = hp.ToString();
        // Float division, clamped: 30 of 120 fills 0.25, and hp above the max stays at 1.
        healthMeter.fillAmount = Mathf.Clamp01((float)hp / maxHp);
    }

    private Vector3 GetTargetPosition()
    {
        targetPosition = target.position;
        targetPosition.y += offset;
        return targetPosition;
    }

    private void Update()
    {
        transform.position = GetTargetPosition();
        transform.localScale = target.localScale;
    }
}
