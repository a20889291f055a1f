/*
 * Sweeps a sphere of radius skinWidth along the path the rigidbody covered since the last physics
 * step, so fast contacts between frames are still found. A hit on an object tagged Player sends
 * Hit, with that transform, to this object's components.
 */
using UnityEngine;

public class orbCollision : MonoBehaviour
{

	// Detect collisions between the GameObjects with Colliders attached
	public bool sendTriggerMessage = false;
	/// <summary>
	/// -1 sets every bit, so all layers are tested.
	/// </summary>
	public LayerMask layerMask = -1;
	public float skinWidth = 0.1f;

	private float minimumExtent;
	private Vector3 previousPosition;
	private Rigidbody myRigidbody;
	private Collider myCollider;
	// initialize values
	void Start()
	{
		myRigidbody = GetComponent<Rigidbody>();
		myCollider = GetComponent<Collider>();
		previousPosition = myRigidbody.position;

		minimumExtent = Mathf.Min(Mathf.Min(myCollider.bounds.extents.x, myCollider.bounds.extents.y), myCollider.bounds.extents.z);

	}

	void FixedUpdate()
	{
		// On the first step the movement is zero, so the cast covers no distance.
		Vector3 movementThisStep = (myRigidbody.position - previousPosition);
		float movementSqrMagnitude = movementThisStep.sqrMagnitude;
		float movementMagnitude = Mathf.Sqrt(movementSqrMagnitude);

		RaycastHit hit;
		if (Physics.SphereCast(previousPosition, skinWidth, movementThisStep, out hit, movementMagnitude, layerMask.value))
		{
			if (hit.transform.tag == "Player")
			{
				transform.SendMessage("Hit", hit.transform);
			}
		}
		// Stored after the cast, so the next step sweeps from here.
		previousPosition = myRigidbody.position;
	}
}
