/*
 * Releases enemies in timed waves and reports when every wave is dead. Each frame, members of the
 * current wave whose delay has passed are aggroed if they are still hidden sentries. The wave
 * advances when its time limit passes or when all its members and their visible adds have no
 * health. After the last wave, the whole roster is checked; once all of it is dead, complete is
 * set and the component disables itself.
 */
using UnityEngine;

[System.Serializable]
public class Wave {
	public string description;
	public WaveMember[] members;
	public AdvanceCondition conditionToAdvance;
	/// <summary>
	/// Seconds to wait when conditionToAdvance is timeElapsed. Either way, a wave also advances
	/// early once all of its targets are dead.
	/// </summary>
	public float conditionValue;
}

[System.Serializable]
public class WaveMember {
	public Target theTarget;
	public float timeDelay;
	/// <summary>
	/// Copied into the target's tempRangedLockout just before it is aggroed.
	/// </summary>
	public float forcePursuit;
}

[System.Serializable]
public class WaveManager : MonoBehaviour {
	public int currentWave;
	public float waveTimer;
	
	public bool complete;
	
	public Wave[] waves;
	
	void Update () {
		if (currentWave < waves.Length) {
			for (int i=0;i<waves[currentWave].members.Length;i++) {
				if (waveTimer >= waves[currentWave].members[i].timeDelay) {
					// The member's delay test passes every frame from then on. The
					// hidden-and-sentry check limits the aggro to targets that still match both.
					if ((waves[currentWave].members[i].theTarget.hidden)&&(waves[currentWave].members[i].theTarget.myState == TargetState.sentry)) {
						if (waves[currentWave].members[i].theTarget.add == true) {
							waves[currentWave].members[i].theTarget.add = false;
						}
						waves[currentWave].members[i].theTarget.tempRangedLockout = waves[currentWave].members[i].forcePursuit;
						StartCoroutine(waves[currentWave].members[i].theTarget.aggro(0));
					}
				}
			}
			
			// The timer advances after the release loop, so a member with a delay of 0 is released
			// on the wave's first frame.
			waveTimer += Time.deltaTime;
			if ((waves[currentWave].conditionToAdvance == AdvanceCondition.timeElapsed)&&(waveTimer >= waves[currentWave].conditionValue)) {
				currentWave ++;
				waveTimer = 0;
			} else {
				bool dead = true;
				for (int i=0;i<waves[currentWave].members.Length;i++) {
					if (waves[currentWave].members[i].theTarget.health > 0) {
						dead = false;
					}
					if (waves[currentWave].members[i].theTarget.myAdds.Length > 0) {
						for (int j=0;j<waves[currentWave].members[i].theTarget.myAdds.Length;j++) {
							// An add counts as alive only if it has health and is not hidden, so
							// unspawned adds do not hold the wave.
							if ((waves[currentWave].members[i].theTarget.myAdds[j].health > 0)&&(!waves[currentWave].members[i].theTarget.myAdds[j].hidden)) {
								dead = false;
							}
						}
					}
				}
				if (dead == true) {
					currentWave ++;
					waveTimer = 0;
				}
			}
		}
		
		// This also runs in the same frame that the last wave advances. An empty waves array
		// completes at once.
		if (currentWave >= waves.Length) {
			bool overallDead = true;
			for (int h=0;h<waves.Length;h++) {
				for (int k=0;k<waves[h].members.Length;k++) {
					if (waves[h].members[k].theTarget.health > 0) {
						overallDead = false;
					}
					if (waves[h].members[k].theTarget.myAdds.Length > 0) {
						for (int j=0;j<waves[h].members[k].theTarget.myAdds.Length;j++) {
							if ((waves[h].members[k].theTarget.myAdds[j].health > 0)&&(!waves[h].members[k].theTarget.myAdds[j].hidden)) {
								overallDead = false;
							}
						}
					}
				}
			}
			if (overallDead) {
				complete = true;
				enabled = false;
			}
		}
	}
}
