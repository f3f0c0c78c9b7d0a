/*
 * Moves a rigidbody toward randomly chosen waypoints at a constant speed in the horizontal plane,
 * turning it to face its direction of travel.
 */
using UnityEngine;

public class SkinnedMeshMovements : MonoBehaviour {

	public Transform[] waypoints;
	public float speed = 3.0f;

	private Rigidbody rigidBody;
	private int index;

	void Start () {
		rigidBody = GetComponent<Rigidbody>();
		NewDestination();
	}

	void Update () {

		// y is zeroed after normalising, so a waypoint above or below the object lowers its
		// horizontal speed below speed.
		Vector3 direction = speed * Vector3.Normalize(waypoints[index].position - transform.position);
		direction.y = 0.0f;
		transform.rotation = Quaternion.LookRotation(direction);
		rigidBody.velocity = direction;
		// Within a unit of the waypoint, another one is picked.
		if ((waypoints[index].position - transform.position).magnitude < 1.0f)
			NewDestination();
	}

	void NewDestination()
	{
		// The same waypoint can be picked again. The unit-length velocity set here is overwritten
		// by the next Update.
		index = Random.Range (0,waypoints.Length);
		rigidBody.velocity = Vector3.Normalize(waypoints[index].position-transform.position);
	}
}
