using UnityEngine;
using DG.Tweening;



public class rocketman : MonoBehaviour
{

    public float timetogo;
    public Vector3 targetlocation;

    void Start()
    {

        DOTween.Init();

		transform.DOMove(new Vector3(targetlocation.x, targetlocation.y, targetlocation.z), timetogo, false);		

    }



}
