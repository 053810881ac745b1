/*
 * Turns each child of this object into an empty placeholder under a new root object named
 * folderName. Each placeholder keeps the child's name and position and gets a PrefabRef pointing
 * at resourcePath combined with that name. One second later, cleanup removes every SphereCollider
 * under that root and then removes this component.
 */
using UnityEngine;
using System.IO;

public class ReferenceCreator : MonoBehaviour {

	public string resourcePath;
	public string folderName;
	GameObject folder;
	public float colliderRadius = 1;

	protected void Start()
	{
        createReferences();
	}
	protected void createReferences()
	{
		folder = new GameObject();
		folder.name = folderName;
		for (int i=0;i<transform.GetChildCount();i++)
		{
			Transform trans = transform.GetChild(i);
			GameObject obj = new GameObject();
			obj.name = trans.gameObject.name;
			obj.transform.position = trans.position;
			obj.transform.parent = folder.transform;
			PrefabRef refer = obj.AddComponent<PrefabRef>();
			// Path.Combine joins with the platform's separator.
			refer.resourceName = Path.Combine(resourcePath, obj.name);
			refer.radius = colliderRadius;
		}

		// Invoke finds the method by name, so renaming cleanup breaks this call silently.
		Invoke("cleanup", 1);
        print("creation completed");

	}
	
	void cleanup()
	{
        print("cleanup");
	
		SphereCollider[] colliders = folder.GetComponentsInChildren<SphereCollider>();
		foreach (SphereCollider collider in colliders)
		{
            print("destroy collider");
			Destroy(collider);
		}
		Destroy(this);
	}

}
