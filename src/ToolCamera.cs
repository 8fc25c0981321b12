/*
 * Orbits and zooms this object around target. Right-drag rotates it about a pivot
 * freeCamZoomHeight above the target, and the mouse wheel moves it along its view direction.
 * Update first turns it to face the target horizontally, but the LookAt at the end of UpdateCamera
 * sets the final rotation each frame. Nothing moves while target is null.
 */
using UnityEngine;

//Attatch this script as a parent to the gameObject camera.
public class ToolCamera : MonoBehaviour
{
    public Transform target;
    [Range(-180, 180)]
    public float rotationY = 0.0f;
    [Range(-180, 180)]
    public float rotationZ = -25.0f;
    public float fov = 50.0f;
    public float Distance = 20.0f;
    public float targetHeight = 1.0f;
    public float followingTime = 10.0f;
    private float radius = 0.5f;

    // 최소 타겟 거리
    private float minTargetDist = 1.0f;

    /// <summary>
    /// 카메라 조작에 사용되는 설정.
    /// </summary>
    protected float freeCamRotateSpeed = 400.0f;
    /// <summary>
    /// This is the distance moved on each frame the wheel reads non-zero.
    /// </summary>
    protected float freeCamZoomValue = 0.5f;
    protected float freeCamZoomHeight = 1.0f;

    private float ClampAngle(float angle, float min, float max)
    {
        // Wraps by only one 360 step, so 400 becomes 40 but -800 becomes -440 before clamping.
        if (angle < -360)
            angle += 360;
        else if (angle > 360)
            angle -= 360;
        return Mathf.Clamp(angle, min, max);
    }

    // Use this for initialization
    void Start()
    {
    }

    void Update()
    {
        if (target != null)
        {
            Vector3 direction = target.transform.position - transform.position;
            direction.y = 0;
            // Skips turning when the horizontal gap is 0.1 or less, where LookRotation would get a
            // near-zero direction.
            if (direction.sqrMagnitude > 0.01f)
            {
                Quaternion lookRotation = Quaternion.LookRotation(direction, Vector3.up);
                transform.rotation = lookRotation;
            }
        }

        // 카메라 조작
        UpdateCamera();
    }

    /// <summary>
    /// 프레임 작업 업데이트 함수.
    /// </summary>
    private void UpdateCamera()
    {
        if (target != null)
        {
            // 타겟의 현재 위치.
            Vector3 position = target.transform.position + (Vector3.up * freeCamZoomHeight);
            
           // 마우스 우측 버튼 클릭 시
            if (Input.GetMouseButton(1))
            {
                float mouseAxisX = Input.GetAxis("Mouse X");
                float mouseAxisY = Input.GetAxis("Mouse Y");

                // Orbiting uses unscaled time, so it still works when Time.timeScale is 0; one
                // axis unit over a 0.02 s frame turns 400 × 0.02 = 8 degrees.
                bool isCameraMoved = (mouseAxisY != 0) || (mouseAxisX != 0);

                // 카메라가 조작되었으면
                if (isCameraMoved)
                {
                    // 좌우 회전.
                    transform.RotateAround(position, Vector3.up,
                        mouseAxisX * Time.unscaledDeltaTime * freeCamRotateSpeed);

                    // 상하 회전.
                    transform.RotateAround(position, transform.right,
                        -mouseAxisY * Time.unscaledDeltaTime * freeCamRotateSpeed);
                }
            }

            // 줌 인채 버튼 입력시
            if (Input.GetAxis("Mouse ScrollWheel") > 0.0f)
            {
                transform.localPosition += transform.forward * freeCamZoomValue;
            }

            // 줌 아웃 버튼 입력시
            if (Input.GetAxis("Mouse ScrollWheel") < 0.0f)
            {
                transform.localPosition -= transform.forward * freeCamZoomValue;
            }

            // 주시 지점 조정.
            transform.LookAt(position);
        }
    }

    // 충돌 좌표를 구해온다.
    Vector3 GetResultPos(Vector3 _pos, Vector3 _dir, float _distance, float _radius)
    {
        // Sphere-casts up to _distance. A hit closer than minTargetDist to the target horizontally
        // is ignored, so a hit 0.6 away returns the full-length point _pos + _dir * _distance.
        RaycastHit hit;
        if (Physics.SphereCast(_pos, radius, _dir, out hit, _distance))
        {
            Vector3 v = hit.point - target.transform.position;
            v.y = 0;

            if (v.magnitude < minTargetDist)
            {
                return _pos + (_dir * _distance);
            }

            return hit.point;
        }
        
        return _pos + _dir * _distance;
    }

    void FixedUpdate()
    {        
    }
}
