/*
 * Trigger at the field edge: a real ball leaving it undestroyed is replaced and destroyed, while a
 * fake ball just has its hitpoints zeroed so that its own Update explodes it.
 */
using UnityEngine;

public class BallDisapers : MonoBehaviour
{
    public ballpositionFollower textField;
    
    private void OnTriggerExit2D(Collider2D collision)
    {
        FakeBallBehaviour fakeball = collision.gameObject.GetComponent<FakeBallBehaviour>();
        
        BallBehaviour ball = collision.gameObject.GetComponent<BallBehaviour>();
        if (ball != null && !ball.destroyed)
        {
            textField.SpawnNewBall();
            Destroy(ball.gameObject);
        }

        if (fakeball != null)
        {
            fakeball.hitpoints = 0;
        }
    }
}
