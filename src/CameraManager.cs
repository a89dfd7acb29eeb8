/*
 * Drives a camera that is parented to a player object, with playerType choosing the player 1 or
 * player 2 slot. Start caches the parent and this camera in that slot and stores a fixed local
 * start pose. While gameStart is false and RemoLevelManager is not showing a tutorial, Update
 * orbits the camera around the player at the intro speed. It also orbits at a slower speed while
 * RemoLevelManager's treasure or game-won camera flag is set. ResetCameraPosition puts the stored
 * local pose back.
 */
using UnityEngine;

public class CameraManager : MonoBehaviour {
    public static CameraManager instance;

    [Header("Player Settings")]
    public PlayerCameraType playerType = PlayerCameraType.player1Camera;

    private GameObject player_1;
    private GameObject player_2;
    private GameObject player_1_cam;
    private GameObject player_2_cam;

    private string layerName;

    private Vector3 point1;
    private Vector3 point2;

    private Vector3 startPos;
    private Quaternion startRotation;

    private float speedMod = 2.5f;

    /// <summary>
    /// Set false in Start; the intro orbit in Update keeps running until another script sets this
    /// true.
    /// </summary>
    public bool gameStart;
    private float startCamSpeed = 4.5f;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        gameStart = false;

        // Only the slot matching playerType is filled and the other pair stays null, so every
        // later switch reads only its own slot.
        switch (playerType)
        {
            case PlayerCameraType.player1Camera:
                // Requires the camera to have a parent; with none, transform.parent is null and
                // this throws.
                player_1 = transform.parent.gameObject;
                player_1_cam = this.gameObject;
                break;
            case PlayerCameraType.player2Camera:
                player_2 = transform.parent.gameObject;
                player_2_cam = this.gameObject;
                break;
        }
        SetCameraPosition();
    }

    void Update()
    {
        // At startCamSpeed 4.5 the orbit turns 20 * 4.5 = 90 degrees per second, a full circle in
        // 4 seconds.
        if (!gameStart && !RemoLevelManager.instance.OnTutorialShow)
        {
            CinematicStart();
        }

        // This check is independent of the one above, so both orbits can apply in the same frame.
        // This one turns 20 * 2.5 = 50 degrees per second.
        if (RemoLevelManager.instance.treasureCamRotation || RemoLevelManager.instance.gameWonCamRoataion)
        {
            TreasureCameraRotation();
        }

    }

    private void SetCameraPosition()
    {
        // A local offset from the parent player: 1.8 up and 2 behind, pitched 15 degrees downward.
        startPos = new Vector3(0, 1.8f, -2);
        startRotation = Quaternion.Euler(15, 0, 0);
    }
    private void CinematicStart()
    {
        switch (playerType)
        {
            case PlayerCameraType.player1Camera:
                point1 = player_1.transform.position;              
                this.transform.RotateAround(point1, new Vector3(0, 1, 0), 20 * Time.deltaTime * startCamSpeed);
                break;

            case PlayerCameraType.player2Camera:
                point2 = player_2.transform.position;
                // The negated axis makes player 2's camera orbit in the opposite direction to
                // player 1's.
                this.transform.RotateAround(point2, new Vector3(0, -1, 0), 20 * Time.deltaTime * startCamSpeed);
                break;
        }
    }
    void TreasureCameraRotation()
    {
        switch (playerType)
        {
            case PlayerCameraType.player1Camera:
                point1 = player_1.transform.position;
                this.transform.RotateAround(point1, new Vector3(0, 1, 0), 20 * Time.deltaTime * speedMod);
                break;

            case PlayerCameraType.player2Camera:
                point2 = player_2.transform.position;
                this.transform.RotateAround(point2, new Vector3(0, -1, 0), 20 * Time.deltaTime * speedMod);
                break;
        }
    }

    private void OnCameraClipping(Collider col, int player)
    {

    }

    private void OnCameraReset(Collider col, int player)
    {

    }

    void OnTriggerEnter(Collider col)
    {

    }

    void OnTriggerExit(Collider col)
    {
    }

    /// <summary>
    /// Undoes the rotation built up by the orbits. It relies on Start having already cached the
    /// camera object and the start pose.
    /// </summary>
    public void ResetCameraPosition()
    {
        switch (playerType)
        {
            case PlayerCameraType.player1Camera:
                player_1_cam.transform.localPosition = startPos;
                player_1_cam.transform.localRotation = startRotation;
                break;
            case PlayerCameraType.player2Camera:
                player_2_cam.transform.localPosition = startPos;
                player_2_cam.transform.localRotation = startRotation;
                break;
        }
    }

    public enum PlayerCameraType { player1Camera, player2Camera };
}
