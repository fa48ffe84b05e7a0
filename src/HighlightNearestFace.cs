/*
 * Moves this object along a Perlin noise path over a generated grid plane and paints the plane
 * face whose center is nearest to it blue, resetting the previous face to white. Start builds the
 * plane once and caches it in target. Each Update moves the object, converts its position into the
 * plane's local space, scans every face center and repaints the colors. FaceCenter returns centers
 * in the same local space, which is what makes the distance comparison valid.
 */
using UnityEngine;
using ProBuilder2.Common;
using ProBuilder2.MeshOperations;

public class HighlightNearestFace : MonoBehaviour
{
	pb_Object target;		// cache this (for efficiency on GetComponent calls)
	pb_Face nearest;		// previous highlighted face
	
	// simple perlin noise demo.  move a cube around the plane and have it's nearest face light up in blue.
	public float travel = 50f;		// how far in world units can the cube travel
	public float speed = .2f;		// speed at which the cube moves
	
	void Start()
	{
		// create a plane to walk around on
		target = pb_ShapeGenerator.PlaneGenerator(travel,travel,25,25,Axis.Up, false);
		// tell it to use the default material
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);
		// move it so that the corner is at 0,0,0
		target.transform.position = new Vector3(travel * .5f, 0, travel * .5f);
		
		// build the mesh so we can see it
		target.ToMesh();
		target.Refresh();
		
		// set the camera to a nice overhead view
		Camera c = Camera.main;
		c.transform.position = new Vector3(25f,40f,0f);
		c.transform.localRotation = Quaternion.Euler(new Vector3(65f,0f,0f));
	}
	
	void Update()
	{
		// PerlinNoise returns roughly 0..1, so each coordinate stays roughly within 0..travel.
		// With speed 0.2, after 10 seconds t is 2, and the second sample reads the noise one unit
		// further along.
		float t = Time.time * speed;
		Vector3 pos = new Vector3( Mathf.PerlinNoise(t, t) * travel, 2f, Mathf.PerlinNoise(t+1f, t+1f) * travel);	// second perlin width differenet (but related) range so it's not symetrical

		transform.position = pos;	// move the cube to it's new perlin spot
		
		// we have no target!  can't run this algorithm
		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}
		
		// Face centers are in the plane's local space, so the cube position is converted to match
		// before any distance is compared.
		Vector3 local = target.transform.InverseTransformPoint( transform.position );

		// unhighlight the previous face if any
		if(nearest != null)
			target.SetFaceColor( nearest, Color.white );

		int len = target.faces.Length;
		// Starting from infinity makes the first face always win the first comparison; because the
		// test is strict, ties keep the earlier face.
		float min = Mathf.Infinity;
		nearest = target.faces[0];	// if the plane is modified during play this will go out of bounds
		
		// loop through all of the faces and find the center of it
		// compare that center to the transform's current position and find the minumum distance
		for(int i = 0; i < len; i++)
		{
			float dis = Vector3.Distance(local, FaceCenter( target, target.faces[i] ));
			if(dis < min)
			{
				min = dis;
				nearest = target.faces[i];
			}
		}
		
		// highlight blue
		target.SetFaceColor( nearest, Color.blue );
		// Colors reach the mesh only here, after both the reset to white and the blue highlight,
		// so the two changes show in the same frame.
		target.RefreshColors();
	}
	
	// returns the local space center of a face
	Vector3 FaceCenter(pb_Object pb, pb_Face face)
	{
		Vector3[] v = pb.vertices;
		Vector3 cen = Vector3.zero;
		
		foreach(int i in face.distinctIndices)
		{	// leave the 1/n to last to preserve floating point precision
			cen.x += v[i].x;
			cen.y += v[i].y;
			cen.z += v[i].z;
		}

		// For a quad with four distinct indices, each axis sums four vertices and is then divided
		// by 4.
		float l = face.distinctIndices.Length;
		cen.x /= l;
		cen.y /= l;
		cen.z /= l;

		return cen;
	}
}
