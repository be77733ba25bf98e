/*
 * Toggles a settings panel by firing the Animator's Open or Close trigger, with isOpen starting
 * false.
 */
using UnityEngine;

public class UISettings : MonoBehaviour
{
    public Animator settings;
    private bool isOpen;
    
    public void SettingsPanel()
    {
        if (isOpen)
        {
            settings.SetTrigger("Close");
            isOpen = false;
        }
        
        else
        {
            settings.SetTrigger("Open");
            isOpen = true;
        }
    }
}
