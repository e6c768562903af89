/*
 * An Image that never accepts raycasts, so it is drawn but never catches pointer input.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Picker
{
    [AddComponentMenu("UI/Picker/DontTouchImage", 1030)]
    [DisallowMultipleComponent]
    public class DontTouchImage : Image
    {
        public override bool IsRaycastLocationValid(Vector2 screenPoint, Camera eventCamera)
        {
            return false;
        }
    }
}
