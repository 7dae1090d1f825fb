/// <summary>
/// Keeps this object behind and above a target every frame and points it at a spot just above the
/// target, while easing its yaw and height toward the target's. Start overwrites any inspector
/// values with fixed defaults.
/// </summary>
[System.Serializable]
public class CameraScript : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform target;
    public float heightDamping;
    public float rotationDamping;
    public float distance;
    public float height;
    public float aboveHead;
    public virtual void Start()
    {
        heightDamping = 4;
        rotationDamping = 2;
        height = 3f;
        distance = 6f;
        aboveHead = 1f;
    }
    public virtual void LateUpdate()
    {
        if (!target)
            return;
        float wantedRotationAngle = target.eulerAngles.y;
        float wantedHeight = target.position.y + height;
        float currentRotationAngle = transform.eulerAngles.y;
        float currentHeight = transform.position.y;
        // The blend factor is damping times frame time, so at 2 and 0.02 s the camera covers 4% of
        // the remaining angle each frame; LerpAngle turns the short way across 0/360.
        currentRotationAngle = UnityEngine.Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * UnityEngine.Time.deltaTime);
        currentHeight = UnityEngine.Mathf.Lerp(currentHeight, wantedHeight, heightDamping * UnityEngine.Time.deltaTime);
        UnityEngine.Quaternion currentRotation = UnityEngine.Quaternion.Euler(0, currentRotationAngle, 0);
        transform.position = target.position;
        // This puts the camera distance units behind the target along the eased yaw, at the
        // target's height until the next lines swap in the eased height.
        transform.position = transform.position - currentRotation * UnityEngine.Vector3.forward * distance;
        UnityEngine.Vector3 position = transform.position;
        position.y = currentHeight;
        transform.position = position;
        transform.LookAt(target.position + new UnityEngine.Vector3(0, aboveHead, 0));
    }
}
