/*
 * Orbits this object around a target while the left mouse button is held. Start takes the starting
 * distance to the target as the radius. Each dragged frame rotates the object about the axis by
 * the mouse's horizontal movement, then eases it back toward that radius.
 */
using UnityEngine;

public class cameraOrbit : MonoBehaviour
{
    float rot;
    float anchor;
    float prevRot;
    public Transform target;
    public Vector3 axis = Vector3.up;
    public float radius = 2.0f;
    public float radiusSpeed = 0.5f;
    public float rotationSpeed = 80.0f;
    // Start is called before the first frame update
    void Start()
    {
        radius = Vector3.Distance(transform.position, target.position);
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            anchor = transform.rotation.y;
            prevRot = Input.mousePosition.x;
        }

        if (Input.GetMouseButton(0))
        {
            // Each pixel of horizontal drag since the last frame gives 0.1 degree of rotation, so
            // a 50-pixel move in one frame turns the view 5 degrees.
            rot = (Input.mousePosition.x - prevRot) * .1f;
            Debug.Log(anchor + "/" + rot + "/" + prevRot + "/" + Input.mousePosition.x);
            prevRot = Input.mousePosition.x;
            transform.RotateAround(target.position, axis, rot);
            var desiredPosition = (transform.position - target.position).normalized * radius + target.position;
            transform.position = Vector3.MoveTowards(transform.position, desiredPosition, Time.deltaTime * radiusSpeed);
        }
    }
}
