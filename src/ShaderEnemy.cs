/*
 * Gives visual feedback on an enemy's mesh. For two seconds after unDieOn, it swaps between its
 * own shader and a transparent one every 0.15 seconds. HitDamage tints it red for half a second
 * and suspends that swapping meanwhile. Outside both, Update keeps the original shader and a white
 * color.
 */
using UnityEngine;
using System.Collections;

public class ShaderEnemy : MonoBehaviour {
	Shader shader1;
	Shader shader2;
	bool switchShader = true;
	float timeDelay;
	bool unDie;
	bool hitDamage;
	
	void Awake() {
		shader1 = GetComponent<SkinnedMeshRenderer>().material.shader;
		shader2 = Shader.Find("Transparent/Diffuse");
	}

	void Update() {
		if(!hitDamage) {
			if(unDie) {
				timeDelay += Time.deltaTime;
				// timeDelay resets on each swap, so the two-second window gives about 13 toggles.
				if(timeDelay >= 0.15f) {
					switchShader = !switchShader;
					ChangeShader(switchShader);
					timeDelay = 0;
				}
			}
			else {
				ChangeShader(false);
				timeDelay = 0;
			}
		}
	}

	public void ChangeShader(bool transparent) {
		if(transparent) {
			renderer.material.shader = shader2;
			// Color.clear has zero alpha, so with the transparent shader the mesh disappears.
			renderer.material.color = Color.clear;
		}
		else {
			renderer.material.shader = shader1;
			renderer.material.color = Color.white;
		}
	}

	public IEnumerator unDieOn() {
		unDie = true;
		yield return new WaitForSeconds(2);
		unDie = false;

		yield return 0;
	}

	public IEnumerator HitDamage() {
		hitDamage = true;
		renderer.material.color = new Color(1,0.5f,0.5f,1);
		yield return new WaitForSeconds(0.5f);
		hitDamage = false;
		renderer.material.color = Color.white;

		yield return 0;
	}
}
