/*
 * Runs survival mode as one coroutine: after a start banner and delay, it rolls a random enemy
 * pattern each round, launches that pattern's spawns as separate coroutines, and waits before
 * rolling again, for as long as PlayerManager.alive holds. Difficulty lives in class fields shared
 * with the rest of LevelSpawner: _timeDelay shrinks each round toward _timeDelayMin, and
 * _delayedDiff counts rounds so the pattern range can widen to 32 for some selected ships. Path
 * patterns fill one shared ArrayList, so each pattern adds its points right before the addPath
 * call that consumes them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public partial class LevelSpawner : MonoBehaviour
{

	/// <summary>
	/// PlayerManager.alive is tested only at the top of each round, so a round already under way
	/// still runs its waits and any spawns queued after them before the loop ends.
	/// </summary>
	IEnumerator startLevelSurvival ()
	{
		// This list is shared by every path-based pattern; addPath empties it after each copy, so
		// every path holds only the points added for it.
		var arrPath = new ArrayList();
		spawnMessage(messageInfo, "Survival", 8, new Vector2 (CENTER, -1.5f));
		// Nothing is rolled or spawned until this start delay has passed.
		yield return new WaitForSeconds (TIME_START);

/*******************************LEVELS********************************/
		while (PlayerManager.alive) {

			// This is a field rather than a local, so this method never resets it; it grows by one
			// per round, and the widening below first applies on round 101.
			_delayedDiff++;
			//instant difficulty gained after a while
			if (_delayedDiff > 100) {
				// This is checked again every round after the threshold, so setting the value
				// repeatedly does no harm; without either ship flag, the range keeps whatever
				// value _randomEnemiesLength already holds.
				if (Game.UPGRADES_SELECTED_SHIP_3 || Game.UPGRADES_SELECTED_SHIP_4) {
					_randomEnemiesLength = 32;
				}
			}

			//randomly selects an enemy pattern up to the current max enemy pattern
			_randomEnemies = Random.Range (-1, _randomEnemiesLength + 1);

			//increase difficulty over time
			if (_timeDelay > _timeDelayMin) {
				// The check comes before the subtraction, so the delay can end below the minimum
				// by less than one step; for example, 1.0 with min 0.9 and step 0.3 becomes 0.7
				// and then stops shrinking.
				_timeDelay -= _timeDecrease;
			}

			//enemies
			switch (_randomEnemies) {

			// The integer Random.Range excludes its upper bound, so the roll runs from -1 to
			// _randomEnemiesLength; -1, and any value above 32, matches no case, so that round
			// spawns nothing and only waits _timeDelay. With a length of 32 there are 34 outcomes,
			// and one of them is idle.
			case 0:
				arrPath.Add (new Vector3 (RIGHT_OUT, TOP_OUT));
				arrPath.Add (new Vector3 (LEFT, CENTER));
				arrPath.Add (new Vector3 (CENTER, BOTTOM_OUT));
				// spawnEnemy runs as its own coroutine, so this round does not wait for the path
				// enemies; the 3 s wait below starts at once.
				StartCoroutine (spawnEnemy (enemy0, addPath (arrPath), default(Quaternion), 4, 2, 1, iTween.LoopType.loop, iTween.EaseType.linear, true, false));
				// A yield inside a case pauses the whole loop, so this round lasts 3 s plus
				// _timeDelay.
				yield return new WaitForSeconds (3);
				// These three columns start in the same frame with equal timing arguments; only
				// the middle one uses enemy1.
				StartCoroutine (spawnEnemy (enemy0, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 5, 4, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy1, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 5, 4, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy0, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 5, 4, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 1:
				// Two enemy1 streams cross the screen in opposite directions at two heights.
				StartCoroutine (spawnEnemy (enemy1, new Vector2 (LEFT_OUT, TOP_HALF), new Vector2 (RIGHT_OUT, TOP_HALF), default(Quaternion), 4, 6, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy1, new Vector2 (RIGHT_OUT, CENTER), new Vector2 (LEFT_OUT, CENTER), default(Quaternion), 4, 6, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 2:
				arrPath.Add (new Vector3 (RIGHT_OUT, TOP_OUT));
				arrPath.Add (new Vector3 (LEFT, CENTER));
				arrPath.Add (new Vector3 (RIGHT, BOTTOM_OUT));
				StartCoroutine (spawnEnemy (enemy2, addPath (arrPath), default(Quaternion), 6, 4, 1, iTween.LoopType.loop, iTween.EaseType.linear, true, false));
					// The second path is launched 3 s after the first and mirrors it vertically,
					// starting from the bottom.
					yield return new WaitForSeconds (3);
					// The first addPath emptied the list, so this path holds these three points.
					arrPath.Add (new Vector3 (RIGHT_OUT, BOTTOM_OUT));
					arrPath.Add (new Vector3 (LEFT, TOP_HALF));
					arrPath.Add (new Vector3 (RIGHT_OUT, TOP));
					StartCoroutine (spawnEnemy (enemy2, addPath (arrPath), default(Quaternion), 6, 4, 1, iTween.LoopType.loop, iTween.EaseType.linear, true, false));
				break;


			case 3:
				StartCoroutine (spawnEnemy (enemy3, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 5, 3, 1, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy3, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 5, 3, 1, iTween.LoopType.none, true, false));
				break;


			case 4:
				// With iTween.LoopType.pingPong, each of these tweens moves back and forth between
				// its two endpoints instead of stopping at the end.
				StartCoroutine (spawnEnemy (enemy4, new Vector2 (RIGHT_OUT, TOP_HALF), new Vector2 (LEFT_OUT, TOP_HALF), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.pingPong, false, false));
				StartCoroutine (spawnEnemy (enemy4, new Vector2 (LEFT_OUT, TOP), new Vector2 (RIGHT_OUT, TOP), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.pingPong, false, false));
				break;


			case 5:
				arrPath.Add (new Vector3 (LEFT_OUT, TOP_HALF));
				arrPath.Add (new Vector3 (RIGHT, TOP_HALF));
				arrPath.Add (new Vector3 (LEFT, TOP_HALF));
				arrPath.Add (new Vector3 (CENTER, BOTTOM_OUT));
				StartCoroutine (spawnEnemy (enemy5, addPath (arrPath), default(Quaternion), 4, 2, 1, iTween.LoopType.loop, iTween.EaseType.linear, true, false));
				break;


			case 6:
				// The two diagonals cross each other; the calls differ in one numeric argument, 18
				// against 20, as well as in their mirrored endpoints.
				StartCoroutine (spawnEnemy (enemy6, new Vector2 (RIGHT, TOP_OUT), new Vector2 (LEFT_OUT, BOTTOM_OUT), default(Quaternion), 18, 1, 1, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy6, new Vector2 (LEFT, TOP_OUT), new Vector2 (RIGHT_OUT, BOTTOM_OUT), default(Quaternion), 20, 1, 1, iTween.LoopType.none, true, false));
				break;


			case 7:
				StartCoroutine (spawnEnemy (enemy7, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 5, 5, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy7, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 5, 5, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 8:
				StartCoroutine (spawnEnemy (enemy8, new Vector2 (LEFT, TOP_OUT), new Vector2 (RIGHT_OUT, BOTTOM_OUT), default(Quaternion), 5, 5, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy8, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 5, 5, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy8, new Vector2 (RIGHT, TOP_OUT), new Vector2 (LEFT_OUT, BOTTOM_OUT), default(Quaternion), 5, 5, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 9:
				// Unlike most patterns, these are given an explicit rotation about z, +90 on the
				// left and -90 on the right.
				StartCoroutine (spawnEnemy (enemy9, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), Quaternion.Euler (0, 0, 90), 8, 1, 0.5f, iTween.LoopType.none, false, false));
				// The right-hand column starts 0.2 s after the left one rather than in the same
				// frame.
				yield return new WaitForSeconds (0.2f);
				StartCoroutine (spawnEnemy (enemy9, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), Quaternion.Euler (0, 0, -90), 8, 1, 0.5f, iTween.LoopType.none, false, false));
				break;


			case 10:
				StartCoroutine (spawnEnemy (enemy10, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 6, 2, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 11:
				StartCoroutine (spawnEnemy (enemy11, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, TOP_HALF), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy11, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, TOP_HALF), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 12:
				StartCoroutine (spawnEnemy (enemy12, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 12, 1, 1, iTween.LoopType.none, true, false));
				break;


			case 13:
				StartCoroutine (spawnEnemy (enemy13, new Vector2 (LEFT_OUT, TOP_OUT), new Vector2 (LEFT, TOP_HALF), default(Quaternion), 10, 1, 1, iTween.LoopType.none, true, false));
				break;


			case 14:
				StartCoroutine (spawnEnemy (enemy14, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 5, 10, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 15:
				StartCoroutine (spawnEnemy (enemy15, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 7, 4, 1, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy15, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 7, 4, 1, iTween.LoopType.none, true, false));
				break;


			case 16:
				StartCoroutine (spawnEnemy (enemy16, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_HALF), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 17:
				// iTween.LoopType.loop makes this tween restart from its first point each time it
				// reaches the end.
				StartCoroutine (spawnEnemy (enemy17, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 5, 1, 1, iTween.LoopType.loop, true, false));
				break;

			case 18:
				StartCoroutine (spawnEnemy (enemy18, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, TOP_HALF), default(Quaternion), 10, 1, 0.5f, iTween.LoopType.none, false, false));
				break;

			case 19:
				StartCoroutine (spawnEnemy (enemy19, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 10, 2, 2, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy19, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 10, 2, 2, iTween.LoopType.none, true, false));
				break;


			case 20:
				StartCoroutine (spawnEnemy (enemy20, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, CENTER), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				// The right-hand enemy follows 3 s after the left one, which lengthens this round
				// by 3 s.
				yield return new WaitForSeconds (3);
				StartCoroutine (spawnEnemy (enemy20, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, CENTER), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				break;


			case 21:
				StartCoroutine (spawnEnemy (enemy21, new Vector2 (LEFT_OUT, TOP_HALF), new Vector2 (RIGHT_OUT, TOP_HALF), default(Quaternion), 8, 1, 1, iTween.LoopType.loop, false, false));
				break;


			case 22:
				StartCoroutine (spawnEnemy (enemy22, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				StartCoroutine (spawnEnemy (enemy22, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				break;

			case 23:
				StartCoroutine (spawnEnemy (enemy23, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 5, 1, 1, iTween.LoopType.loop, false, false));
				// Case 23 pairs a looping enemy23 with two horizontal enemy1 streams running left
				// to right.
				StartCoroutine (spawnEnemy (enemy1, new Vector2 (LEFT_OUT, TOP_HALF), new Vector2 (RIGHT_OUT, TOP_HALF), default(Quaternion), 5, 4, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy1, new Vector2 (LEFT_OUT, CENTER), new Vector2 (RIGHT_OUT, CENTER), default(Quaternion), 5, 4, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 24:
				StartCoroutine (spawnEnemy (enemy24, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, CENTER), default(Quaternion), 8, 1, 1, iTween.LoopType.none, false, false));
				break;


			case 25:
				StartCoroutine (spawnEnemy (enemy25, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 5, 1, 1, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy25, new Vector2 (LEFT, TOP_OUT), new Vector2 (RIGHT_OUT, BOTTOM_OUT), default(Quaternion), 5, 1, 1, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy25, new Vector2 (RIGHT, TOP_OUT), new Vector2 (LEFT_OUT, BOTTOM_OUT), default(Quaternion), 5, 1, 1, iTween.LoopType.none, true, false));
				break;


			case 26:
				StartCoroutine (spawnEnemy (enemy26, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 4, 1, 1, iTween.LoopType.none, false, false));
				// Three single waves arrive 3 s apart (centre, then left, then right), so this
				// round takes 6 s plus _timeDelay.
				yield return new WaitForSeconds (3);
				StartCoroutine (spawnEnemy (enemy26, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 4, 1, 1, iTween.LoopType.none, false, false));
				yield return new WaitForSeconds (3);
				StartCoroutine (spawnEnemy (enemy26, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 4, 1, 1, iTween.LoopType.none, false, false));
				break;


			case 27:
				StartCoroutine (spawnEnemy (enemy27, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 16, 1, 3, iTween.LoopType.none, false, false));
				break;


			case 28:
				StartCoroutine (spawnEnemy (enemy28, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, TOP_HALF), default(Quaternion), 6, 1, 0.5f, iTween.LoopType.none, true, false));
				break;


			case 29:
				StartCoroutine (spawnEnemy (enemy29, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 16, 1, 0.5f, iTween.LoopType.none, true, false));
				StartCoroutine (spawnEnemy (enemy29, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 16, 1, 0.5f, iTween.LoopType.none, true, false));
				// This wait comes after both spawns, so it only extends the pause before the next
				// roll, to 3 s plus _timeDelay.
				yield return new WaitForSeconds (3);
				break;

			case 30:
				StartCoroutine (spawnEnemy (enemy30, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, TOP_HALF), default(Quaternion), 10, 1, 0.5f, iTween.LoopType.none, false, false));
				yield return new WaitForSeconds (3);
				break;


			case 31:
				StartCoroutine (spawnEnemy (enemy31, new Vector2 (CENTER, TOP_OUT), new Vector2 (CENTER, BOTTOM_OUT), default(Quaternion), 14, 1, 0.5f, iTween.LoopType.none, true, false));
				yield return new WaitForSeconds (3);
				break;

			// This case is reachable only when _randomEnemiesLength is at least 32; this method
			// raises it to 32 only after round 100 with ship 3 or 4 selected.
			case 32:
				StartCoroutine (spawnEnemy (enemy32, new Vector2 (LEFT, TOP_OUT), new Vector2 (LEFT, BOTTOM_OUT), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				StartCoroutine (spawnEnemy (enemy32, new Vector2 (RIGHT, TOP_OUT), new Vector2 (RIGHT, BOTTOM_OUT), default(Quaternion), 4, 1, 0.5f, iTween.LoopType.none, false, false));
				break;
			}

			// This uses the delay already reduced at the start of this round, so the gap between
			// rolls shrinks from the first round onward.
			yield return new WaitForSeconds (_timeDelay);
		}
	}
}
