/*
 * Draws an editor gizmo for a collider in the scene view: a filled shape in objColor and an
 * outline in wireColor. The shape comes from the colliderType field, not from the collider. Size
 * and rotation come mostly from the parent transform, so the component sits on a child of the
 * scaled, rotated object. Cases that change Gizmos.matrix save it first and restore it afterwards,
 * so later gizmos draw in their usual space.
 */
using UnityEngine;

public class DrawCollider : MonoBehaviour {

	public enum ColliderType{Box,Sphere,Capsule,Mesh,Terrain};
	public ColliderType colliderType;

	public Collider coll;
	public Mesh mesh;

	public Color objColor;
	public Color wireColor;

	void Awake () {	
		
	}
	
	void OnDrawGizmos () {

		// Terrain has no case, so choosing it draws nothing.
		switch(colliderType){
		case ColliderType.Box:
			BoxCollider boxColl=coll.GetComponent<BoxCollider>();
			// Each box axis is scaled by the parent's local scale, e.g. size (2,1,1) under scale
			// (3,1,1) gives a 6 by 1 by 1 box around the world bounds center.
			Vector3 sizeMatr = new Vector3(transform.parent.localScale.x*boxColl.size.x,transform.parent.localScale.y*boxColl.size.y,transform.parent.localScale.z*boxColl.size.z);
			Matrix4x4 trsBox=Matrix4x4.TRS(coll.bounds.center, transform.parent.rotation, sizeMatr);
			Matrix4x4 boxGizmosMatrix = Gizmos.matrix;
			Gizmos.matrix *= trsBox;
			Gizmos.color=objColor;
			Gizmos.DrawCube(Vector3.zero, Vector3.one);
			Gizmos.color=wireColor;
			Gizmos.DrawWireCube(Vector3.zero, Vector3.one);
			Gizmos.matrix = boxGizmosMatrix;
			break;
		case ColliderType.Sphere:
			Gizmos.color=objColor;
			Gizmos.DrawSphere(transform.position+coll.GetComponent<SphereCollider>().center, coll.GetComponent<SphereCollider>().radius);
			Gizmos.color=wireColor;
			Gizmos.DrawWireSphere(transform.position+coll.GetComponent<SphereCollider>().center, coll.GetComponent<SphereCollider>().radius);
			break;
		case ColliderType.Capsule:
			CapsuleCollider capsColl = coll.GetComponent<CapsuleCollider>();
			Gizmos.color=objColor;
			// The capsule is drawn at the parent's position and rotation with unit scale, so its
			// center and axis below are in parent space.
			Matrix4x4 trsCaps=Matrix4x4.TRS(transform.parent.position, transform.parent.rotation, new Vector3(1,1,1));
			Matrix4x4 capsGizmosMatrix = Gizmos.matrix;
			Gizmos.matrix *= trsCaps;
			Vector3 capsDirVector = Vector3.up;
			switch(capsColl.direction){
			case 0:
				capsDirVector=Vector3.right;
				break;
			case 1:
				capsDirVector=Vector3.up;
				break;
			case 2:
				capsDirVector=Vector3.forward;
				break;
			}
			// Factor 0 puts both end spheres on the center when half the height is below the
			// radius, e.g. height 0.8 with radius 0.5; height 2 with radius 0.5 puts them 0.5
			// either side.
			float capsSphereFactor = capsColl.height/2<capsColl.radius ? 0 : 1;
			Gizmos.DrawSphere(capsColl.center+capsDirVector*(capsColl.height/2-capsColl.radius)*capsSphereFactor,capsColl.radius);
			Gizmos.DrawSphere(capsColl.center-capsDirVector*(capsColl.height/2-capsColl.radius)*capsSphereFactor,capsColl.radius);
			DebugExtension.DrawCapsule(capsColl.center+capsDirVector*capsColl.height/2, capsColl.center-capsDirVector*capsColl.height/2, wireColor, capsColl.radius*(transform.parent.localScale.x+transform.parent.localScale.z-1));
			Gizmos.matrix = capsGizmosMatrix;
			break;
		case ColliderType.Mesh:
			Gizmos.color=objColor;
			Gizmos.DrawMesh(mesh,transform.position,transform.rotation,transform.parent.localScale);
			Gizmos.color=wireColor;
			Gizmos.DrawWireMesh(mesh,transform.position,transform.rotation,transform.parent.localScale);
			break;
		}
	}
}
