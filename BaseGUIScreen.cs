/*
 * Base class for GUI screens whose content is their children: a screen is shown by activating them
 * and hidden by deactivating them. Begin, Progress and End hooks allow animated transitions; only
 * BeginShow and EndHide toggle the children, so the content stays visible through a whole hide
 * animation.
 */
using UnityEngine;

public abstract class BaseGUIScreen : MonoBehaviour
{
    /// <summary>
    /// AppController casts this to IGUIController to send messages such as "show_loading".
    /// </summary>
    public MonoBehaviour m_GUIController;
    public bool m_NoBackground = false;

    public virtual void Awake()
    {
        NGUITools.SetActiveChildren(gameObject, false);
    }

    public virtual void ShowInstant() 
    { 
        NGUITools.SetActiveChildren(gameObject, true);
    }
    
	public virtual void BeginShow(bool instant)
    {
        NGUITools.SetActiveChildren(gameObject, true);
    }
	
    public virtual void ShowProgress(bool instant, float t)
    { 
            
    }
	
	public virtual void EndShow(bool instant)
    {   
            
    }
    
    public virtual void HideInstant() 
    { 
        NGUITools.SetActiveChildren(gameObject, false);
    }
	
	public virtual void BeginHide(bool instant)
    {        
            
    }
	
	public virtual void HideProgress(bool instant, float t)
    {   
            
    }
	
	public virtual void EndHide(bool instant)
    {
        NGUITools.SetActiveChildren(gameObject, false);
    }
}
