/*
 * Moves an object each frame along a random direction chosen once in Start, optionally masked per
 * axis by axis, offset by baseDir, and given a gravity drift.
 */
using UnityEngine;

public class CFX_Demo_RandomDirectionTranslate : MonoBehaviour
{
	public bool gravity;
	Vector3 dir;
	public float speed = 30f;
	public Vector3 baseDir = Vector3.zero;
	public Vector3 axis = Vector3.forward;

	void Start()
	{
		dir = new Vector3 (Random.Range (0f, 360f), Random.Range (0f, 360f), Random.Range (0f, 360f)).normalized;
		dir.Scale(axis);
		dir += baseDir;
	}

	void Update()
	{
		transform.Translate (dir * speed * Time.deltaTime);
		if (gravity)
			transform.Translate (Physics.gravity * Time.deltaTime);
	}
}
