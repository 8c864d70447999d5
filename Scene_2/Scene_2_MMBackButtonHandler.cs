/*
 * Loads scene index 1 whenever Escape is held during Update or the object receives OnClick.
 */
using UnityEngine;

namespace Scene_2
{
    public class Scene_2_MMBackButtonHandler : MonoBehaviour
    {
        void Update()
        {
            if (Input.GetKey(KeyCode.Escape))
            {
                Application.LoadLevel (1);
            }
        }

        void OnClick()
        {
            Application.LoadLevel(1);
        }
    }
}
