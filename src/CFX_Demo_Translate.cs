/*
 * Gives the object a random local rotation in Start, limited to the axes set in rotation, then
 * moves it each frame along axis in its own space.
 */
using UnityEngine;

public class CFX_Demo_Translate : MonoBehaviour
{
	public bool gravity;
	Vector3 dir;
	public float speed = 30f;
	public Vector3 rotation = Vector3.forward;
	public Vector3 axis = Vector3.forward;

	void Start()
	{
		dir = new Vector3 (Random.Range (0f, 360f), Random.Range (0f, 360f), Random.Range (0f, 360f));
		dir.Scale(rotation);
		transform.localEulerAngles = dir;
	}

	void Update()
	{
		transform.Translate (axis * speed * Time.deltaTime, Space.Self);
	}
}
