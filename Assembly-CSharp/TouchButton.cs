using UnityEngine;

public class TouchButton : MonoBehaviour 
{
    /// <summary>
    /// The full-size scale and HUD x offset, captured in Start so that both sizes are always worked
    /// out from the original values.
    /// </summary>
    protected float originalScale;
    protected float originalOffset;
    protected bool isSmall;

    private void Start() 
    {
        originalOffset = GetComponent<HUD_Element>().xOffset;
        originalScale = transform.localScale.x;
    }

    /// <summary>
    /// Every frame, sets the control to full or half size according to SaveManager.bigControls.
    /// Halving the x offset as well pulls a half-size control toward its anchor. isSmall starts
    /// false, so the first Update halves the control when big controls are off.
    /// </summary>
    private void Update() 
    {
        if(SaveManager.bigControls && isSmall)
        {
            transform.localScale = new Vector3(originalScale, originalScale, 1);
            GetComponent<HUD_Element>().xOffset = originalOffset;
            isSmall = false;
        }

        if(!SaveManager.bigControls && !isSmall)
        {
            transform.localScale = new Vector3(originalScale / 2, originalScale / 2, 1);
            GetComponent<HUD_Element>().xOffset = originalOffset / 2;
            isSmall = true;
        }
    }
}
