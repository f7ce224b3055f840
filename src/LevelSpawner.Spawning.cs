/*
 * Spawns pooled enemies, items and timed text messages for a level, and sets the skybox,
 * LEVEL_COLOR and background camera rotation for the current stage. Enemies come from _poolGame
 * and are moved by iTween, either straight to a point or along a Vector3 path. Each enemy uses one
 * of three modes: face the end point, turn toward the player on every tween update through
 * rotateTowardsTarget, or move without turning. The spawnEnemy coroutines release amount enemies,
 * waiting interval seconds after each one. activeWin stops the startLevel coroutine and spawns the
 * win trigger, while spawnEnemyForWin keeps a single flagged enemy in the goForWin fields.
 */
using UnityEngine;
using System.Collections;

public partial class LevelSpawner : MonoBehaviour {

    #region Init

    /// <summary>
    /// Ends the level's spawning and spawns the win trigger at the origin.
    /// </summary>
    void activeWin()
    {
        // The string form of StopCoroutine only stops a coroutine started as
        // StartCoroutine("startLevel"). spawnEnemy coroutines that are already running are
        // separate and keep going.
        StopCoroutine("startLevel");
        this._poolGame.Spawn("trigger_win", Vector2.zero);
    }

    /// <summary>
    /// Spawns one enemy whose Enemies component is flagged with triggerWin. The enemy is stored in
    /// goForWin and goForWinEnemyComponent, so a second call replaces the stored references.
    /// </summary>
    IEnumerator spawnEnemyForWin(string prefabname, Vector2 spawnPoint, Vector2 moveTo, Quaternion rotate, float moveSpeed, iTween.LoopType loop, bool followPath, bool lookAtPlayer)
    {
        goForWin = this._poolGame.Spawn(prefabname, spawnPoint, rotate).gameObject;
        // The prefab must have a child named "body" that carries Enemies; otherwise the component
        // is null and the assignment to triggerWin below fails.
        goForWinEnemyComponent = goForWin.transform.FindChild("body").GetComponent<Enemies>();
        // Resetting the first child's local rotation leaves the root's rotation as the only source
        // of facing.
        goForWin.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);

        // lookAtPlayer takes precedence: when both flags are true, followPath is cleared, and the
        // second check can then never clear lookAtPlayer.
        if (lookAtPlayer)
        {
            followPath = false;
        }
        if (followPath)
        {
            lookAtPlayer = false;
        }

        // When rotate has the same Euler angles as a default-constructed Quaternion, the root's
        // local rotation is reset to zero instead of keeping whatever the spawn produced.
        if (rotate.eulerAngles == new Quaternion().eulerAngles)
        {
            goForWin.transform.localEulerAngles = new Vector3(0, 0, 0);
        }
        // rotateTowardsTarget reads this array by position: [0] is the enemy and [1] is the turn
        // flag. The layout must stay in step with that method.
        object[] updateParams = { goForWin, lookAtPlayer };

