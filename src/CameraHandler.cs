/*
 * Moves the main camera to one of three Inspector-set positions, either neutral or for one of the
 * players, through a static Instance set in Awake; only the position changes, and the rotation is
 * left as it is.
 */
using UnityEngine;

public class CameraHandler : MonoBehaviour
{

    [SerializeField]
    private Vector3 NeutralPosition;

    [SerializeField]
    private Vector3 Player1Position;
    [SerializeField]
    private Vector3 Player2Position;
    public static CameraHandler Instance;

    void Awake()
    {
        Instance = this;
    }

   public void SetCameraToNeutral(){
        Camera.main.transform.position =  NeutralPosition;
    }
   public void SetCameraToPlayer1(){
        Camera.main.transform.position =  Player1Position;
    }
   public void SetCameraToPlayer2(){
        Camera.main.transform.position =  Player2Position;
    }

}
