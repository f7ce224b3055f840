/*
 * After each frame's updates, zeroes the rigidbody's motion and restores the local position
 * captured at Start.
 */
using UnityEngine;
public class StayInPlace : MonoBehaviour
{
	private Vector3 localPos;
	private void Start()
	{
		this.localPos = base.transform.localPosition;
	}
	private void LateUpdate()
	{
		base.GetComponent<Rigidbody2D>().angularVelocity = 0f;
		base.GetComponent<Rigidbody2D>().velocity = new Vector2(0f, 0f);
		base.transform.localPosition = this.localPos;
	}
}