        if (followPath)
        {
            // Straight move with looktarget set to the destination, so the enemy faces moveTo
            // while it travels.
            iTween.MoveTo(goForWin, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear, "orienttopath", false, "looktarget", (Vector3)moveTo));
            
        }
        else if (lookAtPlayer)
        {
            // iTween calls rotateTowardsTarget on this spawner's GameObject on every update,
            // passing updateParams, so the enemy keeps turning toward the player.
            iTween.MoveTo(goForWin, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear, "orienttopath", false, "onupdatetarget", gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams));
            
        }
        else
        {
            iTween.MoveTo(goForWin, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear));

        }

        // Enemies reads these values; winDelay is set to 3 for this enemy.
        goForWinEnemyComponent.triggerWin = true;
        goForWinEnemyComponent.winDelay = 3;
        // Removing DisableOnInvisible means that component no longer acts on this enemy.
        Destroy(goForWin.GetComponent<DisableOnInvisible>());
        // All the work happens before this single yield, so the spawn takes effect as soon as the
        // coroutine is started, and the coroutine ends on the next frame.
        yield return new WaitForSeconds(0);
    }

    /// <summary>
    /// Spawns amount enemies at spawnPoint, each moving linearly to moveTo over moveSpeed seconds.
    /// If amount is zero or negative, nothing is spawned.
    /// </summary>
    IEnumerator spawnEnemy(string prefabname, Vector2 spawnPoint, Vector2 moveTo, Quaternion rotate, float moveSpeed, int amount, float interval, iTween.LoopType loop, bool followPath, bool lookAtPlayer)
    {

        // The wait at the end of the loop runs after every spawn, the last one included. For
        // example, amount 3 with interval 0.5 spawns at 0, 0.5 and 1.0 seconds, and the coroutine
        // ends at 1.5 seconds.
        for (int i = 0; i < amount; i++)
        {
			GameObject go = this._poolGame.Spawn(prefabname, spawnPoint, rotate).gameObject;
            go.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);

            if (lookAtPlayer)
            {
                followPath = false;
            }
            if (followPath)
            {
                lookAtPlayer = false;
            }

            if (rotate.eulerAngles == new Quaternion().eulerAngles)
            {
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            // A new array is built for each enemy, so each update callback turns its own instance.
            object[] updateParams = { go, lookAtPlayer };

            if (followPath)
            {
                iTween.MoveTo(go, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear, "orienttopath", false, "looktarget", (Vector3)moveTo));
            }
            else if (lookAtPlayer)
            {
                iTween.MoveTo(go, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear, "orienttopath", false, "onupdatetarget", gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams));
            }
            else
            {
                iTween.MoveTo(go, iTween.Hash("x", moveTo.x, "y", moveTo.y, "time", moveSpeed, "looptype", loop, "easetype", iTween.EaseType.linear));
            }
            yield return new WaitForSeconds(interval);
        }
    }

    //spawn enemy with path
    IEnumerator spawnEnemy(string prefabname, Vector3[] path, Quaternion rotate, float moveSpeed, int amount, float interval, iTween.LoopType loop, iTween.EaseType ease, bool followPath, bool lookAtPlayer)
    {
        // Same as the point version, but each enemy starts at path[0] and follows the whole path
        // with the given ease; path must hold at least one point.
        for (int i = 0; i < amount; i++)
        {
            GameObject go = this._poolGame.Spawn(prefabname, path[0], rotate).gameObject;
            go.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);

            if (lookAtPlayer)
            {
                followPath = false;
            }
            if (followPath)
            {
                lookAtPlayer = false;
            }

            if (rotate.eulerAngles == new Quaternion().eulerAngles)
            {
                go.transform.localEulerAngles = new Vector3(0, 0, 0);
            }
            object[] updateParams = { go, lookAtPlayer };

            if (followPath)
            {
                // Faces the last path point for the whole trip.
                iTween.MoveTo(go, iTween.Hash("path", path, "time", moveSpeed, "looptype", loop, "easetype", ease, "looktarget", path[path.Length - 1]));
            }
            else if (lookAtPlayer)
            {
                // movetopath false stops iTween from adding a leg from the current position to the
                // path start; the enemy already spawned at path[0].
                iTween.MoveTo(go, iTween.Hash("path", path, "time", moveSpeed, "looptype", loop, "easetype", ease, "orienttopath", false, "onupdatetarget", gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams, "movetopath", false));
            }
            else
            {
                iTween.MoveTo(go, iTween.Hash("path", path, "time", moveSpeed, "looptype", loop, "easetype", ease));
            }
            yield return new WaitForSeconds(interval);
        }
    }

    /// <summary>
    /// With ignoreFirstPathForLoop true, the route is split into two legs. The first is a direct
    /// move from path[0] to path[1], and the second is a tween over path[2] onward, so the loop
    /// type applies to that second tween. index 1 is read and the array is sized path.Length - 2,
    /// so path needs at least two points.
    /// </summary>
    IEnumerator spawnEnemy(string prefabname, Vector3[] path, Quaternion rotate, float moveSpeed, int amount, float interval, iTween.LoopType loop, iTween.EaseType ease, bool followPath, bool lookAtPlayer, bool ignoreFirstPathForLoop)
    {
        if (ignoreFirstPathForLoop == false)
        {
            // Hands off to the 10-parameter overload as a separate coroutine; this one then
            // finishes at once while the spawns continue on their own.
            StartCoroutine(spawnEnemy(prefabname, path, rotate, moveSpeed, amount, interval, loop, ease, followPath, lookAtPlayer));
        }
        else
        {
            // Example: a 6-point path gives pathReconstruct = path[2..5], 4 points. path[0] and
            // path[1] are skipped by the i > 1 test.
            Vector3[] pathReconstruct = new Vector3[path.Length - 2];

            for (int i = 0; i < path.Length; i++)
            {
                if (i > 1)
                {                    
                    pathReconstruct[i - 2] = path[i];
                }
            }

             for (int i = 0; i < amount; i++)
            {
                GameObject go = this._poolGame.Spawn(prefabname, path[0], rotate).gameObject;
                go.transform.GetChild(0).localEulerAngles = new Vector3(0, 0, 0);

                if (lookAtPlayer)
                {
                    followPath = false;
                }
                if (followPath)
                {
                    lookAtPlayer = false;
                }

                if (rotate.eulerAngles == new Quaternion().eulerAngles)
                {
                    go.transform.localEulerAngles = new Vector3(0, 0, 0);
                }
                object[] updateParams = { go, lookAtPlayer };

                // The first leg lasts moveSpeed / pathReconstruct.Length seconds. With moveSpeed 8
                // and 4 remaining points, the enemy moves straight to path[1] in 2 seconds.
                if (followPath)
                {
                    iTween.MoveTo(go, iTween.Hash("x", path[1].x, "y", path[1].y, "time", moveSpeed / pathReconstruct.Length, "looptype", loop, "easetype", ease, "looktarget", path[path.Length - 1]));
                }
                else if (lookAtPlayer)
                {
                    iTween.MoveTo(go, iTween.Hash("x", path[1].x, "y", path[1].y, "time", moveSpeed / pathReconstruct.Length, "looptype", loop, "easetype", ease, "orienttopath", false, "onupdatetarget", gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams));
                }
                else
                {
                    iTween.MoveTo(go, iTween.Hash("x", path[1].x, "y", path[1].y, "time", moveSpeed / pathReconstruct.Length, "looptype", loop, "easetype", ease));
                }
                // The second tween starts only after the first leg's duration. Because this wait
                // sits inside the spawn loop, spawns are spaced by the first leg's time plus
                // interval, e.g. 2 + interval.
                yield return new WaitForSeconds(moveSpeed / pathReconstruct.Length);
                if (followPath)
                {
                    // The second leg runs over the full moveSpeed, not a fraction, and keeps the
                    // same mode as the first leg.
                    iTween.MoveTo(go, iTween.Hash("path", pathReconstruct, "time", moveSpeed, "looptype", loop, "easetype", ease, "looktarget", path[path.Length - 1]));
                }
                else if (lookAtPlayer)
                {
                    iTween.MoveTo(go, iTween.Hash("path", pathReconstruct, "time", moveSpeed, "looptype", loop, "easetype", ease, "orienttopath", false, "onupdatetarget", gameObject, "onupdate", "rotateTowardsTarget", "onupdateparams", updateParams, "movetopath", false));
                }
                else
                {
                    iTween.MoveTo(go, iTween.Hash("path", pathReconstruct, "time", moveSpeed, "looptype", loop, "easetype", ease));
                }
                yield return new WaitForSeconds(interval);
            }
        }
    }

    /// <summary>
    /// Spawns an item with the prefab's own rotation and moves it linearly toward moveTo with the
    /// given loop type.
    /// </summary>
    void spawnItem(string prefabname, Vector2 spawnPoint, Vector2 moveTo, float moveSpeed, iTween.LoopType loop)
    {
        GameObject go = this._poolGame.Spawn(prefabname, spawnPoint).gameObject;

        // The target is moveTo shifted 0.01 units along +x, with z set to 0 by the
        // Vector2-to-Vector3 conversion.
        iTween.MoveTo(go, iTween.Hash("position", (Vector3)moveTo + Vector3.right * 0.01f, "time", moveSpeed, "easetype", iTween.EaseType.linear, "looptype", loop));
    }

    /// <summary>
    /// iTween's onupdate callback for look-at-player enemies. It turns the enemy in updateParams[0]
    /// so that it faces the player's current position.
    /// </summary>
    public void rotateTowardsTarget(object[] updateParams)
    {

        bool turnTowards = (bool)updateParams[1];

        if (turnTowards)
        {
            GameObject go = (GameObject)updateParams[0];
            // Pooled enemies that are no longer active are left untouched.
            if (go.activeSelf == false)
            {
                return;
            }

            // Only the z rotation is set; x and y become 0.
            go.transform.eulerAngles = LevelSpawner.getZRotationToObject(go, PlayerManager.instance.transform.position, 0, 0);
        }
    }
    
    /// <summary>
    /// Returns a z-only rotation that points the object toward target, offset by 90 degrees. The
    /// result stays in (-180, 180]. min and max are not read.
    /// </summary>
    static Vector3 getZRotationToObject(GameObject go, Vector3 target, float min, float max)
    {
        float angle_Rotate = 0;
        float degAngle_Rotate = 0;

        // Right or level: the direction's atan2 lies in [-90, 90] degrees, and adding 90 gives [0,
        // 180]. Target straight right gives 90; target straight above gives 180.
        if (target.x >= go.transform.position.x)
        {
            angle_Rotate = Mathf.Atan2(target.y - go.transform.position.y, target.x - go.transform.position.x);
            // 57.295776 is 180/π, which converts radians to degrees.
            degAngle_Rotate = 57.295776f * angle_Rotate;
            return new Vector3(0, 0, degAngle_Rotate + 90f);
        }
        else
        {
            // Left: the direction is reversed so that atan2 stays within (-90, 90), and
            // subtracting 90 gives (-180, 0). This is the same facing as adding 90 to the true
            // angle. Target straight left gives -90.
            angle_Rotate = Mathf.Atan2(go.transform.position.y - target.y, go.transform.position.x - target.x);
            degAngle_Rotate = 57.295776f * angle_Rotate;
            return new Vector3(0, 0, degAngle_Rotate - 90f);
        }
    }

    #endregion

    #region Internal

    /// <summary>
    /// Spawns the message prefab at the origin and schedules it to return to the pool after
    /// timeBeforeRemove seconds.
    /// </summary>
    void spawnMessage(string prefabname, float timeBeforeRemove)
    {
        GameObject messageClon = this._poolGame.Spawn(prefabname, new Vector3(0, 0, 0)).gameObject;
        this._poolGame.Despawn(messageClon.transform, timeBeforeRemove);
    }

    void spawnMessage(string prefabname, string customText, float timeBeforeRemove)
    {
        GameObject messageClon = this._poolGame.Spawn(prefabname, new Vector3(0, 0, 0)).gameObject;
        // The prefab needs a child named "txt" with a TextMesh.
        messageClon.transform.FindChild("txt").GetComponent<TextMesh>().text = customText;
        this._poolGame.Despawn(messageClon.transform, timeBeforeRemove);
    }

    /// <summary>
    /// Keeps at most one message from this overload on screen: a new call despawns the previous one
    /// before spawning the next at spawnPos.
    /// </summary>
    public void spawnMessage(string prefabname, string customText, float timeBeforeRemove, Vector2 spawnPos)
    {
        // The IsSpawned check skips a message whose timed despawn has already run, so it is not
        // despawned twice.
        if (_spawnMessage != null && this._poolGame.IsSpawned(_spawnMessage))
        {
            this._poolGame.Despawn(_spawnMessage);
        }

        _spawnMessage = this._poolGame.Spawn(prefabname, spawnPos);
        _spawnMessage.FindChild("txt").GetComponent<TextMesh>().text = customText;
        this._poolGame.Despawn(_spawnMessage, timeBeforeRemove);
    }

    /// <summary>
    /// The skybox follows stage bands: up to 9 uses Level1, 10 to 18 uses Level2, and anything
    /// higher uses Level3. Stages 0 and below fall into the first band.
    /// </summary>
    void setBackground()
    {
        if (stage <= 9)
        {
            RenderSettings.skybox = Level1;
        }
        else if (stage <= 18)
        {
            RenderSettings.skybox = Level2;
        }
        else
        {
            RenderSettings.skybox = Level3;
        }

        // Survival forces Level1 and random values. Random.Range with ints excludes the maximum,
        // so the color channels fall in 100..139 and the angles in 0..99.
        if (Game.LEVEL_SURVIVAL)
        {
            RenderSettings.skybox = Level1;
            LEVEL_COLOR = new Color32((byte)Random.Range(100, 140), (byte)Random.Range(100, 140), (byte)Random.Range(100, 140), 1);
            PlayerManager.cameraBG.transform.rotation = Quaternion.Euler(Random.Range(0, 100), Random.Range(0, 100), 0);
        }

        #region Level colors

        // This chain runs after the survival block and overrides its color and rotation for stages
        // 1 to 27. Stages 12, 16 and 19 set only the rotation, so LEVEL_COLOR keeps its earlier
        // value. Stages above 27 keep both unchanged.
        if (stage == 1)
        {
            LEVEL_COLOR = new Color32(120, 120, 120, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (stage == 2)
        {
            LEVEL_COLOR = new Color32(80, 120, 80, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 30, 0);
        }
        else if (stage == 3)
        {
            LEVEL_COLOR = new Color32(80, 80, 120, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 60, 0);
        }
        else if (stage == 4)
        {
            LEVEL_COLOR = new Color32(120, 70, 120, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(60, 90, 0);
        }
        else if (stage == 5)
        {
            LEVEL_COLOR = new Color32(20, 100, 100, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(20, 160, 0);
        }
        else if (stage == 6)
        {
            LEVEL_COLOR = new Color32(90, 20, 90, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(120, 50, 0);
        }
        else if (stage == 7)
        {
            LEVEL_COLOR = new Color32(60, 100, 60, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else if (stage == 8)
        {
            LEVEL_COLOR = new Color32(20, 100, 100, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else if (stage == 9)
        {
            LEVEL_COLOR = new Color32(120, 70, 120, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(120, 50, 0);
        }
        else if (stage == 10)
        {
            LEVEL_COLOR = new Color32(120, 120, 120, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 30, 0);
        }
        else if (stage == 11)
        {
            LEVEL_COLOR = new Color32(100, 120, 100, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(60, 0, 0);
        }
        else if (stage == 12)
        {
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 20, 0);
        }
        else if (stage == 13)
        {
            LEVEL_COLOR = new Color32(100, 120, 100, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 90, 0);
        }
        else if (stage == 14)
        {
            LEVEL_COLOR = new Color32(80, 60, 100, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 30, 0);
        }
        else if (stage == 15)
        {
            LEVEL_COLOR = new Color32(120, 100, 60, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(30, 30, 0);
        }
        else if (stage == 16)
        {
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(10, 20, 0);
        }
        else if (stage == 17)
        {
            LEVEL_COLOR = new Color32(160, 140, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 80, 0);
        }
        else if (stage == 18)
        {
            LEVEL_COLOR = new Color32(140, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(90, 0, 0);
        }
        else if (stage == 19)
        {
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (stage == 20)
        {
            LEVEL_COLOR = new Color32(140, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(80, 0, 0);
        }
        else if (stage == 21)
        {
            LEVEL_COLOR = new Color32(100, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 80, 0);
        }
        else if (stage == 22)
        {
            LEVEL_COLOR = new Color32(150, 100, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(80, 80, 0);
        }
        else if (stage == 23)
        {
            LEVEL_COLOR = new Color32(140, 140, 110, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(120, 60, 0);
        }
        else if (stage == 24)
        {
            LEVEL_COLOR = new Color32(140, 110, 130, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(0, 60, 0);
        }
        else if (stage == 25)
        {
            LEVEL_COLOR = new Color32(140, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(20, 80, 0);
        }
        else if (stage == 26)
        {
            LEVEL_COLOR = new Color32(130, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(90, 80, 0);
        }
        else if (stage == 27)
        {
            LEVEL_COLOR = new Color32(140, 130, 150, 1);
            PlayerManager.cameraBG.transform.eulerAngles = new Vector3(150, 30, 0);
        }

        #endregion
    }

	/// <summary>
	/// Copies an ArrayList of boxed Vector3 values into an array. An element of any other type
	/// makes the unboxing cast throw.
	/// </summary>
	Vector3[] addPath(System.Collections.ArrayList values)
	{
		Vector3[] paths = new Vector3[values.Count];

		for (int i = 0; i < paths.Length; i++)
		{
			paths[i] = (Vector3)values[i];
		}

		// Clear empties the caller's list, so after the call only the returned array holds the
		// points.
		values.Clear();
		values = new System.Collections.ArrayList();

		return paths;
	}

    #endregion
}
