/*
 * Ripples the first joint's position down the chain. A buffer advancing 40/drag joints per second
 * picks the current joint, which moves to the x and y last read from the joint before it and keeps
 * its own z. Past the last joint the buffer wraps to zero, restarting from the first joint.
 * UpdateJoints does a similar copy in one pass, waiting between joints.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class jetstream : MonoBehaviour {
	public Transform root;
	public Transform[] joints;
	bool update = true;
	public float drag;
	int prevJoint, curJoint;
	float jointBuffer;
	Vector3 prevPos;
	// Use this for initialization
	void Start ()
	{
		prevPos = joints[0].position;
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The position is captured the frame after the index changes, from the joint just moved,
		// so the next joint copies it.
		if(prevJoint != curJoint)
		{
			prevPos = joints[curJoint].position;
			prevJoint = curJoint;
		}

		// With drag 40 the current joint advances about once per second.
		jointBuffer += Time.deltaTime / drag * 40f;
		curJoint = Mathf.Min(Mathf.RoundToInt(jointBuffer), joints.Length - 1);
		Debug.Log(curJoint + " / " + jointBuffer);
		if (curJoint != 0) joints[curJoint].position = new Vector3(prevPos.x, prevPos.y, joints[curJoint].position.z);
		if(jointBuffer > joints.Length - 1)
		{
			jointBuffer = 0;
		}
	}

	public IEnumerator UpdateJoints()
	{
		Debug.Log("Update Joints");
		for (int i=0; i < joints.Length; i++)
		{
			if (i != 0)
			{
				joints[i].position = new Vector3(joints[i-1].position.x, joints[i - 1].position.y, joints [i].position.z);
				yield return new WaitForSeconds((drag*0.000001f) / Vector3.Distance(joints[i].position, joints[i-1].position));
			}
			else
			{
				yield return new WaitForSeconds(drag*0.000001f);
			}
		}
		update = true;
	}
}
