/*
 * What GUIManager calls on a screen's controller: clicks with null userdata, then show and hide.
 */
using UnityEngine;

public interface IGUIController
{
    void OnButtonClick(string sender, object userdata);
    void OnMessage(string sender, object userdata);
    void OnShow();
    void OnHide();
}
