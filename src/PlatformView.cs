/*
 * Picks at most one pickup or hazard each time a platform is enabled, and sets the stair mesh from
 * the current environment. The counters are static and shared by every platform. Spacing between
 * shields, powers and hazards is therefore counted across the whole stream of enabled platforms,
 * not per platform.
 */
using UnityEngine;

public class PlatformView : MonoBehaviour {

	public GameObject rubyObject;
	public GameObject shieldObject;
	public GameObject powerObject;
	public GameObject bladeObject;
	public GameObject spikeObject;
	public GameObject laserObject;
	public MeshFilter mesh;
	public static int shieldCount;
	public static int powerCount;
	private static int min = 5;
	private static int count;

	public void Enable(){
		DisableAll ();

		// Checks run in this order and stop at the first that passes: ruby, shield, power, blade,
		// laser, spike. The shield and power counters advance only when their check is reached.
		if (ScoreManager.score > 2) {
			if(IsToShowRuby()){
				rubyObject.SetActive(true);
			}
			else if(IsToShowShield()){				
				shieldObject.SetActive(true);
			}
			else if(IsToShowPower()){
				powerObject.SetActive (true);
			}
			else if(IsToShowBlade()){
				count = 0;
				bladeObject.SetActive(true);
			}
			else if(IsToShowLaser()){
				count = 0;
				laserObject.SetActive(true);
			}
			else if(IsToShowSpike()){
				count = 0;
				spikeObject.SetActive(true);
			}
			// A hazard resets count to 0, and this line makes it 1. With min at 5, the next five
			// platforms (counts 1 to 5) can't get a hazard, and the sixth can.
			count++;
		}
		else
		{
			// At a score of 2 or below only rubies appear, and only in a bonus round.
			if(IsToShowRuby() && GlobalData.isInBonusRound){
				rubyObject.SetActive(true);
			}
		}

		mesh.mesh = EnvironmentController.Instance.environments [EnvironmentController.Instance.index].stairMesh;
	}

	public void Start(){
		mesh.mesh = EnvironmentController.Instance.environments [EnvironmentController.Instance.index].stairMesh;
	}

	void DisableAll(){
		rubyObject.SetActive (false);
		shieldObject.SetActive (false);
		powerObject.SetActive (false);
		laserObject.SetActive (false);
		bladeObject.SetActive (false);
		spikeObject.SetActive (false);
	}

	bool IsToShowRuby(){
		if (rubyObject) {
			// Integer Random.Range excludes its maximum, so 0..8 gives a one-in-nine chance, and
			// the x offset is one of -2, -1, 0 or 1. In a bonus round a ruby always shows.
			if(Random.Range(0,9) == 0 || GlobalData.isInBonusRound){
				rubyObject.transform.localPosition = new Vector3(Random.Range(-2,2), 0, 0);
				return true;
			}			
		}
		return false;
	}

	bool IsToShowShield(){
		shieldCount++;
		if (shieldCount > 15 && !PlayerView.Instance.isInShieldMode && !PlayerView.Instance.isInPowerMode) {
			shieldCount = 0;
			shieldObject.transform.localPosition = new Vector3(Random.Range(-2,2), 0, 0);
			return true;
		}
		return false;
	}

	bool IsToShowPower(){
		if (powerObject) {
			powerCount++;
			if(powerCount > 15 && !PlayerView.Instance.isInShieldMode && !PlayerView.Instance.isInPowerMode && Random.Range(0,9) == 0){
				powerCount = 0;
				powerObject.transform.localPosition = new Vector3(Random.Range(-2,2), 0, 0);
				return true;
			}			
		}
		return false;
	}

	bool IsToShowBlade(){
		if (bladeObject && count > min && !PlayerView.Instance.isInPowerMode && Random.Range(0,9) == 0)
						return true;
				return false;
	}

	bool IsToShowLaser(){
		if (laserObject && count > min && !PlayerView.Instance.isInPowerMode && Random.Range(0,9) == 0)
						return true;
				return false;
	}

	bool IsToShowSpike(){
		if (spikeObject && count > min && Random.Range(0,9) == 0 && !PlayerView.Instance.isInPowerMode)
						return true;
				return false;
	}

}
