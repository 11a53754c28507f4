using UnityEngine;

public class FollowCameraNoMouse : MonoBehaviour
{
    public Transform target;
    public Vector3 offset = new Vector3(0, 1.4f, -4f);
    [Range(-80f, 80f)] public float pitch = 15f;
    public float yawOffset = 0f;

    public float posSmooth = 10f;     // 位置の追従（大きいほど速い）
    public float rotSmooth = 12f;     // 回転の追従（大きいほど速い）
    public float collisionRadius = 0.25f;
    public LayerMask collisionMask = ~0; // プレイヤー等を除外してOK

    /// <summary>
    /// LateUpdate runs after the target has moved in Update, so the camera follows this frame's
    /// pose.
    /// </summary>
    void LateUpdate()
    {
        if (!target) return;

        // プレイヤーの向きに追従（マウス入力なし）
        float baseYaw = target.parent
            ? target.parent.eulerAngles.y + yawOffset
            : target.eulerAngles.y + yawOffset;

        // 目標のカメラ向きと位置
        Quaternion camRot = Quaternion.Euler(pitch, baseYaw, 0f);
        Vector3 desiredPos = target.position + camRot * offset;

        // SphereCast でめり込み判定
        Vector3 from = target.position;  // 注視対象の位置から伸ばす
        Vector3 dir = (desiredPos - from);
        float dist = dir.magnitude;

        if (Physics.SphereCast(from, collisionRadius, dir.normalized, out var hit, dist, collisionMask, QueryTriggerInteraction.Ignore))
        {
            // Stop on the ray a tenth of a radius short of where the sphere meets the surface, so
            // the camera stays just clear of it.
            desiredPos = from + dir.normalized * (hit.distance - collisionRadius * 0.1f);
        }

        // 滑らかに適用
        float t = 1f - Mathf.Exp(-posSmooth * Time.deltaTime);
        float r = 1f - Mathf.Exp(-rotSmooth * Time.deltaTime);

        transform.position = Vector3.Lerp(transform.position, desiredPos, t);
        transform.rotation = Quaternion.Slerp(transform.rotation, camRot, r);
    }
}
