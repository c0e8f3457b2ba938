/*
 * Copies three wave settings into the material's shader properties when the component starts, in
 * edit mode too because of ExecuteInEditMode. Later field changes are not pushed until Start runs
 * again.
 */
using UnityEngine;

//==========================================================================
[ExecuteInEditMode]
public class WaterLevelProperties : MonoBehaviour {
	public Material material;
	public float waveFactor = 1f;
	public float waveBendSpeed = 1f;
	public float waveBendHeight = 0.2f;

	//---------------------------------------------------------------
	public void Start() {
		material.SetFloat ("_WaveFactor", waveFactor);
		material.SetFloat ("_WaveBendSpeed", waveBendSpeed);
		material.SetFloat ("_WaveBendHeight", waveBendHeight);
	}
}
