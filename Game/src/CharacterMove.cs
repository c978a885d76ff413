using UnityEngine;

/// <summary>
/// Moves a character over the field. TargetMove heads it for a point at a speed (units a second),
/// a step each frame, until it is within the stop distance; MoveStop ends the move. On the ground
/// (EnableOnGroundMove) it keeps the floor's height, which is flat here; IgnoreHeight measures the
/// distance left on the floor plane; EndPositionJump puts it on the point when it arrives.
/// </summary>
public class CharacterMove : MonoBehaviour
{
    private Vector3 target;
    private float speed;
    private float stopDistance;

    public bool EndPositionJump { get; set; }

    public bool EnableOnGroundMove { get; set; }

    public bool IgnoreHeight { get; set; }

    public bool IsMove { get; private set; }

    /// <summary>The ray the character casts down to the floor under it.</summary>
    public Ray FieldRay
    {
        get { return new Ray(transform.position + Vector3.up, Vector3.down); }
    }

    public void TargetMove(float speed, Vector3 target, float stopDistance)
    {
        this.speed = speed;
        this.target = target;
        this.stopDistance = stopDistance;
        IsMove = true;
    }

    public void MoveStop()
    {
        IsMove = false;
    }

    void Update()
    {
        if (!IsMove)
            return;
        Vector3 goal = target;
        if (EnableOnGroundMove)
            goal.y = transform.position.y;
        transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
        Vector3 left = target - transform.position;
        if (IgnoreHeight)
            left.y = 0f;
        if (left.magnitude > stopDistance)
            return;
        if (EndPositionJump)
            transform.position = target;
        IsMove = false;
    }
}
