/*
 * Drives the UI of an AR dance screen. Button clicks go to the scene controller, or to the
 * timeline's scoring with index 0 or 1. Timeline events call the Start/Update/Finish hooks, which
 * ease the two buttons' scale. The timeline API methods show the score and move a playback marker.
 * Each frame, Update pulses a border sprite after BadBorder and runs a fade-in, hold and fade-out
 * cycle for the status label. GamePause and GameResume switch between showing the game groups and
 * showing the target frame.
 */
using UnityEngine;

namespace Scene_7
{
    public class Scene_7_ARScreen : MonoBehaviour, IGUIController
    {
        /// <summary>
        /// Status label phase: 0 hidden, 1 fading in, 2 holding, 3 fading out. ShowStatusText
        /// starts the cycle, HideStatusText cuts the hold short, and only Update advances the
        /// phases.
        /// </summary>
        int m_StatusTextState = 0;

        /// <summary>
        /// Current border alpha. BadBorder raises the target to 1, and Update drops the target back
        /// to 0 once alpha reaches 1, so one call gives one pulse up and down.
        /// </summary>
        float m_BadBorderAlpha = 0f;
        float m_BadBorderAlphaTarget = 0;

        /// <summary>
        /// Seconds spent in the current status phase; it is reset to 0 at each phase change.
        /// </summary>
        float m_StatusTimer = 0f;

        /// <summary>
        /// Starts true, so the first OnShow shows the target frame and hides the game groups until
        /// GameResume is called.
        /// </summary>
        bool m_GamePaused = true;

        public GameObject[] m_DanceIconPrefabs;

        public GameObject[] m_GameGroupParents;
        public GameObject m_TargetFrameParent;

        public GameObject m_Button1;
        public GameObject m_Button2;

        public UILabel m_ScoreLabel;
        public UILabel m_StatusLabel;

        public UISprite m_BadBorderSprite;
        public GameObject m_PlayPosition;

        #region IGUIController

        public void OnButtonClick(string sender, object userdata)
        {
            // "button1" and "button2" score timeline indices 0 and 1; unknown senders are ignored.
            switch (sender)
            {
                case "help":
                    Scene_7_Controller.instance.AR_HelpButton();
                    break;
                case "back":
                    Scene_7_Controller.instance.AR_BackButton();
                    break;
                case "button1":
                    Scene_7_Controller.instance.Timeline.Score(0);
                    break;
                case "button2":
                    Scene_7_Controller.instance.Timeline.Score(1);
                    break;
                default:
                    break;
            }
        }

        public void OnMessage(string sender, object userdata)
        {

        }

        public void OnShow()
        {
            // Reapplies the paused or running layout every time the screen is shown.
            UpdateGroupsVisiblity();
        }

        public void OnHide()
        {

        }

        #endregion

        #region Animations

        public void DanceIcon_Start(Scene_7_Timeline.Event e)
        {
            
        }

        public void DanceIcon_Update(Scene_7_Timeline.Event e)
        {

        }

        public void DanceIcon_Finish(Scene_7_Timeline.Event e)
        {

        }


        public void Button1_Start(Scene_7_Timeline.Event e)
        {
            // The scale pair depends on the event state: 1 grows from 1 to 1.5, 2 holds at 1.5,
            // and 3 shrinks back to 1. Other states leave the event's fields unchanged. The pair
            // is stored on the event so Update and Finish can read it.
            switch (e.m_State)
            {
                case 1:
                    e.m_Btn1ScaleStart = 1f * Vector3.one;
                    e.m_Btn1ScaleEnd = 1.5f * Vector3.one;
                    break;
                case 2:
                    e.m_Btn1ScaleStart = 1.5f * Vector3.one;
                    e.m_Btn1ScaleEnd = 1.5f * Vector3.one;
                    break;
                case 3:
                    e.m_Btn1ScaleStart = 1.5f * Vector3.one;
                    e.m_Btn1ScaleEnd = 1f * Vector3.one;
                    break;
                default:
                    break;
            }
        }

        public void Button1_Update(Scene_7_Timeline.Event e)
        {
            m_Button1.transform.localScale = Ease.EaseByType(e.m_Easing, e.m_Btn1ScaleStart, e.m_Btn1ScaleEnd, e.m_Progress);
        }

        public void Button1_Finish(Scene_7_Timeline.Event e)
        {
            // Snaps to the end scale, so the final size does not depend on the last progress value
            // that Update received.
            m_Button1.transform.localScale = e.m_Btn1ScaleEnd;
        }


        public void Button2_Start(Scene_7_Timeline.Event e)
        {
            // Same scale scheme as Button1_Start, applied to the second button's fields.
            switch (e.m_State)
            {
                case 1:
                    e.m_Btn2ScaleStart = 1f * Vector3.one;
                    e.m_Btn2ScaleEnd = 1.5f * Vector3.one;
                    break;
                case 2:
                    e.m_Btn2ScaleStart = 1.5f * Vector3.one;
                    e.m_Btn2ScaleEnd = 1.5f * Vector3.one;
                    break;
                case 3:
                    e.m_Btn2ScaleStart = 1.5f * Vector3.one;
                    e.m_Btn2ScaleEnd = 1f * Vector3.one;
                    break;
                default:
                    break;
            }
        }

