/*
 * A Unity component that only holds a player car and an enemy car.
 */
using UnityEngine;

public class TestCar : MonoBehaviour {

    XCMCarBase mPlayerCar;
	XCMCarBase mEnemyCar;
}
