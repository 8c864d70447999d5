/*
 * Callbacks each scene controller implements: start and stop, marker setup and teardown, and
 * marker found and lost with BaseAppController's marker objects. The gesture callbacks use the
 * same SwipeInfo, PinchInfo, RotateInfo and tap types that GestureController produces.
 */
using UnityEngine;

public interface ISceneController
{
    void OnStart();
    void OnStop();
    void InitImageMarker(BaseAppController.ImageMarkerObject imo);
    void DeInitImageMarker(BaseAppController.ImageMarkerObject imo);
    void InitFrameMarker(BaseAppController.FrameMarkerObject fmo);
    void DeInitFrameMarker(BaseAppController.FrameMarkerObject fmo);
    void OnImageMarkerFound(BaseAppController.ImageMarkerObject imo);
    void OnImageMarkerLost(BaseAppController.ImageMarkerObject imo);
    void OnFrameMarkerFound(BaseAppController.FrameMarkerObject fmo);
    void OnFrameMarkerLost(BaseAppController.FrameMarkerObject fmo);
    void OnSwipeStart(SwipeInfo sw);
    void OnSwiping(SwipeInfo sw);
    void OnSwipeEnd(SwipeInfo sw);
    void OnSwipe(SwipeInfo sw);
    void OnPinch(PinchInfo pi);
    void OnRotate(RotateInfo ri);
    void OnShortTap(Vector2 pos);
}
