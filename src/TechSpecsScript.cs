/*
 * Hides its own object when closeTechSpecs is called.
 */
using UnityEngine;

public class TechSpecsScript : MonoBehaviour
{
	void Start()
	{
	}

	void Update()
	{
	}

	void closeTechSpecs()
	{
		this.gameObject.SetActive(false);
	}
}
