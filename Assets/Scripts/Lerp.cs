/*
 * Eases an actor toward a position set by other code. Update optionally snaps, then interpolates
 * toward newPos and, while IsMove is set, drives a forward CharacterController move at the actor's
 * speed; UpdateAnimation cross-fades Fly, Move or Idle from the same flags.
 */
using UnityEngine;

public class Lerp : MonoBehaviour
{
    public float MoveSpeed = 10;
    public float RotSpeed = 10;
    public bool IsPlyaAni = true;
    public Vector3 newPos;
    public Quaternion newRot;
    public bool IsMove;
    public bool IsTeleport;
    public bool IsFly;
    // Use this for initialization
    void Start ()
	{
        ActorBase mActorBase = GetComponent<ActorBase>();
        mActorBase.ChangeModel();
        mActorBase.UpdateEquipItem();
        // Seeding the targets with the current pose stops Update pulling the actor toward the
        // origin before a first target arrives.
        newPos = transform.position;
        newRot = transform.rotation;
    }
    // Update is called once per frame
    void Update ()
	{
        if(IsTeleport)
        {
            transform.position = newPos;
            IsTeleport = false;
        }
        // At MoveSpeed 10 and 0.016 s frames this closes 16% of the remaining gap each frame.
        transform.position = Vector3.Lerp(transform.position, newPos, MoveSpeed * Time.deltaTime);
        if(!IsMove)
        {
            return;
        }
        
        Vector3 forward = GetComponent<CharacterController>().transform.TransformDirection(Vector3.forward) * GetComponent<ActorBase>().GetSpeed();
        GetComponent<CharacterController>().Move(forward * Time.deltaTime);
    }

    public void UpdateAnimation()
	{
        if(GetComponent<ActorBase>().ani == null)
        {
            return;
        }
        if(!IsPlyaAni)
        {
            return;
        }
        if(IsMove)
        {
            if(IsFly)
            {
                GetComponent<ActorBase>().ani.CrossFade("Fly");
            }else
            {
                GetComponent<ActorBase>().ani.CrossFade("Move");
            }
        }else
        {
            GetComponent<ActorBase>().ani.CrossFade("Idle");
        }
    }
}
