// Stand-in for the RCC car-controller asset: MissionFail stops the car.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour {
	public bool stopped;
	public void MissionFail () { stopped = true; }
}
