/*
 * Routes player input to the current scene mode each frame: Update reads sceneType from the shared
 * scene state manager and hands off to the logo, cover or circus handler, while the butterfly game
 * gets no input here. In logo mode a swipe moves the shared main ball with iTween, either straight
 * to the main ball target or to an offset miss point. isThrowEnabled gates throws: each throw
 * clears it, OnDisableBallInput clears it, and only the OnBallReturnToCamera message sets it
 * again.
 */
using System;
using Random = UnityEngine.Random;
using UnityEngine;

namespace Scene_2
{
    public class Scene_2_TouchInputHandler : MonoBehaviour
    {
        private const string x_axis = "Horizontal";
        private const string y_axis = "Vertical";

        public static float speed = 70f;

        private GameObject masha;
        private Vector3 mousePos_;
        private GameObject fx;
        public Transform particleFx;

        private Scene_2_CoverMashaAnimController _scene2CoverMashaAnimController;

        public Transform ballTarget;

        private bool isMovingEnabled = true;
        private bool isThrowEnabled = true;
        /// <summary>
        /// Set once the first touch reports a Moved phase; a touch that ends without moving never
        /// throws, and both throw branches clear it.
        /// </summary>
        private bool isTouchHasMoveState = false;

        private void Awake()
        {
            masha = GameObject.Find("MashaRoot");

            _scene2CoverMashaAnimController =
                FindObjectOfType(typeof (Scene_2_CoverMashaAnimController)) as Scene_2_CoverMashaAnimController;

            // The check only applies when Scene_2_MGoRefs.mashaGameRoot evaluates true; otherwise
            // a missing MashaRoot is tolerated and masha stays null.
            if (Scene_2_MGoRefs.mashaGameRoot && masha == null)
            {
                throw new ArgumentException("Target Object is null. You have to setup target object in the editor", "masha");
            }
        }

        private void Update()
        {
            // Cached before dispatch so the circus raycast uses this frame's pointer position.
            mousePos_ = Input.mousePosition;

            // kButterflyGame and any unlisted scene type get no input handling here.
            switch (Scene_2_SharedGoRefs.sceneStateManager.sceneType)
            {
                case Scene_2_SceneStateManager.SceneType.kButterflyGame:
                    break;
                case Scene_2_SceneStateManager.SceneType.kLogo:
                    ProcessMashaLogoEvents();
                    break;
                case Scene_2_SceneStateManager.SceneType.kCover:
                    ProcessMashaCoverEvents();
                    break;
                case Scene_2_SceneStateManager.SceneType.kCircusGame:
                    ProcessCircusEvents();
                    break;
            }
        }

        private void ProcessCircusEvents()
        {
            if (Input.GetMouseButtonDown(0))
            {
                Ray ray = UnityEngine.Camera.main.ScreenPointToRay(mousePos_);
                RaycastHit hit;

                // Only the first collider within 10000 units is tested, so a CiBall behind another
                // collider is not picked.
                if (Physics.Raycast(ray, out hit, 10000f))
                {
                    if (hit.collider.tag == "CiBall")
                    {
                        Debug.DrawLine(ray.origin, hit.point);
                        Debug.Log("ray hit the CiBall");

                        // Plays the clip named Take 001 through the legacy Animation component of
                        // the hit object.
                        hit.collider.transform.animation.Play("Take 001");
                   }

                }
            }
        }

        private void ProcessMashaCoverEvents()
        {
            // The controller is looked up once in Awake; if the scene has none, taps are ignored
            // rather than causing an error.
            if (_scene2CoverMashaAnimController && Input.GetMouseButtonDown(0))
            {
                _scene2CoverMashaAnimController.StartRandomTouchAnimation();
            }
        }


        void OnDisableBallInput()
        {
            isThrowEnabled = false;
        }

        void OnBallReturnToCamera()
        {
            Debug.Log("<<<OnBallReturnToCamera");
            isThrowEnabled = true;
        }

