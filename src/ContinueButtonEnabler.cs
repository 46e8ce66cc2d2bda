/*
 * Sets the level controller's static flag so the completed button can be clicked once this object
 * is enabled.
 */
using UnityEngine;

public class ContinueButtonEnabler : MonoBehaviour
{
    private void OnEnable()
    {
        LevelControllerScript.CAN_CLICK_COMPLETED_BUTTON = true;
    }
}
