/*
 * Value-type snapshot of a transform's parent, world position, rotation and active flag, which
 * ResetItem writes back onto that same transform.
 */
using UnityEngine;

public struct TransformInformation
{
	Transform item;
	Transform parent;
	Vector3 pos;
	Quaternion rot;
	bool activeSelf;

	public void StoreInfo(Transform item){
		this.item = item;
		this.parent = item.parent;
		this.pos = item.position;
		this.rot = item.rotation;
		this.activeSelf = item.gameObject.activeSelf;
	}

	public void ResetItem(){
		item.parent = this.parent;
		item.position = this.pos;
		item.rotation = this.rot;
		// This also turns back on objects that were deactivated after the snapshot, such as used
		// keys.
		item.gameObject.SetActive(this.activeSelf);
	}
}
