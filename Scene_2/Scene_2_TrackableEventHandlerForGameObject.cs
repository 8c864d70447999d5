/*
 * Connects tracking events from a TrackableBehaviour to one listener component on targetObject.
 * Awake validates the setup and finds the ActiveTargetsCounter manager and the listener. Start
 * takes an id from the manager, registers with the TrackableBehaviour on the same object and
 * forces the lost state. When tracking is found and the manager allows it, the target is recorded,
 * the listener is activated and OnFrameTargetHide is broadcast; losing tracking reverses this and
 * broadcasts OnFrameTargetShow.
 */
using UnityEngine;
using System;

namespace Scene_2
{
    public class Scene_2_TrackableEventHandlerForGameObject : MonoBehaviour, ITrackableEventHandler
    {
        public GameObject targetObject;
        private Scene_2_ITrackableEventLisenerForGameObject mTrackableEventLisener;
        private TrackableBehaviour mTrackableBehaviour;

        private Scene_2_MaxActiveTargetManager mTargetManager;
        private int mTargetManagerID;

        private void Awake()
        {

            //Проверуем, есть ли вообще в редакторе назначенный объект на который мы будем вешать обработчик событий (трекинг и все такое)
            if(targetObject == null) {
                throw new ArgumentException("Target Object is null. You have to setup target object in the editor", "targetObject");
            }


            //Получаем из сцены обьект GameObject - ActiveTargetsCounter в объевленную как Scene_2_MaxActiveTargetManager переменную
            mTargetManager = GameObject.Find("ActiveTargetsCounter").GetComponent<Scene_2_MaxActiveTargetManager>();



            //Получаем назначенный обьект, и перебираем его Componenty (компоненты - ключевая вещь в UNIT3D)
            //Если компонент Scene_2_ITrackableEventLisenerForGameObject, тогда его сохраняем объявленную глобально переменную mTrackableEventLisener
            foreach(var component in targetObject.GetComponents<Component>()) {
                // If several components implement the interface, the last one in component order
                // is kept.
                if(component is Scene_2_ITrackableEventLisenerForGameObject) {
                    mTrackableEventLisener = (Scene_2_ITrackableEventLisenerForGameObject)component;
                }
            }

            //Если mTrackableEventLisener == null, значит в компонентах заданного объекта нету реализации интерфейса Scene_2_ITrackableEventLisenerForGameObject - тогда выдаем оишбку
            if(mTrackableEventLisener == null) {
                throw new ArgumentException("Event Lisener Component is null. You have to add component that has ITrackableEventLisenerForGameObject implementation to the Target Object", "mTrackableEventLisener");
            }
        }


        void Start()
        {
            // Start runs after every Awake, so mTargetManager is already assigned when the id is
            // requested.
            mTargetManagerID = mTargetManager.getId();
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();

            // Without a TrackableBehaviour on this object no state changes arrive, but the lost
            // state below is still applied.
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

            // Starts the listener deactivated and the frame targets shown; this also calls
            // RemoveTarget on the manager once.
            OnTrackingLost();
        }

        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {

            // Only DETECTED and TRACKED count as found; every other status is handled as lost.
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }

            Debug.Log("Trackable State Changed"+mTrackableBehaviour.TrackableName);
        }

        private void OnTrackingFound()
        {
            // CanActivateTarget lets the manager refuse this detection; when it returns false,
            // nothing is recorded, notified or broadcast.
            if (targetObject != null && mTrackableEventLisener!=null && mTargetManager.CanActivateTarget(mTargetManagerID))
            {
                if(mTargetManager != null)
                {
                    mTargetManager.AddTarget(mTargetManagerID);
                }
                mTrackableEventLisener.OnTrackableIsActivated();
                // OnFrameTargetHide is the message that Scene_2_MMFrameTargetVisibly handles by
                // hiding its children.
                Scene_2_Common.SendMessageToAll("OnFrameTargetHide");
                
            }
        }


        private void OnTrackingLost()
        {
            // RemoveTarget takes no id and runs on every lost event, including the one forced from
            // Start, whether or not AddTarget ran for this target.
            if(mTargetManager != null)
            {
                mTargetManager.RemoveTarget();
            }
            if (targetObject != null && mTrackableEventLisener!=null)
            {
                mTrackableEventLisener.OnTrackableIsDeactivated();
                Scene_2_Common.SendMessageToAll("OnFrameTargetShow");
            }
        }
    }
}
