/*
 * Builds a subdivided ProBuilder plane in Start, then each frame drifts this transform across the
 * plane with Perlin noise and paints blue the face whose centre lies nearest to it. The previously
 * highlighted face is set back to white before the search, so only one face is blue at a time. The
 * search runs in the plane's local space because FaceCenter averages local vertex positions.
 */
using UnityEngine;
using ProBuilder2.Common;

/**
 * This example will move the transform around, and highlight the face of the attached ProBuilder object
 * nearest to the object's position.
 */
public class HighlightNearestFace : MonoBehaviour
{
	pb_Object target;					// The object we're going to be working with.
	ProBuilder2.Common.pb_Face nearest = null;	// The closest face.
	public float travel = 50f;			// The distance that the transform will travel on XZ plane.
	public float speed = .2f;			// How fast we're going to make the transform move.

	void Start()
	{
		// Generate a new ProBuilder plane 50 units wide and 50 tall, with 25 subdivisions.
		target = pb_ShapeGenerator.PlaneGenerator(travel, travel, 25, 25, Axis.Up, false);
		
		// Assign the Default material, which is a vertex color shader, to every face in the mesh.
		target.SetFaceMaterial(target.faces, pb_Constant.DefaultMaterial);

		// Move the plane so that its bottom left corner is positioned at the world origin.
		target.transform.position = new Vector3(travel * .5f, 0f, travel * .5f);

		// Update the mesh with the changes we've made, and recalculate the bounds, normals, and center.
		target.ToMesh();
		target.Refresh();

		// And move the camera into view.
		Camera cam = Camera.main;
		// This fixed position and 65° pitch frame the default 50-unit plane; they do not follow
		// travel.
		cam.transform.position = new Vector3(25f, 40f, 0f);
		cam.transform.localRotation = Quaternion.Euler(new Vector3(65f,0f,0f));
	}

	void Update()
	{
		// We're going to move the attached transform around the xz plane using the Perlin noise 
		// function.
		float t = Time.time * speed;
		// PerlinNoise stays roughly within 0..1, so x and z span about 0..travel. Sampling z one
		// unit further along keeps it from tracking x, and a y of 2 keeps the point above the
		// plane.
		Vector3 pos = new Vector3(Mathf.PerlinNoise(t,t) * travel, 2f, Mathf.PerlinNoise(t+1f, t+1f) * travel);
		transform.position = pos;

		// If our mesh target is missing, give up.
		if(target == null)
		{
			Debug.LogWarning("Missing the ProBuilder Mesh target!");
			return;
		}
		
		// Convert transform position to the local space of the ProBuilder object
		Vector3 p = target.transform.InverseTransformPoint(transform.position);

		// If the nearest face was highlighted last frame, re-assign it's color.
		if(nearest != null)
		{
			target.SetFaceColor(nearest, Color.white);
		}

		int len = target.faces.Length;				// cache len
		float dist = Mathf.Infinity;				// hold the current closest distance
		nearest = target.faces[0];					// default the nearest face to the first face
		
		// Loop through every face, and compare the face center to the cached local position.
		for(int i = 0; i < len; i++)
		{
			// Distance is measured to the face's vertex average, not to the nearest point on its
			// surface.
			float d = Vector3.Distance(p, FaceCenter(target, target.faces[i]));
			if(d < dist)
			{
				dist = d;					// new closest value
				nearest = target.faces[i];	// cache this face as the closest
			}
		}

		// Set the new nearest face's color blue
		target.SetFaceColor(nearest, Color.blue);

		// Update the Color buffer with target's color changes
		target.RefreshColors();
	}
	
	Vector3 FaceCenter(pb_Object pb, ProBuilder2.Common.pb_Face face)
	{
		Vector3[] v = pb.vertices;
		Vector3 used = Vector3.zero;
		
		// distinctIndices counts each corner once, so a quad's centre is the mean of its four
		// corners and shared triangle corners are not weighted twice.
		foreach(int i in face.distinctIndices)
		{
			used.x += v[i].x;
			used.y += v[i].y;
			used.z += v[i].z;
		}
		float denom = face.distinctIndices.Length;
		used.x /= denom;
		used.y /= denom;
		used.z /= denom;
		return used;
	}
}
