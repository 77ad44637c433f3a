/*
 * Keeps the camera at the offset from target it had in Awake. Each LateUpdate it eases toward that
 * spot with SmoothDamp over about smoothTime seconds, after the target has moved.
 */
using UnityEngine;

public class SmoothCameraFollow : MonoBehaviour
{
    private Vector3 _offset;
    private Vector3 _currentVelocity = Vector3.zero;

    [SerializeField] private Transform target;
    [SerializeField] private float smoothTime;

    private void Awake()
    {
        _offset = transform.position - target.position;
    }

    private void LateUpdate()
    {
        var targetPosition = target.position + _offset;
        transform.position = Vector3.SmoothDamp(transform.position, targetPosition, ref _currentVelocity, smoothTime);
    }
}
