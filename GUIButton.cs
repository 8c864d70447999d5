using UnityEngine;

/// <summary>
/// The GameObject name is the sender string the screen controllers compare, such as "back" or
/// "play".
/// </summary>
public class GUIButton : MonoBehaviour
{
    // NGUI sends OnClick to the clicked object
    void OnClick()
    {
        GUIManager.instance.OnButtonClick(gameObject.name);
    }
}