        public void Button2_Update(Scene_7_Timeline.Event e)
        {
            m_Button2.transform.localScale = Ease.EaseByType(e.m_Easing, e.m_Btn2ScaleStart, e.m_Btn2ScaleEnd, e.m_Progress);
        }

        public void Button2_Finish(Scene_7_Timeline.Event e)
        {
            m_Button2.transform.localScale = e.m_Btn2ScaleEnd;
        }

        #endregion

        #region Timeline API

        public void SetScore(int score, int maxscore)
        {
            // The percentage is rounded up, and the float math avoids integer division: 7 of 9
            // gives 77.8, shown as "78 %". A maxscore of 0 leaves the label unchanged.
            if (maxscore != 0)
                m_ScoreLabel.text = string.Format("{0} %", Mathf.CeilToInt(100f * score / maxscore));
        }

        public void SetPosition(float progress)
        {
            // Maps progress onto a 256-unit track at height 64: 0 gives x -128, 0.5 gives x 0, and
            // 1 gives x 128.
            m_PlayPosition.transform.localPosition = -128f * Vector3.right + progress * 256f * Vector3.right + 64f * Vector3.up;
        }

        public void BadBorder()
        {
            // Only raises the target; Update performs the ramp.
            m_BadBorderAlphaTarget = 1f;
        }

        #endregion

        #region Unity

        void Update()
        {
            // Alpha moves at 4 per second, so from 0 it reaches 1 in 0.25 s. The target then
            // becomes 0 and alpha falls at the same rate, for a pulse of about 0.5 s. A call made
            // while alpha is falling starts the rise again from the current alpha.
            if (m_BadBorderAlpha < m_BadBorderAlphaTarget)
            {
                m_BadBorderAlpha += Time.deltaTime * 4f;
                if (m_BadBorderAlpha > 1f)
                {
                    m_BadBorderAlpha = 1f;
                    m_BadBorderAlphaTarget = 0f;
                }
            }
            else
            {
                m_BadBorderAlpha -= Time.deltaTime * 4f;
                if (m_BadBorderAlpha < 0)
                {
                    m_BadBorderAlpha = 0f;
                    m_BadBorderAlphaTarget = 0f;
                }
            }

            m_BadBorderSprite.alpha = m_BadBorderAlpha;

            switch (m_StatusTextState)
            {
                case 0:
                    break;
                case 1:
                    m_StatusTimer += Time.deltaTime;
                    if (m_StatusTimer >= 0.25f)
                    {
                        m_StatusTimer = 0f;
                        m_StatusLabel.alpha = 1f;
                        m_StatusTextState = 2;
                    }
                    else
                    {
                        // Fade-in over 0.25 s; for example, a timer of 0.1 gives alpha 0.4.
                        m_StatusLabel.alpha = m_StatusTimer / 0.25f;
                    }
                    break;
                case 2:
                    m_StatusTimer += Time.deltaTime;
                    // The text stays fully visible for 4 s before the fade-out begins.
                    if (m_StatusTimer >= 4f)
                    {
                        m_StatusTimer = 0f;
                        m_StatusTextState = 3;
                    }
                    break;
                case 3:
                    m_StatusTimer += Time.deltaTime;
                    if (m_StatusTimer >= 0.25f)
                    {
                        m_StatusTimer = 0f;
                        m_StatusLabel.alpha = 0f;
                        m_StatusTextState = 0;
                    }
                    else
                    {
                        // Fade-out over 0.25 s; for example, a timer of 0.1 gives alpha 0.6.
                        m_StatusLabel.alpha = 1f - (m_StatusTimer / 0.25f);
                    }
                    break;
                default:
                    break;

            }
        }

        #endregion

        #region Users

        public void GameResume()
        {
            m_GamePaused = false;
            UpdateGroupsVisiblity();
        }

        public void GamePause()
        {
            m_GamePaused = true;
            UpdateGroupsVisiblity();
        }

        public void UpdateGroupsVisiblity()
        {
            if (m_GamePaused)
            {
                foreach (var group in m_GameGroupParents)
                    group.SetActive(false);

                m_TargetFrameParent.SetActive(true);
            }
            else
            {
                foreach (var group in m_GameGroupParents)
                    group.SetActive(true);

                m_TargetFrameParent.SetActive(false);
            }
        }

        public void ShowStatusText(string text)
        {
            // Text is accepted only while the label is hidden. A request that arrives during a
            // fade or the hold is dropped, and the current text stays.
            if (m_StatusTextState == 0)
            {
                m_StatusLabel.text = text;
                m_StatusTextState = 1;
            }
        }

        public void HideStatusText()
        {
            // Acts only during the hold, so a fade-in already under way still completes. The timer
            // is reset so the fade-out starts from full alpha.
            if (m_StatusTextState == 2)
            {
                m_StatusTimer = 0f;
                m_StatusTextState = 3;
            }
        }

        #endregion
    }

}
