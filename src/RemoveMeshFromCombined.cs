/*
 * At Start, asks meshModifier to remove each listed instance ID from its combined mesh, once per
 * ID, in list order.
 */
using LunarCatsStudio.SuperCombiner;
using UnityEngine;
using System.Collections.Generic;

public class RemoveMeshFromCombined : MonoBehaviour {
    
    public CombinedMeshModification meshModifier;
	public List<int> instanceID=new List<int>();
	    
    void Start () {

		foreach(int id in instanceID)
		  meshModifier.RemoveFromCombined(id);
    }
}
