/*
 * Moves the camera along z only, keeping its starting z distance to the GameLogic object while the
 * game is Playing; x and y stay where they are.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{

    Transform target;
    float offsetZ;
    Vector3 newPos;
    GameLogic logic;
    // Use this for initialization
    void Start()
    {
        logic = GameObject.Find("GameLogic").GetComponent<GameLogic>();
        target = logic.transform;
        // Fixed once in Start, so with the camera at z -10 and the target at z 0 it stays 10 units
        // behind.
        offsetZ = (transform.position - target.position).z;
    }

    // Update is called once per frame
    void Update()
    {
        if (TheGame.Instance.CurrentState == GameState.Playing)
        {
            newPos.x = transform.position.x;
            newPos.y = transform.position.y;
            newPos.z = target.position.z + offsetZ;
            transform.position = newPos;
        }

    }
}
