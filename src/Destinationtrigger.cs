/*
 * Destroys a tutorial trigger when the player enters it and makes GameController advance the
 * tutorial by one step.
 */
using UnityEngine; 
public class Destinationtrigger : MonoBehaviour { 

	void OnTriggerEnter(Collider col)  
	{ 
		if(col.gameObject.tag == "Player" && this.gameObject.tag == "Tutorialtri"){ 
			Destroy(this.gameObject);
			GameController._instance.Tutorialreach = true;
		} 
	} 
}
