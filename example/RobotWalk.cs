// Stands in for the robot's walk animation of the PlayScene scene's content: while a move button
// is held, the robot walks that way along x at a steady speed, on scaled time.
using UnityEngine;

public class RobotWalk : MonoBehaviour
{
    private const float SPEED = 3;

    private float velocity;

    public void Walk(bool right)
    {
        velocity = right ? SPEED : -SPEED;
        enabled = true;
    }

    void Update()
    {
        transform.position += new Vector3(velocity * Time.deltaTime, 0, 0);
    }
}
