using UnityEngine;

// Its children are the five player vehicles; the one chosen in bike selection is played.
public class VehicleManagerCargo : MonoBehaviour {

	void Awake () {
		GameConstantsLocal.player = transform.GetChild (GameConstantsLocal.selectedVehicle).gameObject;
		GameConstantsLocal.player.SetActive (true);
	}
}
