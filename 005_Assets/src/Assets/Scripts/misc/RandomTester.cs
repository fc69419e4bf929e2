/*
 * Samples Random.Range(0, 3) once per frame for 30 frames into mas, then on the next frame counts
 * transitions between consecutive samples and logs all nine counts.
 */
using UnityEngine;
using Obravel.Logger;

public class RandomTester : MonoBehaviour {
	
	int[] mas;
	int[,] arr;
	int range = 3;
	int count = 30;
	
	int current = 0;
	
	
	// Use this for initialization
	void Start () {
		mas = new int[count];
		arr = new int[range, range];
	}
	
	// Update is called once per frame
	void Update () {
		if (current < count) {
			mas[current] = Random.Range(0, range);
		} else if (current == count) {
			for (int i = 0; i < count-1; ++i) {
				// 30 samples give 29 consecutive pairs; arr[a, b] counts how often value a was
				// followed by b.
				arr[mas[i], mas[i+1]]++;
			}
			for (int i = 0; i < range; ++i) {
				for (int j = 0; j < range; ++j) {
					Log.i("" + i + " -> " + j + " = " + arr[i, j]);
				}
			}
		} 
		++current;
		
		
	}
}
