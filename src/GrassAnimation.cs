/*
 * Sways grass each frame by rewriting mesh vertices with sine offsets from the rest positions
 * cached in Awake, driven by accumulated wind time. It runs only while the foliage-animation
 * setting is on and the camera is within 120 units; turning the setting off disables the
 * component.
 */
using System;
using UnityEngine;

[Serializable]
public class GrassAnimation : MonoBehaviour
{
	public Mesh myMesh;
	public Vector3[] myVertices;
	public float verticalSinSize;
	public float groundPlane;
	public float timeElapse;
	public float windSpeed = 4f;
	public float bending = 0.02f;
	public float bendingOffsetValue = 0.1f;
	public float animationOffsetValue = 0.5f;
	public float depthOffsetValue = 0.8f;
	public float verticalSway = 0.5f;
	public float verticalSwayTiming = 1.5f;
	public Vector3[] vertexRoots;
	public AnimationCurve animationCurve;
	public MotherBrain_Ground motherBrain;
	private Transform myTransform;

	public void Awake()
	{
		myMesh = ((MeshFilter)GetComponent(typeof(MeshFilter))).mesh;
		// Offsets are always added to these rest positions, so sway never accumulates from frame
		// to frame.
		vertexRoots = myMesh.vertices;
		myTransform = transform;
	}

	public void Start()
	{
		motherBrain = GameObject.Find("**MOTHERBRAIN").GetComponent(typeof(MotherBrain_Ground)) as MotherBrain_Ground;
	}

	public void Update()
	{
		if(motherBrain && motherBrain.DB && motherBrain.DB.foliageAnimation)
		{
			if(Vector3.Distance(myTransform.position, motherBrain.cameraTransform.position) <= 120)
			{
				timeElapse += Time.deltaTime * windSpeed;
				myVertices = myMesh.vertices;

				for(var i = 0; i < myVertices.Length; i++)
				{
					// Vertices at or below groundPlane stay put, anchoring the base.
					if(myVertices[i].y > groundPlane)
					{
						var phase = timeElapse - myVertices[i].y * verticalSinSize;
	
						// With defaults, x swings between root.x+0.08 and root.x+0.12: the sine is
						// scaled by 0.02 and shifted by 0.1.
						myVertices[i].x = bendingOffsetValue + (vertexRoots[i].x + Mathf.Sin(phase - vertexRoots[i].x * animationOffsetValue - vertexRoots[i].z * depthOffsetValue) * bending);
						// Vertical amplitude is verticalSway*bending*0.5, 0.005 with defaults;
						// phase uses last frame's written height.
						myVertices[i].y = vertexRoots[i].y + verticalSway * (Mathf.Sin(phase - verticalSwayTiming - vertexRoots[i].x * animationOffsetValue) * (bending * 0.5f));
					}
				}

				myMesh.vertices = myVertices;
			}
		}
		else if(motherBrain && motherBrain.DB && !motherBrain.DB.foliageAnimation)
			enabled = false;
	}

}
