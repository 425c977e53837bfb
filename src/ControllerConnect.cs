using Photon;
using UnityEngine;

/// <summary>
/// Holds no behaviour.
/// </summary>
public class ControllerConnect : Photon.MonoBehaviour
{


	// Use this for initialization
	void Start()
	{

	}

}
