/*
 * On Awake, deactivates every listed object and then activates a random number of distinct ones,
 * drawn without replacement from a shrinking pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomObjectEnabler : MonoBehaviour {

	public GameObject[] gameObjects;
	public int minAmount;
	public int maxAmount;

	void Awake()
	{
		List<GameObject> objectPool = new List<GameObject> (gameObjects);
		List<GameObject> result = new List<GameObject>();

		// Integer Random.Range excludes its upper bound, so the +1 makes maxAmount reachable: 1
		// and 3 give 1, 2 or 3. The loop stops early if the pool runs out.
		int amount = Random.Range(minAmount, maxAmount + 1);

		foreach (GameObject go in gameObjects)
			go.SetActive(false);

		while (amount > 0) {

			if (objectPool.Count == 0)
				break;

			int i = Random.Range (0, objectPool.Count);			
			GameObject go = objectPool [i];

			objectPool.Remove (go);
			go.SetActive (true);

			amount--;
		}
			
	}

}