        private void ProcessMashaLogoEvents()
        {
            Vector3 targetDir = ballTarget.position - Scene_2_SharedGoRefs.Scene2MainBall.rigidbody.transform.position;

            // Only the first touch is read; any extra fingers are ignored.
            if (isThrowEnabled && Input.touchCount > 0)
            {
                Touch touch = Input.touches[0];
                Vector2 startTouchPos = Vector3.zero;

                switch (touch.phase)
                {
                    case TouchPhase.Began:
                        startTouchPos = touch.position;

                        break;
                    case TouchPhase.Moved:
                        Debug.Log("touch pos:" + touch.position );

                        Debug.DrawLine(UnityEngine.Camera.main.transform.position, (touch.deltaPosition*1000f));

                        isTouchHasMoveState = true;
                        break;
                    case TouchPhase.Ended:
                        int screenWidth = Screen.width;
                        int screenHeight = Screen.height;

                        var touchVector = (touch.position - startTouchPos);

                        Vector3 mainTarget = Scene_2_SharedGoRefs.mainBallTarget.transform.position;


                        // A moved swipe that ends in the middle fifth of the screen is a hit. With
                        // screenWidth 1000 that band is x between 400 and 600, exclusive; integer
                        // division rounds the bounds down, so 1080 gives 432 to 648. The break
                        // leaves the switch, so the miss branch below is skipped.
                        if (isTouchHasMoveState)
                        {
                            if ((touch.position.x > 2*(screenWidth/5)) && (touch.position.x < 3*(screenWidth/5)))
                            {
                                Debug.Log("ShortCenter");

                                iTween.MoveTo(Scene_2_SharedGoRefs.Scene2MainBall.gameObject,
                                              iTween.Hash("position", Scene_2_SharedGoRefs.mainBallTarget.transform.position,
                                                          "time", 1.0f,
                                                          "easetype", "easeOutQuint"));

                                Scene_2_Common.SendMessageToAll("OnMainBallHitted");

                                isThrowEnabled = false;
                                isTouchHasMoveState = false;
                                break;
                            }
                        }

                        // Any other moved swipe is a miss: the target is pushed horizontally away
                        // from the release side by the touch's pixel distance from screen centre,
                        // used directly as world x units, with a minimum of 50. Example: width
                        // 1000, release at x 800 subtracts 300 from the target x.
                        if (isTouchHasMoveState)
                        {
                            // side 0 means the target moved toward negative x after a right-hand
                            // release; -1 means it moved toward positive x.
                            int side = -1; //-1 left, 0 right

                            isTouchHasMoveState = false;

                            bool firstInCamera = false;
                            Vector3 startVector = mainTarget;

                            // Visibility is sampled before the shift, and the pull-back loop below
                            // runs only if the original target was on screen.
                            if (IsItInCamera(mainTarget))
                                firstInCamera = true;

                            if (touch.position.x > screenWidth/2)
                            {
                                side = 0;

                                if ((touch.position.x - screenWidth/2) > 50f)
                                    mainTarget.x -= (touch.position.x - screenWidth/2);
                                else
                                    mainTarget.x -= 50.0f;

                            }
                            else if (touch.position.x < screenWidth/2)
                            {
                                side = -1;

                                if ((screenWidth/2 - touch.position.x) > 50f)
                                    mainTarget.x += (screenWidth/2 - touch.position.x);
                                else
                                    mainTarget.x += 50.0f;

                            }

                            // Steps the shifted target back toward its start by 30 units per pass
                            // until it is inside the viewport. If it would cross the start, it is
                            // set 30 units from the start on the shifted side and the loop ends.
                            // Example: start 0, shifted to -300 on side 0, passes give -270, -240
                            // and so on, and a step from 0 to 30 sets it to -30.
                            while (firstInCamera && !IsItInCamera(mainTarget))
                            {
                                if (side == 0)
                                {
                                    mainTarget.x += 30f;

                                    if (mainTarget.x > startVector.x)
                                    {
                                        mainTarget.x = startVector.x - 30f;
                                        break;
                                    }
                                }
                                else if (side == -1)
                                {
                                    mainTarget.x -= 30f;

                                    if (mainTarget.x < startVector.x)
                                    {
                                        mainTarget.x = startVector.x + 30f;
                                        break;
                                    }
                                }
                            }

                            // The int overload of Random.Range excludes the maximum, so a value
                            // from -100 to 199 is subtracted and depth changes by -199 to +100.
                            mainTarget.z -= Random.Range(-100, 200);


                            // iTween calls OnNeedToMiss on the ball object when the one-second
                            // move ends.
                            iTween.MoveTo(Scene_2_SharedGoRefs.Scene2MainBall.gameObject,
                                          iTween.Hash("position", mainTarget,
                                                      "time", 1.0f,
                                                      "easetype", "easeOutQuint",
                                                      "oncomplete", "OnNeedToMiss"
                                                      ));

                            isThrowEnabled = false;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// True only when the point projects strictly inside the main camera's viewport; edge
        /// points count as outside and the viewport z is not checked.
        /// </summary>
        private bool IsItInCamera(Vector3 targetPos)
        {
            Vector3 targetViewportPos = UnityEngine.Camera.main.WorldToViewportPoint(targetPos);

            if (targetViewportPos.x < 1.0f
                && targetViewportPos.x > 0.0f
                && targetViewportPos.y > 0.0f
                && targetViewportPos.y < 1.0f)
            {
                return true;
            }
            else
                return false;
        }


        public void DisableMoving()
        {
            isMovingEnabled = false;
        }

        public void EnableMoving()
        {
            isMovingEnabled = true;
        }


        /// <summary>
        /// FindObjectsOfType returns only active objects; DontRequireReceiver lets objects without
        /// a matching method ignore the message without an error.
        /// </summary>
        public static void SendMessageToAll(string message)
        {
            foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
            {
                go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
            }
        }


        /// <summary>
        /// Draws four lines of length radius from pos along plus and minus world x and y, shown for
        /// one frame in the Scene view.
        /// </summary>
        void DebugDrawRadiusCross(Vector3 pos, float radius)
        {
            Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x + radius, pos.y, pos.z));
            Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x - radius, pos.y, pos.z));
            Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x, pos.y + radius, pos.z));
            Debug.DrawLine(new Vector3(pos.x, pos.y, pos.z), new Vector3(pos.x, pos.y - radius, pos.z));
        }
    }
}
