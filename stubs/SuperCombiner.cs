// A plain stand-in of SuperCombiner's CombinedMeshModification: it keeps the instance ids of the
// objects whose meshes are combined into it, and takes one out on request.
using System.Collections.Generic;
using UnityEngine;

namespace LunarCatsStudio.SuperCombiner {

	public class CombinedMeshModification : MonoBehaviour {
		public List<int> instanceIds = new List<int> ();

		public void RemoveFromCombined (int instanceID)
		{
			instanceIds.Remove (instanceID);
			print ("Removed " + instanceID + " from the combined mesh");
		}
	}
}
