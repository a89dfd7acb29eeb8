/*
 * Runs one obstacle that repeatedly travels along a waypoint path while the level manager reports
 * the game as started. A countdown of obstacleSpawnInterval seconds spawns it at the path's
 * origin. Each frame it is moved toward the current waypoint. It is hidden once within 0.2 units
 * of a checkpoint, which clears objCreated so the next spawn can happen. Update calls spawn, move
 * and reset in that order, and all three share objCreated and the first child object.
 */
using UnityEngine;


public class FallingObstacle : MonoBehaviour
{
    [Header("Variable Settings")]
    public float obstacleSpeed;
    public int CurrentWayPointID;
    public float obstacleSpawnInterval;

    private GameObject fallingObstacleObj;
    private PathEditorScript pathToFollow;
    private GameObject checkPoint;
    /// <summary>
    /// Waypoint arrival radius; it is separate from the 0.2 checkpoint radius used in
    /// ResetObstacleObject.
    /// </summary>
    float reachDistance = 0.1f;
    private float timeElapsed;
    private bool objCreated;

    private const float minimunDist = 0.2f;

    void Start()
    {
        OnGameInit();     
    }
    void Update()
    {
        if (RemoLevelManager.instance.gameStart)
        {
            // The timer keeps counting down while an obstacle is out, so if a trip outlasts the
            // interval the next spawn comes on the first frame after the reset.
            timeElapsed -= Time.deltaTime;
            CreateObstacleObject();
            MoveOnPath();
            ResetObstacleObject();
        }
    }

    void OnGameInit()
    {
        // Relies on child order: child 0 is the obstacle, child 1 carries the path, and that
        // path's third child is the checkpoint.
        fallingObstacleObj = transform.GetChild(0).gameObject;
        pathToFollow = transform.GetChild(1).GetComponent<PathEditorScript>();
        checkPoint = transform.GetChild(1).GetChild(2).gameObject;
        fallingObstacleObj.SetActive(false);
        fallingObstacleObj.transform.position = pathToFollow.path_objs[0].transform.position;
        timeElapsed = obstacleSpawnInterval;
    }


    void CreateObstacleObject()
    {
        if(timeElapsed < 0)
        {
            if (!objCreated)
            {
                timeElapsed = obstacleSpawnInterval;
                objCreated = true;
                fallingObstacleObj.transform.position = pathToFollow.transform.position;
                CurrentWayPointID = 0;
                fallingObstacleObj.SetActive(true);
            }
        }
    }

    void ResetObstacleObject()
    {
        float distance = Vector3.SqrMagnitude(checkPoint.transform.position - fallingObstacleObj.transform.position);
        // Squared distances are compared to avoid a square root: 0.2 squared is 0.04.
        if (distance <= minimunDist * minimunDist)
        {
            objCreated = false;
            fallingObstacleObj.SetActive(false);
            fallingObstacleObj.transform.position = pathToFollow.transform.position;
        }
    }

    void MoveOnPath()
    {
        if (objCreated)
        {
            // Distance is taken before this frame's step, so the index advances on the frame after
            // the obstacle gets within reachDistance; past the last waypoint it wraps to 0.
            float distance = Vector3.Distance(pathToFollow.path_objs[CurrentWayPointID].position, fallingObstacleObj.transform.position);
            fallingObstacleObj.transform.position = Vector3.MoveTowards(fallingObstacleObj.transform.position, pathToFollow.path_objs[CurrentWayPointID].position, Time.deltaTime * obstacleSpeed * .25f);
            if (distance <= reachDistance)
            {
                CurrentWayPointID++;
            }

            if (CurrentWayPointID >= pathToFollow.path_objs.Count)
            {
                CurrentWayPointID = 0;
            }
        }
    }
}
