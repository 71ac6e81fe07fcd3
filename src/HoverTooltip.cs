/*
 * Forwards pointer hover on a UI element to the run's cursor controller. Entering asks the
 * controller to show the entry for configId and configType, and leaving returns it to its base
 * state. Both calls are skipped while no run or controller exists.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class HoverTooltip : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private int configId;
    [SerializeField]
    private Configurator.ConfigType configType = Configurator.ConfigType.UIText;
    private void Start()
    {
        // 0 is the field's default and is treated as unset.
        if (configId == 0)
        {
            Debug.LogWarning("HoverTooltip on " + gameObject.name + " has no configId set!");
        }
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        if (RunManager.instance != null && RunManager.instance.cursorController != null)
        {
            RunManager.instance.cursorController.hoveringItem(configId, true, false, configType);
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (RunManager.instance != null && RunManager.instance.cursorController != null)
        {
            RunManager.instance.cursorController.baseStatus();
        }
    }

    // Call this in case the interactable object is dynamically changing its configId
    public void SetConfigId(int newId)
    {
        // A new id takes effect on the next pointer enter; a tooltip already showing is not
        // refreshed.
        configId = newId;
    }
    public void SetConfigType(Configurator.ConfigType newType)
    {
        configType = newType;
    }
}
