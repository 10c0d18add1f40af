/*
 * Activates both assigned label objects once at Start; nothing here deactivates them.
 */
using UnityEngine;

public class Test_UILabel_Hide : MonoBehaviour {

	public GameObject Test_Lables;
	public GameObject Test_OnOff_Lables;

	// Use this for initialization
	void Start () {
	
		showAllTestUILables();
	}


	void showAllTestUILables(){

		Test_OnOff_Lables.SetActive( true );
		Test_Lables.SetActive( true );
	}
}
