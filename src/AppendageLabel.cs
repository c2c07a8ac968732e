/*
 * Screen-space key hint that follows an appendage. Each frame it projects the attach point into
 * viewport space, pushes it outward from the screen centre by targetLineLength, clamps it inside
 * the margins and places its RectTransform there. It then colours the up and down text and
 * backgrounds by whether the appendage's keys are held. Appendage instantiates it and sets the
 * appendage field before Start writes the key labels.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class AppendageLabel : MonoBehaviour
{
    public TextMeshProUGUI textDown;
    public TextMeshProUGUI textUp;
    public Image imageDown;
    public Image imageUp;
    public Vector2 viewPortMargin = new Vector2(0.1f, 0.1f);
	public float targetLineLength = 0.2f;
    public bool setTextOnStart = true;

    private Color unpressedTextColor = new Color(0,1,1,1);
    private Color pressedTextColor = Color.black;
    private Color unpressedBackgroundColor = new Color(0,0,0,0.25f);
    private Color pressedBackgroundColor = Color.yellow;

    public Appendage appendage;
    public RectTransform rectTransform;

    private Camera mainCamera;
    public Transform attachTransform;

    void Start()
    {
        if (setTextOnStart)
        {
            textDown.text = KeyCodeString(appendage.downKey);
            textUp.text = KeyCodeString(appendage.upKey);
        }

        mainCamera = Camera.main;
        rectTransform = GetComponent<RectTransform>();
        if (appendage != null)
        {
            attachTransform = appendage.transform;
        }
    }

    /// <summary>
    /// A few keys map to short glyphs, with Equals shown as "+"; any other key falls back to its
    /// enum name, such as "A" for KeyCode.A.
    /// </summary>
    string KeyCodeString(KeyCode key)
    {
        switch (key)
        {
            case KeyCode.Semicolon: return ";";
            case KeyCode.Minus: return "-";
            case KeyCode.Equals: return "+";
            case KeyCode.Alpha0: return "0";
            case KeyCode.Alpha1: return "1";
            case KeyCode.Alpha2: return "2";
            case KeyCode.Alpha3: return "3";
            case KeyCode.Alpha4: return "4";
            case KeyCode.Alpha5: return "5";
            case KeyCode.Alpha6: return "6";
            case KeyCode.Alpha7: return "7";
            case KeyCode.Alpha8: return "8";
            case KeyCode.Alpha9: return "9";
            default: return key.ToString();
        }
    }

    void Update()
    {
        UpdatePosition();

        // Colour updates stop once the appendage reference reads as null, for example after its
        // object is destroyed.
        if (appendage != null)
        {
            bool pressedDown = Input.GetKey(appendage.downKey);
            bool pressedUp = Input.GetKey(appendage.upKey);

            textDown.color = pressedDown ? pressedTextColor : unpressedTextColor;
            textUp.color = pressedUp ? pressedTextColor : unpressedTextColor;

            imageDown.color = pressedDown ? pressedBackgroundColor : unpressedBackgroundColor;
            imageUp.color = pressedUp ? pressedBackgroundColor : unpressedBackgroundColor;
        }
    }

    void UpdatePosition()
    {
        Vector3 attachPosition = mainCamera.WorldToViewportPoint(attachTransform.position);
        // Depth is pinned to a positive constant so the offset from centre lies only in x and y,
        // and the point can be converted back to screen space.
        attachPosition = new Vector3(attachPosition.x, attachPosition.y, 0.1f);
        Vector3 center = new Vector3(0.5f, 0.5f, 0.1f);
        Vector3 toAttachPosition = attachPosition - center;
        Vector3 dirToAttachPosition = toAttachPosition.normalized;
        // Example with default settings: an attach point at (0.8, 0.5) gives direction (1, 0) and
        // target (1.0, 0.5), which the clamp pulls to x = 0.9. A point exactly at the centre has a
        // zero direction and stays where it is.
        Vector3 targetPosition = attachPosition + dirToAttachPosition * targetLineLength;
        targetPosition.x = Mathf.Clamp(targetPosition.x, viewPortMargin.x, 1 - viewPortMargin.x);
        targetPosition.y = Mathf.Clamp(targetPosition.y, viewPortMargin.y, 1 - viewPortMargin.y);
        Vector3 screenPos = mainCamera.ViewportToScreenPoint(targetPosition);
        rectTransform.position = screenPos;
    }
}
