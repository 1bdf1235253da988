// Stand-in for Unity's RectTransformUtility: maps a screen point onto a rect's plane, as Unity does.
namespace UnityEngine
{
    public static class RectTransformUtility
    {
        // The ray through the screen point (from the camera, or straight into the screen when there
        // is none) meets the rect's plane; the hit is returned in the rect's local space.
        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            localPoint = Vector2.zero;
            Vector3 origin, direction;
            if (cam != null)
            {
                Ray ray = cam.ScreenPointToRay(screenPoint);
                origin = ray.origin;
                direction = ray.direction;
            }
            else
            {
                origin = new Vector3(screenPoint.x, screenPoint.y, -100f);
                direction = Vector3.forward;
            }
            Vector3 normal = rect.rotation * Vector3.back;
            float along = Vector3.Dot(direction, normal);
            if (Mathf.Approximately(along, 0f))
                return false;
            float distance = Vector3.Dot(rect.position - origin, normal) / along;
            if (distance <= 0f)
                return false;
            localPoint = rect.InverseTransformPoint(origin + direction * distance);
            return true;
        }
    }
}
